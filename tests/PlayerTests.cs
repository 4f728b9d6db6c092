/*
 * Checks the Player singleton after Game.Start has run the stub profile: the profile import and
 * later partial imports, currency limits set by the headquarter's capacity, experience and the
 * level-up page, the commander-level record on the device, and identity fields. Each assertion's
 * value comes from profile.json and the stubs, and the loaded scene decides whether a level rise
 * counts as happening on the command page.
 */
using Xunit;

public class PlayerTests
{
	[Fact]
	public void ImportSetsTheProfileAndHandsEachKeyToItsLoader()
	{
		Player player = Game.Start();
		Assert.Equal(7, player.FiguresId);
		Assert.Equal("Rookie", player.UserAlias);
		Assert.Equal(6, player.WinOnline);
		Assert.Equal(3, player.Level);
		Assert.Equal(2, Headquarter.Inst.Level);
		Assert.Equal(1, ArmorWorkshop.Inst.Level);
		Assert.Equal(2, UnitLevelManager.Inst.GetUnitLevel("B_Jeep"));
		Assert.Equal(4, TrainingCamp.Inst.GetTrainingList(WorkshopType.Armor)[0].Quantity);
		Assert.Equal(20, ArmyManager.Inst.Units["B_Infantry"]);
		Assert.Equal(CityType.Boss, CityManager.inst.CurrentCityType("1002"));
		Assert.Equal(1765700000, ServersTime.Inst.Now);
		Assert.Contains("firstWin", AchievementManager.inst.AchievementData);
		Assert.Contains("10", Singleton<DailyBounsManager>.inst.DailyBouns);
		// 2500 silver imported, but the level 2 headquarter holds 2000 gold and 1000 iron.
		Assert.Equal(2000, player.Silver);
		// A fill bar is amount over capacity: 2000/2000 gives 1 and 800/1000 gives 0.8.
		Assert.Equal(1f, player.SilverStorageProgress);
		Assert.Equal(800, player.Iron);
		Assert.Equal(0.8f, player.IronStorageProgress);
	}

	[Fact]
	public void OnlyAChangedCountryClearsThePushRecordAndTheArmy()
	{
		Player player = Game.Start();
		PersistentDataHelper.SetValue("PushRecord", "token");
		// Country 1 is already the profile's country, so the record and the army stay; only 2, a
		// change, clears both.
		player.ImportUserInfoFromHashtable(DataUtil.Hash("country", 1));
		Assert.True(PersistentDataHelper.HasKey("PushRecord"));
		Assert.NotEmpty(ArmyManager.Inst.Units);
		player.ImportUserInfoFromHashtable(DataUtil.Hash("country", 2));
		Assert.False(PersistentDataHelper.HasKey("PushRecord"));
		Assert.Empty(ArmyManager.Inst.Units);
	}

	[Fact]
	public void AbsentKeysKeepTheirValuesAndAnUnparsableNumberReadsZero()
	{
		Player player = Game.Start();
		// Only winOnline is in the hash, so alias and silver keep their imported values.
		player.ImportUserInfoFromHashtable(DataUtil.Hash("winOnline", "many"));
		Assert.Equal(0, player.WinOnline);
		Assert.Equal("Rookie", player.UserAlias);
		Assert.Equal(2000, player.Silver);
	}

	[Fact]
	public void CurrenciesRefuseToGoBelowZeroAndGainsStopAtTheCapacity()
	{
		Player player = Game.Start();
		// The price asks for exactly the starting 60 gold, 2000 silver and 800 iron, and one more
		// iron fails.
		Assert.True(player.CanBuy(new Price { gold = 60, silver = 2000, iron = 800 }));
		Assert.False(player.CanBuy(new Price { iron = 801 }));
		// A spend that would go below zero returns false and changes nothing, which is why -60
		// still empties the 60 gold afterwards.
		Assert.False(player.AddGold(-61));
		Assert.True(player.AddGold(-60));
		Assert.Equal(0, player.Gold);
		Assert.False(player.AddSilver(-2001));
		Assert.True(player.AddSilver(-1000));
		// From 1000, adding 5000 succeeds but stops at the 2000 capacity, and iron likewise goes
		// from 800 only to its 1000 cap.
		Assert.True(player.AddSilver(5000));
		Assert.Equal(2000, player.Silver);
		player.Iron += 1000;
		Assert.Equal(1000, player.Iron);
	}

	[Fact]
	public void FillBarsFollowTheCapacityWhenTheHeadquarterRises()
	{
		Player player = Game.Start();
		// The amounts stay the same while capacities rise, to 4000 silver (2000/4000 = 0.5) and
		// 2000 iron (800/2000 = 0.4).
		Headquarter.Inst.IntantUpgrade();
		Assert.Equal(0.5f, player.SilverStorageProgress);
		Assert.Equal(0.4f, player.IronStorageProgress);
	}

