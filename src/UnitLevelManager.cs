using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The level of each unit, by unit code.
/// </summary>
public class UnitLevelManager
{
	public static readonly UnitLevelManager Inst = new UnitLevelManager();

	Dictionary<string, int> levels = new Dictionary<string, int>();

	public void Load(string data)
	{
		levels = JsonConvert.DeserializeObject<Dictionary<string, int>>(data);
	}

	/// <summary>
	/// 1 for a unit with no level of its own.
	/// </summary>
	public int GetUnitLevel(string unitCode)
	{
		int level;
		return levels.TryGetValue(unitCode, out level) ? level : 1;
	}
}
