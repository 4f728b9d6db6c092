/// <summary>
/// The buildings of the player's base.
/// </summary>
public enum WorkshopType
{
	Headquarter,
	Armor,
	Airforce
}
