/// <summary>
/// The game's global state: the scene state the player is in and the player's country.
/// </summary>
public class GlobalStateKeeper
{
	public static readonly GlobalStateKeeper Instance = new GlobalStateKeeper();

	SceneState state;

	public Country PlayerCountry { get; private set; }

	public void SetPlayerCountry(Country country)
	{
		PlayerCountry = country;
	}

	public void EnterState(SceneState newState)
	{
		state = newState;
	}

	public bool IsInState(SceneState checkState)
	{
		return state == checkState;
	}
}
