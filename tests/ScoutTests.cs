/*
 * Taps map icons through Program.Run and checks what each kind of mission does. A combat mission
 * sets up BattleManager, raises ScoutMission then FadeOutMusic, freezes the page and loads the
 * fight scene after a delay. A PvP mission fills the expedition and opens its pop-up, and an
 * unknown one only moves the map focus.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScoutTests
{
	/// <summary>
	/// Shared by all tests and filled by listeners that the static constructor adds once, so each
	/// test clears it instead of adding listeners again.
	/// </summary>
	static readonly List<string> events = new List<string>();

	static ScoutTests()
	{
		Messenger.AddListener("ScoutMission", () => events.Add("ScoutMission"));
		Messenger.AddListener("FadeOutMusic", () => events.Add("FadeOutMusic"));
	}

	static void Tap(string missionId)
	{
		Program.Run(Game.ICONS + missionId + " OnClick");
	}

	[Fact]
	public void ACombatMissionPreparesTheBattleFreezesThePageAndLoadsTheFightScene()
	{
		Game.Start();
		events.Clear();
		Program.Run("wait 5");
		Tap("1002");
		Assert.Equal(ServersTime.Inst.Now, CollectionManager.inst.LastUpdateTime);
		Assert.Equal("1002", BattleManager.Inst.MissionId);
		Assert.Equal(CityType.Boss, BattleManager.Inst.CityType);
		Assert.Equal(2, BattleManager.Inst.Level);
		Assert.Equal(new[] { "ScoutMission", "FadeOutMusic" }, events);
		Assert.Equal("1002", MapController.ScoutFocusName);
		Assert.Equal("1002", MapController.Inst.Focus.gameObject.name);
		// While the battle loads, neither the page's buttons nor another icon respond.
		Program.Run("UI Root/PageController ClickUpgradeHeadquarter");
		Assert.Null(GameObject.Find("UI Root/ConstructionPage"));
		Tap("1004");
		Assert.Null(GameObject.Find("UI Root/PvpPop"));
		Assert.Equal("1002", MapController.ScoutFocusName);
		// The scene changes between 0.6 and 0.8 seconds after the tap, and the loading flag is
		// down again afterwards.
		Program.Run("wait 0.6");
		Assert.Equal(Program.MAIN_SCENE, Engine.SceneName);
		Program.Run("wait 0.2");
		Assert.Equal("FightUIScene", Engine.SceneName);
		Assert.False(ScoutButton.isGoLoading);
	}

	[Fact]
	public void APvpMissionSendsTheArmyAndOpensThePopUpWithoutBlockingLaterTaps()
	{
		Game.Start();
		events.Clear();
		Tap("1004");
		Assert.Equal(20, ExpeditionaryUnitManager.Inst.Units["B_Infantry"]);
		Assert.NotNull(GameObject.Find("UI Root/PvpPop"));
		Assert.Empty(events);
		// A later tap still reaches its mission.
		Tap("1001");
		Assert.Equal("1001", MapController.ScoutFocusName);
		Assert.Equal("ScoutMission", events[0]);
	}

	[Fact]
	public void AnUnknownMissionOnlyTakesTheFocus()
	{
		Game.Start();
		events.Clear();
		GameObject icon = new GameObject("9999");
		icon.transform.parent = GameObject.Find(Game.ICONS.TrimEnd('/')).transform;
		ScoutButton button = icon.AddComponent<ScoutButton>();
		button.missionId = "9999";
		button.mapController = MapController.Inst;
		Tap("9999");
		Assert.Equal("9999", MapController.ScoutFocusName);
		Assert.Same(icon.transform, MapController.Inst.Focus);
		Assert.Empty(events);
		Assert.Null(GameObject.Find("UI Root/PvpPop"));
		Assert.False(ScoutButton.isGoLoading);
	}
}
