/// <summary>
/// The resources the headquarter stores.
/// </summary>
public enum Treasure
{
	Gold,
	Iron
}
