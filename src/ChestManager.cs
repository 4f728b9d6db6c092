/// <summary>
/// Keeps the chests of the login answer.
/// </summary>
public class ChestManager : Singleton<ChestManager>
{
	public string ChestData { get; private set; }

	public void Init(string data)
	{
		ChestData = data;
	}
}
