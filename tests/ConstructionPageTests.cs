/*
 * Tests of the construction page, run through the host's command line. Each test starts a game
 * with Game.Start and opens the page through a page-controller command. It then sends the page's
 * button names, "wait N" to move the clock N seconds and "ok" to answer the open alert. Results
 * are read from the page, the player's resources, building levels, Game.Alert and TxtMsgPage.
 * Player.Silver pays the gold costs and Player.Gold holds the diamonds.
 */
using UnityEngine;
using Xunit;

public class ConstructionPageTests
{
	/// <summary>
	/// Looked up afresh on each read. Find walks active objects only, so null means the page is
	/// closed, whether destroyed or hidden.
	/// </summary>
	static ConstructionPage Page
	{
		get
		{
			GameObject page = GameObject.Find("UI Root/ConstructionPage");
			return page == null ? null : page.GetComponent<ConstructionPage>();
		}
	}

	static ConstructionPage Open(string click)
	{
		Program.Run("UI Root/PageController " + click);
		return Page;
	}

	[Fact]
	public void UpgradePageShowsTheBuildingItsCostsUnlocksAndAttributes()
	{
		Player player = Game.Start();
		ConstructionPage page = Open("ClickUpgradeHeadquarter");
		Assert.False(page.IsDetail);
		Assert.Equal("Your Base", page.Title);
		Assert.Equal("Your Base", page.WorkshopName);
		Assert.Equal("Home", page.WorkshopIconName);
		Assert.StartsWith("Your own base", page.Introduction);
		Assert.Equal("Level 2", page.LevelState);
		Assert.Equal(400, page.GoldCost);
		Assert.Equal(200, page.IronCost);
		Assert.Equal(Color.black, page.GoldTxtColor);
		Assert.Equal("00:05:00", page.TimeCost);
		// 13 diamonds is 4 for 400 gold, plus 4 for 200 iron, plus 5 for the 300 seconds of the
		// upgrade.
		Assert.Equal(13, page.InstantDiamond);
		Assert.False(page.IsHQLimit);
		Assert.Equal("Unlocks", page.GridTitle);
		Assert.Equal("B_Sniper", page.UnlockItemTable.GetItem(0).UnitCode);
		Assert.Equal("2000", page.DisplayAttr.GetItem(0).CurValue);
		Assert.Equal("4000", page.DisplayAttr.GetItem(0).NextValue);
		// 300 silver can't pay the 400 gold cost. "wait 0" lets the page refresh its colors
		// without moving the clock.
		player.Silver = 300;
		Program.Run("wait 0");
		Assert.Equal(Color.red, page.GoldTxtColor);
		Assert.Equal(Color.black, page.IronTxtColor);
	}

	[Fact]
	public void WorkshopPageNotesTheHeadquarterLimitAndHasNoGridTitleWithoutUnlocks()
	{
		Game.Start();
		ArmorWorkshop.Inst.Load("2");
		Open("ClickUpgradeHeadquarter");
		// The armor workshop at level 3 needs Headquarter level 3, but the headquarter stands at
		// 2, so the limit note shows.
		ConstructionPage page = Open("ClickUpgradeArmorWorkshop");
		Assert.Equal("Upgrade to level 3", page.Title);
		Assert.True(page.IsHQLimit);
		Assert.Equal("Needs Headquarter level 3", page.HQLimitNote);
		Assert.Equal(string.Empty, page.GridTitle);
		Assert.False(page.UnlockItemTable.GetItem(0).Active);
		Assert.Equal("2", page.DisplayAttr.GetItem(0).CurValue);
		Assert.False(page.DisplayAttr.GetItem(1).Active);
	}

	[Fact]
	public void MaxLevelGivesTheDetailPageWithTheUnitsInTraining()
	{
		Game.Start();
		ArmorWorkshop.Inst.Load("5");
		AirforceWorkshop.Inst.Load("5");
		ConstructionPage page = Open("ClickUpgradeArmorWorkshop");
		Assert.True(page.IsDetail);
		Assert.Equal("Armor", page.Title);
		Assert.Equal("Armor units in training", page.GridTitle);
		// The slot is kept from the armor page. Once the air force page opens, the same object
		// reads hidden, so slots are reused and hidden, not removed.
		UnitItemModel slot = page.TrainedUnitTable.GetItem(0);
		Assert.Equal("B_Jeep", slot.UnitCode);
		Assert.Equal("4", slot.Label);
		Assert.Equal(2, slot.Level);
		Assert.True(slot.Visiby);
		Assert.False(page.DisplayAttr.GetItem(0).ShowChange);
		Open("ClickUpgradeAirforceWorkshop");
		Assert.False(slot.Visiby);
		Assert.Equal(string.Empty, page.GridTitle);
	}

