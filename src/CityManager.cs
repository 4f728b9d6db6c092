using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The missions on the map: each mission id with its CityType and level.
/// </summary>
public class CityManager : MonoSingleton<CityManager>
{
	public class Mission
	{
		public CityType type;
		public int level;
	}

	Dictionary<string, Mission> missions = new Dictionary<string, Mission>();

	public string currentMissionId;

	public string NewMissionIds { get; private set; }

	public string CreateTime { get; private set; }

	public string SuperBossEndDays { get; private set; }

	public void Init(string data)
	{
		missions = JsonConvert.DeserializeObject<Dictionary<string, Mission>>(data);
	}

	public void NewMissionOpen(string data)
	{
		NewMissionIds = data;
	}

	public void GetCreateTime(string data)
	{
		CreateTime = data;
	}

	public void GetSuperBossEndDate(string data)
	{
		SuperBossEndDays = data;
	}

	/// <summary>
	/// CityType.Null for a mission that is not known.
	/// </summary>
	public CityType CurrentCityType(string missionId)
	{
		Mission mission;
		return missions.TryGetValue(missionId, out mission) ? mission.type : CityType.Null;
	}

	public int GetMissionLevel(string missionId)
	{
		Mission mission;
		return missions.TryGetValue(missionId, out mission) ? mission.level : 0;
	}
}
