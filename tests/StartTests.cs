/*
 * Checks startup objects that leave with a scene load or outlive it: the login music, the plug-in
 * manager and the map's warn arrows, plus a force icon's broadcast.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoginMusicStaysOnlyWhenStartedWithinThreeSeconds()
	{
		Game.Start();
		Assert.NotNull(GameObject.Find("LoginAudio"));
		// Loading the main scene after more than three seconds drops the login music.
		Program.Run("wait 4");
		Program.Run("load " + Program.MAIN_SCENE);
		Assert.NotNull(GameObject.Find("UI Root"));
		Assert.Null(GameObject.Find("LoginAudio"));
	}

	[Fact]
	public void PlugInManagerDropsIOSAndOutlivesASceneLoad()
	{
		Game.Start();
		Assert.Null(GameObject.Find("PlugInManager/iOS"));
		// The fight scene replaces UI Root, yet the plug-in manager keeps its Android child.
		Program.Run("load FightUIScene");
		Assert.Null(GameObject.Find("UI Root"));
		Assert.NotNull(GameObject.Find("PlugInManager/Android"));
	}

	[Fact]
	public void WarnArrowsMoveUnderTheirHoldersAndThePanelGoes()
	{
		Game.Start();
		// Each arrow moves under the map icon of its own name, and the emptied panel is destroyed.
		Assert.Contains("DispatchChildren Success!", Game.Output(() => Program.Run("MapWarnArrowPanel DispatchChildren")));
		Assert.NotNull(GameObject.Find(Game.ICONS + "1001/1001"));
		Assert.NotNull(GameObject.Find(Game.ICONS + "1004/1004"));
		Assert.Null(GameObject.Find("MapWarnArrowPanel"));
	}

	[Fact]
	public void WarnArrowsAllGoBackWhenOneHolderIsMissing()
	{
		Game.Start();
		GameObject panel = GameObject.Find("MapWarnArrowPanel");
		// A child with no matching icon makes every arrow stay on the panel: four arrows plus this
		// one give five.
		new GameObject("9999").transform.parent = panel.transform;
		Assert.Contains("DispatchChildren Error!", Game.Output(() => Program.Run("MapWarnArrowPanel DispatchChildren")));
		Assert.Equal(5, panel.transform.childCount);
		Assert.Null(GameObject.Find(Game.ICONS + "1001/1001"));
		Assert.NotNull(GameObject.Find("MapWarnArrowPanel/1001"));
	}

	[Fact]
	public void ForceIconBroadcastsItsUnitCodeAndTheTappedObject()
	{
		Game.Start();
		string code = null;
		GameObject tapped = null;
		Messenger<string, GameObject>.AddListener("ClickSingleForceItem", (unitCode, icon) => { code = unitCode; tapped = icon; });
		Program.Run("Forces/B_Jeep OnClick");
		Assert.Equal("B_Jeep", code);
		Assert.Same(GameObject.Find("Forces/B_Jeep"), tapped);
	}
}
