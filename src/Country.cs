/// <summary>
/// The player's side; None before one is chosen.
/// </summary>
public enum Country
{
	None,
	Blue,
	Red
}