	[Fact]
	public void ALevelRiseOnTheCommandPageBringsInTheLevelUpPageAndAsksForARating()
	{
		Player player = Game.Start();
		Assert.False(player.AddExp(-1));
		// From level 3, 400 experience lands exactly on level 5, so progress is 0 of the 300 the
		// next level needs; the rating prompt shows as Open URL on the console.
		Assert.Contains("Open URL", Game.Output(() => Assert.True(player.AddExp(400))));
		Assert.Equal(5, player.Level);
		Assert.Equal(0f, player.LevelProgress);
		Assert.Equal("0/300", player.LevelProgressText);
		Assert.Equal(300, player.ExpDenominator);
		Assert.True(PlayerUpgradePage.Inst.InView);
		Assert.Equal("5", PersistentDataHelper.GetValue("CmdLevel"));
	}

	[Fact]
	public void ALevelRiseElsewhereNeitherBringsInThePageNorRecordsNorAsks()
	{
		Player player = Game.Start();
		// In the fight scene the same rise still lifts the level but skips the page, the record
		// and the prompt.
		Program.Run("load FightUIScene");
		Assert.DoesNotContain("Open URL", Game.Output(() => player.AddExp(400)));
		Assert.Equal(5, player.Level);
		Assert.False(PlayerUpgradePage.Inst.InView);
		Assert.False(PersistentDataHelper.HasKey("CmdLevel"));
	}

	[Fact]
	public void TheRatingIsAskedAtLevelsFiveEightElevenFromALoadedLevelOnly()
	{
		Player player = Game.Start();
		// 700 passes level 5 but ends on 6 with no prompt, so only the level reached is checked;
		// 900 more reaches 8, which asks.
		Assert.DoesNotContain("Open URL", Game.Output(() => player.AddExp(700)));
		Assert.Equal(6, player.Level);
		Assert.Contains("Open URL", Game.Output(() => player.AddExp(900)));
		Assert.Equal(8, player.Level);
		Game.ForgetPlayer();
		// Reaching level 5 through a new player's first import does not ask.
		Assert.DoesNotContain("Open URL", Game.Output(() => Player.Instance.ImportUserInfoFromHashtable(DataUtil.Hash("exp", 700))));
		Assert.Equal(5, Player.Instance.Level);
	}

	[Fact]
	public void CommanderLevelRecordTellsWhetherTheLevelRoseSince()
	{
		Player player = Game.Start();
		Assert.False(player.IsCmdUpgraded());
		// Startup on the command page has already recorded level 3.
		Assert.Equal("3", PersistentDataHelper.GetValue("CmdLevel"));
		Program.Run("load FightUIScene");
		player.AddExp(150);
		Assert.True(player.IsCmdUpgraded());
		player.RecordCmdLevel();
		Assert.False(player.IsCmdUpgraded());
		PersistentDataHelper.SetValue("CmdLevel", "x");
		// An unreadable record counts as upgraded.
		Assert.True(player.IsCmdUpgraded());
		Player.ClearCmdLevelRecord();
		Assert.False(PersistentDataHelper.HasKey("CmdLevel"));
	}

	[Fact]
	public void IdentityFieldsFollowWhatIsSet()
	{
		Player player = Game.Start();
		string alias = null;
		Messenger<string>.AddListener("UpdatePlayerAlias", value => alias = value);
		player.SetUserAlias(null);
		Assert.Equal("Guest", alias);
		player.Country = Country.Red;
		Assert.Equal(Country.Red, PersistentDataHelper.ReadCountry());
		Assert.Equal(Country.Red, GlobalStateKeeper.Instance.PlayerCountry);
		Assert.Equal("Red", player.CountryText);
		Assert.Equal("2", player.CountryID);
		Assert.Equal("R_", player.UnitHeadCode);
		player.FacebookId = "fb-1";
		Assert.Equal("Connected", player.FacebookStateText);
		Assert.True(player.FacebookColorVisible);
		player.FacebookId = null;
		Assert.Equal("Disconnected", player.FacebookStateText);
		Assert.False(player.FacebookColorVisible);
		player.RankCredit = 2800;
		Assert.Equal("General", player.MedalName);
	}

	[Fact]
	public void ASecondStartRestoresUserIdAndCountry()
	{
		Game.Start();
		// The new instance imports nothing, so its id and country come from what the first start
		// left on the device.
		Game.ForgetPlayer();
		Assert.Equal("u-1001", Player.Instance.UserId);
		Assert.Equal(Country.Blue, Player.Instance.Country);
	}
}
