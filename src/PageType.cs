/// <summary>
/// How the building page shows a building.
/// </summary>
public enum PageType
{
	Upgrade,
	Detail
}
