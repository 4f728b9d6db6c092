/// <summary>
/// The kind of a city on the map; Home is the player's own base.
/// </summary>
public enum CityType
{
	Null,
	Home,
	Enemy,
	Boss,
	SuperBoss,
	IronMine,
	PVP
}
