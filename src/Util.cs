using System;

public static class Util
{
	/// <summary>
	/// A row of the rating table: the rank credit from which a medal is held.
	/// </summary>
	public class VSRating
	{
		public int credit;
		public string medal;

		public VSRating(int credit, string medal)
		{
			this.credit = credit;
			this.medal = medal;
		}
	}

	/// <summary>
	/// The exp at which each level starts: level 1 at 0, level 2 at 100, and so on.
	/// </summary>
	static readonly int[] levelExp = { 0, 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200, 4000, 5000 };

	static readonly VSRating[] ratings =
	{
		new VSRating(0, "Private"),
		new VSRating(100, "Corporal"),
		new VSRating(300, "Sergeant"),
		new VSRating(600, "Lieutenant"),
		new VSRating(1000, "Captain"),
		new VSRating(1500, "Major"),
		new VSRating(2100, "Colonel"),
		new VSRating(2800, "General"),
	};

	public static int GetPlayerLevel(int exp)
	{
		int level = 0;
		while (level < levelExp.Length && exp >= levelExp[level])
		{
			++level;
		}
		return level;
	}

	/// <summary>
	/// The exp gained in the current level out of what the level needs; full at the top level.
	/// </summary>
	public static void GetLevelProgress(int exp, out int numerator, out int denominator)
	{
		int level = Math.Max(GetPlayerLevel(exp), 1);
		if (level == levelExp.Length)
		{
			denominator = levelExp[level - 1] - levelExp[level - 2];
			numerator = denominator;
			return;
		}
		numerator = exp - levelExp[level - 1];
		denominator = levelExp[level] - levelExp[level - 1];
	}

	public static VSRating GetVSRating(int credit)
	{
		VSRating rating = ratings[0];
		foreach (VSRating row in ratings)
		{
			if (credit >= row.credit)
			{
				rating = row;
			}
		}
		return rating;
	}

	/// <summary>
	/// Diamonds worth the gold: one for each 100, rounded up.
	/// </summary>
	public static int GoldToDiamond(int gold)
	{
		return gold <= 0 ? 0 : (gold + 99) / 100;
	}

	/// <summary>
	/// Diamonds worth the iron: one for each 50, rounded up.
	/// </summary>
	public static int IronToDiamond(int iron)
	{
		return iron <= 0 ? 0 : (iron + 49) / 50;
	}
}
