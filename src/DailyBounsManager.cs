/// <summary>
/// Keeps the daily bonus data of the login answer.
/// </summary>
public class DailyBounsManager
{
	public string LastReceiveDailyBouns { get; private set; }

	public string DailyBounsStartTime { get; private set; }

	public string DailyBouns { get; private set; }

	public void InitLastReceiveDailyBouns(string data)
	{
		LastReceiveDailyBouns = data;
	}

	public void InitDailyBouns(string startTime, string data)
	{
		DailyBounsStartTime = startTime;
		DailyBouns = data;
	}
}
