/// <summary>
/// Keeps the player's other data of the login answer.
/// </summary>
public class PlayerEtcetera
{
	public static readonly PlayerEtcetera Inst = new PlayerEtcetera();

	public string Etcetera { get; private set; }

	public void LoadFromJson(string data)
	{
		Etcetera = data;
	}
}
