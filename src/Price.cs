/// <summary>
/// A cost: gold is paid in diamonds, silver in gold coins, iron in iron.
/// </summary>
public class Price
{
	public int gold;
	public int silver;
	public int iron;
}
