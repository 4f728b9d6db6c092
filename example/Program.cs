// The host's part, doing what Unity would: builds the scene objects that the scripts name, imports
// the login answer through Player, then reads taps from standard input and prints what the screen
// shows after each line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EZData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Run compares Engine.SceneName to this after each frame to decide when to build the scene
	/// objects.
	/// </summary>
	public const string MAIN_SCENE = "CMDScene";
	const string MAP_ICONS = "UI Root (3D)/Panel/MapController/MapIcons";
	/// <summary>
	/// Show lists only those paths that GameObject.Find returns at that moment.
	/// </summary>
	static readonly string[] watched = { "LoginAudio", "PlugInManager", "PlugInManager/Android", "PlugInManager/iOS", "MapWarnArrowPanel" };
	/// <summary>
	/// Start fills this from the property names of the profile's missionData; it stays empty when
	/// missionData is missing or is not a JSON object. BuildScene makes one ScoutButton and one
	/// arrow per id.
	/// </summary>
	static string[] missionIds = new string[0];

	public static void Main(string[] args)
	{
		// The first argument is the profile path; without one, profile.json beside the executable
		// is read.
		Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "profile.json"));
		Messenger.AddListener("ScoutMission", () => Console.WriteLine("event: ScoutMission"));
		Messenger.AddListener("FadeOutMusic", () => Console.WriteLine("event: FadeOutMusic"));
		Messenger<string, GameObject>.AddListener("ClickSingleForceItem", (code, icon) => Console.WriteLine("event: ClickSingleForceItem " + code + " from " + icon.name));
		Console.WriteLine("Type '<object path> <method>' to tap, 'ok' for the alert's OK, 'wait <seconds>', 'load <scene>'.");
		Show();
		string line;
		// ReadLine returns null at the end of input, which ends the program.
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			// Trimming lets "ok", "wait" and "load" match even with spaces around them.
			Run(line.Trim());
			Show();
		}
	}

	/// <summary>
	/// Startup: the player as the device restored it, the objects kept across loads, the login
	/// answer, then the command scene.
	/// </summary>
	public static void Start(string profilePath)
	{
		Player player = Player.Instance;
		// Printed before the import, so it shows what the device kept rather than the login
		// answer.
		Console.WriteLine("Restored from the device: user '{0}', country {1}", player.UserId, player.Country);
		// Its Awake sets LoadingUtil._inst and keeps it across loads, which the "load" command in
		// Run needs.
		new GameObject("LoadingUtil").AddComponent<LoadingUtil>();
		GameObject plugIns = new GameObject("PlugInManager");
		// The object stays inactive while the component is added and given its Android and iOS
		// children, so under Unity's rules its Awake runs at SetActive(true) with both fields
		// already set.
		plugIns.SetActive(false);
		PlugInManager manager = plugIns.AddComponent<PlugInManager>();
		manager.Android = Child(plugIns, "Android");
		manager.iOS = Child(plugIns, "iOS");
		plugIns.SetActive(true);

		Hashtable profile = JsonConvert.DeserializeObject<Hashtable>(File.ReadAllText(profilePath));
		// Values nested in the Hashtable come back from Json.NET as JObject, hence the cast;
		// anything else yields null.
		JObject missions = profile["missionData"] as JObject;
		// For example, {"m1": {...}, "m2": {...}} gives ids "m1" and "m2".
		missionIds = missions == null ? new string[0] : missions.Properties().Select(p => p.Name).ToArray();
		player.ImportUserInfoFromHashtable(profile);
		// Going through Run gives the load its frame and lets Run build the scene.
		Run("load " + MAIN_SCENE);
	}

	/// <summary>
	/// One line of input, then a frame.
	/// </summary>
	public static void Run(string line)
	{
		string[] words = line.Split(' ');
		// Every command except wait steps a frame of zero seconds.
		float seconds = 0;
		if (line == "ok")
		{
			Singleton<AlertFor>.inst.Confirm();
		}
		else if (words[0] == "wait" && words.Length == 2)
		{
			// The invariant culture makes "0.5" parse the same on any locale; a non-number throws.
			seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
		}
		else if (words[0] == "load" && words.Length == 2)
		{
			LoadingUtil._inst.LoadScene(words[1]);
		}
		else if (words.Length >= 2)
		{
			// The last word is the method and the rest is the path, which may hold spaces:
			// "Forces/B_Tank OnClick" taps "Forces/B_Tank" with "OnClick". A "wait" or "load" with
			// extra words also ends up here.
			Tap(string.Join(" ", words.Take(words.Length - 1)), words[words.Length - 1]);
		}
		else if (line != string.Empty)
		{
			Console.WriteLine("Unknown command: " + line);
		}
		Engine.Step(seconds);
		// The UI Root check keeps later lines in the same scene from building a second copy.
		if (Engine.SceneName == MAIN_SCENE && GameObject.Find("UI Root") == null)
		{
			BuildScene();
		}
	}

	static void Tap(string path, string method)
	{
		GameObject target = GameObject.Find(path);
		if (target == null)
		{
			Console.WriteLine("Nothing to tap at " + path);
			return;
		}
		// Set before SendMessage so a handler can read which object was tapped, as a real click
		// would.
		UICamera.selectedObject = target;
		target.SendMessage(method);
	}

	/// <summary>
	/// The command scene: the map with a building icon per workshop, a ScoutButton per mission and
	/// the warning arrows, the command page with its pages, the force icons and the login music.
	/// </summary>
	static void BuildScene()
	{
		// The nested names give the path that MapController.FocusWorkshop looks up.
		GameObject mapObject = Child(Child(new GameObject("UI Root (3D)"), "Panel"), "MapController");
		GameObject icons = Child(mapObject, "MapIcons");
		MapController map = mapObject.AddComponent<MapController>();
		// One icon per WorkshopType, named by its enum name, which FocusWorkshop appends to its
		// path.
		foreach (WorkshopType type in Enum.GetValues<WorkshopType>())
		{
			Child(icons, type.ToString());
		}
		GameObject arrows = new GameObject("MapWarnArrowPanel");
		arrows.AddComponent<MapWarnArrowPanel>();
		foreach (string id in missionIds)
		{
			// The fields are set after AddComponent, so they are still unset while the component's
			// Awake runs.
			ScoutButton button = Child(icons, id).AddComponent<ScoutButton>();
			button.missionId = id;
			button.mapController = map;
			Child(arrows, id);
		}

		GameObject ui = new GameObject("UI Root");
		GameObject construction = Child(ui, "ConstructionPage");
		// Both pages start inactive; PageController toggles them, and Show reports them only while
		// GameObject.Find finds them.
		construction.SetActive(false);
		GameObject pvpPop = Child(ui, "PvpPop");
		pvpPop.SetActive(false);
		PageController pages = Child(ui, "PageController").AddComponent<PageController>();
		pages.constructionPage = construction.AddComponent<ConstructionPage>();
		pages.pvpPop = pvpPop;
		Child(ui, "PlayerUpgradePage").AddComponent<PlayerUpgradePage>();

		GameObject forces = new GameObject("Forces");
		// One ForceIcon per unit code in the army, tapped as "Forces/<code> OnClick".
		foreach (var unit in ArmyManager.Inst.Units)
		{
			SingleForceItem item = new SingleForceItem { UnitCode = unit.Key, Count = unit.Value };
			item.Level = UnitLevelManager.Inst.GetUnitLevel(unit.Key);
			Child(forces, unit.Key).AddComponent<ForceIcon>().item = item;
		}
		new GameObject("LoginAudio").AddComponent<LoginAudio>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parenting the transform makes the object reachable by a slash path such as "UI
		// Root/ConstructionPage".
		child.transform.parent = parent.transform;
		return child;
	}

	static void Show()
	{
		Player p = Player.Instance;
		// Player.Gold is the diamond count and Silver the gold coins, as in Price, hence the
		// labels.
		Console.WriteLine("[{0}] diamonds {1} | gold {2} | iron {3} | level {4} ({5})", Engine.SceneName, p.Gold, p.Silver, p.Iron, p.Level, p.LevelProgressText);
		Console.WriteLine("  buildings: " + string.Join(", ", Enum.GetValues<WorkshopType>().Select(type => Building(Workshop.GetWorkShopInst(type)))));
		Console.WriteLine("  objects: " + string.Join(", ", watched.Where(path => GameObject.Find(path) != null)));
		// Exist is checked first because Inst is null until BuildScene adds the MapController.
		if (MapController.Exist && MapController.Inst.Focus != null)
		{
			Console.WriteLine("  map focus: " + MapController.Inst.Focus.gameObject.name);
		}
		GameObject page = GameObject.Find("UI Root/ConstructionPage");
		if (page != null)
		{
			Console.WriteLine("  building page:");
			Dump(page.GetComponent<ConstructionPage>(), "    ");
		}
		if (GameObject.Find("UI Root/PvpPop") != null)
		{
			Console.WriteLine("  PVP pop-up open");
		}
		// Inst is null until BuildScene adds the page.
		if (PlayerUpgradePage.Inst != null && PlayerUpgradePage.Inst.InView)
		{
			Console.WriteLine("  level-up page in view");
		}
		if (Singleton<AlertFor>.inst.Message != null)
		{
			Console.WriteLine("  alert: " + Singleton<AlertFor>.inst.Message + " [ok]");
		}
		if (TxtMsgPage.Showing)
		{
			Console.WriteLine("  message: " + TxtMsgPage.Text + " in " + TxtMsgPage.TextColor);
		}
	}

	static string Building(Workshop workshop)
	{
		string text = workshop.WsType + " " + workshop.Level;
		if (workshop.CurState == Workshop.State.Upgrade)
		{
			text += " (upgrading, " + ServersTime.FormatTime(workshop.UpgradeRestTime) + " left)";
		}
		return text;
	}

	/// <summary>
	/// Prints the bound properties of a context, and of each item of its collections.
	/// </summary>
	static void Dump(object context, string indent)
	{
		// Only generic-typed properties are taken, i.e. the Property<T> wrappers and collections;
		// the plain accessors such as AttrName are not generic and are skipped.
		foreach (PropertyInfo info in context.GetType().GetProperties().Where(info => info.PropertyType.IsGenericType))
		{
			// dynamic lets GetValue, Count and GetItem bind at run time whatever the type
			// argument.
			dynamic bound = info.GetValue(context);
			// "AttrNameProperty" is printed as "AttrName".
			string name = info.Name.Replace("Property", string.Empty);
			if (info.PropertyType.GetGenericTypeDefinition() == typeof(Property<>))
			{
				Console.WriteLine(indent + name + ": " + bound.GetValue());
			}
			else
			{
				for (int i = 0; i < bound.Count; ++i)
				{
					Console.WriteLine(indent + name + "[" + i + "]:");
					// Each item is a context itself, dumped one level deeper.
					Dump(bound.GetItem(i), indent + "  ");
				}
			}
		}
	}
}

/// <summary>
/// The binding kit's button binding on a force icon: a tap runs its item's click event.
/// </summary>
public class ForceIcon : MonoBehaviour
{
	public SingleForceItem item;

	/// <summary>
	/// Reached by Program.Tap through SendMessage("OnClick").
	/// </summary>
	void OnClick()
	{
		item.OnClickEvent();
	}
}
