using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the program for each test: no objects, nothing on the device, the clock at
/// zero, then the host's startup on stubs/profile.json.
/// </summary>
static class Game
{
	public const string ICONS = "UI Root (3D)/Panel/MapController/MapIcons/";

	public static Player Start()
	{
		foreach (GameObject root in GameObject.roots.ToArray())
		{
			UnityEngine.Object.DestroyImmediate(root);
		}
		Engine.Step(0);
		Time.realtimeSinceStartup = 0;
		File.Delete("playerprefs.txt");
		typeof(Singleton<AlertFor>).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		ForgetPlayer();
		Program.Start(Path.Combine(AppContext.BaseDirectory, "profile.json"));
		return Player.Instance;
	}

	/// <summary>
	/// As after a restart, the next Player.Instance is a new player.
	/// </summary>
	public static void ForgetPlayer()
	{
		typeof(Player).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static string Alert { get { return Singleton<AlertFor>.inst.Message; } }
}
