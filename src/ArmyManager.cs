using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The units the player holds: unit code to count.
/// </summary>
public class ArmyManager
{
	public static readonly ArmyManager Inst = new ArmyManager();

	public Dictionary<string, int> Units { get; private set; } = new Dictionary<string, int>();

	public void ImportArmyData(string data)
	{
		Units = JsonConvert.DeserializeObject<Dictionary<string, int>>(data);
	}

	public void ClearLocalUnitState()
	{
		Units = new Dictionary<string, int>();
	}
}
