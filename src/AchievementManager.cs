/// <summary>
/// Keeps the achievement records of the login answer.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	public string AchievementData { get; private set; }

	public void ImportAchievementData(string data)
	{
		AchievementData = data;
	}
}