	[Fact]
	public void UpgradePaysStartsTheTimerAndThePageFollowsUntilItEnds()
	{
		Player player = Game.Start();
		ConstructionPage page = Open("ClickUpgradeHeadquarter");
		// Paying 400 gold and 200 iron leaves 1600 of 2000 silver and 600 of 800 iron.
		Assert.Contains("Sound: Audio/UI/BuildingUpgrade", Game.Output(() => Program.Run("UI Root/ConstructionPage Upgrade")));
		Assert.Equal(1600, player.Silver);
		Assert.Equal(600, player.Iron);
		Assert.True(page.IsUpgrading);
		Assert.Equal("Upgrading to level 3", page.LevelState);
		Assert.Equal(5, page.FinishDiamond);
		// After 100 of the 300 seconds, 200 remain (00:03:20), and the finishing price falls from
		// 5 diamonds to 4.
		Program.Run("wait 100");
		Assert.Equal("00:03:20", page.UpgradeRestTime);
		Assert.Equal(4, page.FinishDiamond);
		// 300 seconds in all have now passed, so reading the level finishes the upgrade.
		Program.Run("wait 200");
		Assert.Equal(3, Headquarter.Inst.Level);
		Assert.False(page.IsUpgrading);
		Assert.Equal("Level 3", page.LevelState);
		Assert.Equal(800, page.GoldCost);
		Assert.Equal(string.Empty, page.GridTitle);
	}

	[Fact]
	public void ReachingTheMaxLevelTurnsThePageIntoTheDetailPage()
	{
		Game.Start();
		Headquarter.Inst.Load("4");
		ConstructionPage page = Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage Upgrade");
		Program.Run("wait 1800");
		Assert.True(page.IsDetail);
		Assert.Equal(string.Empty, page.DisplayAttr.GetItem(0).NextValue);
	}

	[Fact]
	public void ARepairWithNoTimeFinishesAtOnceAndClosesThePage()
	{
		Game.Start();
		// The air force workshop starts at level 0, shown as a repair. Its upgrade takes no time,
		// so the end check inside Upgrade raises it to 1 at once.
		Assert.Equal("Repair", Open("ClickUpgradeAirforceWorkshop").Title);
		Program.Run("UI Root/ConstructionPage Upgrade");
		Assert.Equal(1, AirforceWorkshop.Inst.Level);
		Assert.Null(Page);
	}

	[Fact]
	public void ShortOfResourcesTheAlertNamesTheShortfallAndItsOkPaysInDiamonds()
	{
		Player player = Game.Start();
		player.Silver = 100;
		Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage Upgrade");
		// The 400 gold cost against 100 silver leaves 300 missing, and GoldToDiamond(300) = 3. The
		// 800 iron covers the 200 needed.
		Assert.Equal("Not enough resources: 300 gold and 0 iron missing. Pay 3 diamonds instead?", Game.Alert);
		Assert.Equal(Workshop.State.Idle, Headquarter.Inst.CurState);
		// Ok spends the 100 silver and 3 of the 60 diamonds, then starts the upgrade.
		Program.Run("ok");
		Assert.Equal(0, player.Silver);
		Assert.Equal(600, player.Iron);
		Assert.Equal(57, player.Gold);
		Assert.Equal(Workshop.State.Upgrade, Headquarter.Inst.CurState);
	}

