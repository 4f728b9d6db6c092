/// <summary>
/// The battle to fight next.
/// </summary>
public class BattleManager
{
	public static readonly BattleManager Inst = new BattleManager();

	public string MissionId { get; private set; }

	public CityType CityType { get; private set; }

	public int Level { get; private set; }

	/// <summary>
	/// The battle is the current mission: its id, CityType and level.
	/// </summary>
	public void PrepareLocalBattle()
	{
		CityManager cities = MonoSingleton<CityManager>.inst;
		MissionId = cities.currentMissionId;
		CityType = cities.CurrentCityType(MissionId);
		Level = cities.GetMissionLevel(MissionId);
	}
}
