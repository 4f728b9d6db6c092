/// <summary>
/// Keeps the push units of the login answer.
/// </summary>
public class PushUnitManager : Singleton<PushUnitManager>
{
	public string PushUnitData { get; private set; }

	public void Init(string data)
	{
		PushUnitData = data;
	}
}