	[Fact]
	public void WhileAnotherBuildingUpgradesTheAlertOffersToFinishIt()
	{
		Player player = Game.Start();
		// Started directly, without payment, so silver stays 2000. No time passes, so finishing
		// costs the full 5 diamonds.
		Headquarter.Inst.Upgrade();
		Open("ClickUpgradeArmorWorkshop");
		Program.Run("UI Root/ConstructionPage Upgrade");
		Assert.Equal("The Headquarter is upgrading. Finish it now for 5 diamonds?", Game.Alert);
		Assert.Equal(2000, player.Silver);
		// Ok finishes only the headquarter. The armor workshop does not start its own upgrade.
		Program.Run("ok");
		Assert.Equal(55, player.Gold);
		Assert.Equal(3, Headquarter.Inst.Level);
		Assert.Equal(1, ArmorWorkshop.Inst.Level);
	}

	[Fact]
	public void AtMaxLevelUpgradeShowsARedMessage()
	{
		Game.Start();
		Headquarter.Inst.Load("5");
		Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage Upgrade");
		Assert.True(TxtMsgPage.Showing);
		Assert.Equal("Max level reached", TxtMsgPage.Text);
		Assert.Equal(Color.red, TxtMsgPage.TextColor);
		Assert.Null(Game.Alert);
	}

	[Fact]
	public void FinishWaitPaysFinishesAndClosesThePageOrSaysDiamondsAreMissing()
	{
		Player player = Game.Start();
		Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage Upgrade");
		Program.Run("UI Root/ConstructionPage FinishWait");
		Assert.Equal("Finish the Headquarter upgrade now? 00:05:00 left, for 5 diamonds.", Game.Alert);
		Program.Run("ok");
		Assert.Equal(55, player.Gold);
		Assert.Equal(3, Headquarter.Inst.Level);
		Assert.Null(Page);
		Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage Upgrade");
		// The headquarter now upgrades from level 3. With no diamonds the finish is refused and
		// the upgrade keeps running.
		player.Gold = 0;
		Program.Run("UI Root/ConstructionPage FinishWait");
		Assert.Equal("Not enough diamonds.", Game.Alert);
		Program.Run("ok");
		Assert.Equal(Workshop.State.Upgrade, Headquarter.Inst.CurState);
	}

	[Fact]
	public void InstantUpgradePaysAndRisesAtOnceUnlessTheDiamondsRanShort()
	{
		Player player = Game.Start();
		Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage InstantUpgrade");
		Assert.Equal("Upgrade the Headquarter at once for 13 diamonds?", Game.Alert);
		Program.Run("ok");
		Assert.Equal(47, player.Gold);
		Assert.Equal(3, Headquarter.Inst.Level);
		Assert.Null(Page);
		Open("ClickUpgradeHeadquarter");
		Program.Run("UI Root/ConstructionPage InstantUpgrade");
		// Diamonds drop below the price after the alert opens, and ok pays nothing, so the price
		// is checked again at confirmation.
		player.Gold = 5;
		Program.Run("ok");
		Assert.Equal(5, player.Gold);
		Assert.Equal(3, Headquarter.Inst.Level);
	}

	[Fact]
	public void CancelUpgradeStopsItAndRefundsHalfOfEachCostRoundedDown()
	{
		Player player = Game.Start();
		Open("ClickUpgradeArmorWorkshop");
		Program.Run("UI Root/ConstructionPage Upgrade");
		Assert.Equal(645, player.Iron);
		Program.Run("UI Root/ConstructionPage CancelUpgrade");
		Assert.Equal("Stop the upgrade? Half of its cost comes back.", Game.Alert);
		Program.Run("ok");
		Assert.Equal(1850, player.Silver);
		// Iron fell from 800 to 645, a cost of 155. Half of 155 rounded down is 77, so 645 + 77 =
		// 722. For the 300 gold, 2000 − 300 + 150 = 1850.
		Assert.Equal(722, player.Iron);
		Assert.Equal(Workshop.State.Idle, ArmorWorkshop.Inst.CurState);
		Assert.Equal(1, ArmorWorkshop.Inst.Level);
	}

	[Fact]
	public void GoToMapAndClosePanelCloseThePage()
	{
		Game.Start();
		Open("ClickUpgradeArmorWorkshop");
		Program.Run("UI Root/ConstructionPage GotoMap");
		Assert.Null(Page);
		// GotoMap also points the map at the Headquarter object.
		Assert.Equal("Headquarter", MapController.Inst.Focus.gameObject.name);
		Open("ClickUpgradeArmorWorkshop");
		Program.Run("UI Root/ConstructionPage ClosePanel");
		Assert.Null(Page);
	}
}
