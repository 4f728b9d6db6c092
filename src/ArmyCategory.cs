/// <summary>
/// The kinds of units that the workshops train.
/// </summary>
public enum ArmyCategory
{
	Armor,
	Airforce
}
