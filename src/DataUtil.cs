using System.Collections;

public static class DataUtil
{
	/// <summary>
	/// A table from keys and values given in turn.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// The prefix of the side's unit codes, e.g. "B_" for Blue.
	/// </summary>
	public static string GetCountryHeadCode(Country country)
	{
		return country == Country.None ? string.Empty : country.ToString().Substring(0, 1) + "_";
	}

	/// <summary>
	/// Diamonds to skip the time: one for each started minute of its whole seconds.
	/// </summary>
	public static int WorkshopSpeedUpDiamond(double seconds)
	{
		int wholeSeconds = (int)seconds;
		return wholeSeconds <= 0 ? 0 : (wholeSeconds + 59) / 60;
	}
}
