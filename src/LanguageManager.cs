/*
 * Looks up English texts by key and fills their numbered placeholders from the arguments with
 * string.Format. A key not in the table comes back unchanged, and its arguments are then ignored.
 * The table is static, so every instance shares it.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts in English; an unknown key gives the key itself.
/// </summary>
public class LanguageManager : MonoSingleton<LanguageManager>
{
	/// <summary>
	/// Values with {0}, {1} or {2} need that many arguments from the caller, such as AlertFor's
	/// messages; the others take none.
	/// </summary>
	static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		{ "Connected", "Connected" },
		{ "Disconnected", "Disconnected" },
		{ "Home", "Your Base" },
		{ "Enemy", "Enemy Base" },
		{ "Boss", "Boss Base" },
		{ "SuperBoss", "Super Boss" },
		{ "IronMine", "Iron Mine" },
		{ "PVP", "PVP Arena" },
		{ "HomeInfo", "Your own base. Raise its buildings to store more and to train new units." },
		{ "EnemyInfo", "An enemy base full of gold." },
		{ "BossInfo", "An enemy stronghold led by a boss." },
		{ "SuperBossInfo", "The strongest enemy, here for a few days only." },
		{ "IronMineInfo", "A mine that yields iron to whoever holds it." },
		{ "PVPInfo", "Fight other commanders." },
		{ "GoldBase", "Gold Base" },
		{ "YourIronBase", "Your Iron Base" },
		{ "Headquarter", "Headquarter" },
		{ "Armor", "Armor" },
		{ "Airforce", "Air Force" },
		{ "REPAIR", "Repair" },
		{ "UPGRADE", "Upgrade" },
		{ "UPGRADING", "Upgrading" },
		{ "UpgradeTitle", "Upgrade to level {0}" },
		{ "UpgradingLevel", "Upgrading to level {0}" },
		{ "Level", "Level" },
		{ "HQLimitNote", "Needs Headquarter level {0}" },
		{ "Unlocks", "Unlocks" },
		{ "TrainedUnit", "{0} units in training" },
		{ "Max level reached", "Max level reached" },
		{ "GoldCapacity", "Gold capacity" },
		{ "IronCapacity", "Iron capacity" },
		{ "UnitKinds", "Unit kinds" },
		{ "MissingResource", "Not enough resources: {0} gold and {1} iron missing. Pay {2} diamonds instead?" },
		{ "ConfirmFinishWait", "Finish the {0} upgrade now? {1} left, for {2} diamonds." },
		{ "MissingDiamond", "Not enough diamonds." },
		{ "ConfirmInstantUpgrade", "Upgrade the {0} at once for {1} diamonds?" },
		{ "StopUpgrade", "Stop the upgrade? Half of its cost comes back." },
		{ "FinishUpgradeOther", "The {0} is upgrading. Finish it now for {1} diamonds?" },
	};

	/// <summary>
	/// For example, GetText("UpgradeTitle", 3) gives "Upgrade to level 3", and GetText("Shop")
	/// gives "Shop".
	/// </summary>
	public string GetText(string key, params object[] args)
	{
		string text;
		if (!texts.TryGetValue(key, out text))
		{
			return key;
		}
		// string.Format throws a FormatException when a placeholder has no argument, e.g.
		// "UpgradeTitle" with none; extra arguments are ignored.
		return string.Format(text, args);
	}
}
