using System;
using System.Collections.Generic;

/// <summary>
/// The buildings' stage table, and the level of a building at which each unit is unlocked.
/// </summary>
public class BasicAttrManager
{
	public static readonly BasicAttrManager instance = new BasicAttrManager();

	// level, upgrade gold, upgrade iron, upgrade seconds, HQ level needed, gold and iron capacity
	readonly Dictionary<WorkshopType, WorkshopStageData[]> stages = new Dictionary<WorkshopType, WorkshopStageData[]>
	{
		{ WorkshopType.Headquarter, new[] {
			new WorkshopStageData(1, 200, 100, 60, 0, 1000, 500),
			new WorkshopStageData(2, 400, 200, 300, 0, 2000, 1000),
			new WorkshopStageData(3, 800, 400, 900, 0, 4000, 2000),
			new WorkshopStageData(4, 1600, 800, 1800, 0, 8000, 4000),
			new WorkshopStageData(5, 0, 0, 0, 0, 16000, 8000) } },
		{ WorkshopType.Armor, new[] {
			new WorkshopStageData(0, 100, 0, 0, 1),
			new WorkshopStageData(1, 300, 155, 120, 2),
			new WorkshopStageData(2, 600, 300, 600, 3),
			new WorkshopStageData(3, 1200, 600, 1200, 4),
			new WorkshopStageData(4, 2400, 1200, 2400, 5),
			new WorkshopStageData(5, 0, 0, 0, 5) } },
		{ WorkshopType.Airforce, new[] {
			new WorkshopStageData(0, 150, 50, 0, 1),
			new WorkshopStageData(1, 400, 200, 180, 2),
			new WorkshopStageData(2, 800, 400, 600, 3),
			new WorkshopStageData(3, 1600, 800, 1200, 4),
			new WorkshopStageData(4, 3000, 1500, 2400, 5),
			new WorkshopStageData(5, 0, 0, 0, 5) } },
	};

	/// <summary>
	/// Each unit's code without the side's prefix, and the building level that unlocks it.
	/// </summary>
	public readonly (string code, WorkshopType workshop, int level)[] unitUnlocks =
	{
		("Infantry", WorkshopType.Headquarter, 1),
		("Sniper", WorkshopType.Headquarter, 3),
		("Jeep", WorkshopType.Armor, 1),
		("Tank", WorkshopType.Armor, 2),
		("Artillery", WorkshopType.Armor, 4),
		("Helicopter", WorkshopType.Airforce, 1),
		("Fighter", WorkshopType.Airforce, 3),
		("Bomber", WorkshopType.Airforce, 5),
	};

	public WorkshopStageData GetWorkshopStageData(WorkshopType type, int level)
	{
		return Array.Find(stages[type], row => row.level == level);
	}

	public WorkshopStageData GetHeadquarterStageData(int level)
	{
		return GetWorkshopStageData(WorkshopType.Headquarter, level);
	}

	public WorkshopStageData GetArmorWorkshopStageData(int level)
	{
		return GetWorkshopStageData(WorkshopType.Armor, level);
	}

	public WorkshopStageData GetAirforceWorkshopStageData(int level)
	{
		return GetWorkshopStageData(WorkshopType.Airforce, level);
	}

	public int GetMaxLevel(WorkshopType type)
	{
		WorkshopStageData[] rows = stages[type];
		return rows[rows.Length - 1].level;
	}
}
