using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The units in training, per workshop.
/// </summary>
public class TrainingCamp
{
	public class TrainingUnit
	{
		public string UnitCode;
		public int Quantity;
	}

	public static readonly TrainingCamp Inst = new TrainingCamp();

	Dictionary<WorkshopType, List<TrainingUnit>> training = new Dictionary<WorkshopType, List<TrainingUnit>>();

	public void Load(string data)
	{
		training = JsonConvert.DeserializeObject<Dictionary<WorkshopType, List<TrainingUnit>>>(data);
	}

	/// <summary>
	/// Empty when the workshop trains none.
	/// </summary>
	public List<TrainingUnit> GetTrainingList(WorkshopType type)
	{
		List<TrainingUnit> list;
		return training.TryGetValue(type, out list) ? list : new List<TrainingUnit>();
	}
}
