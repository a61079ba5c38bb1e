using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does: a fresh save folder, a fresh game server stand-in, the game's static
/// state as at launch, the scenes registered and "Bird" loaded. Commands are the start's own.
/// </summary>
static class Play
{
	static readonly GameServer server = new GameServer();

	public static string SaveDir { get; private set; }

	/// <summary>A new launch; keepSave launches again on the save folder of the last one.</summary>
	public static void Start(bool keepSave = false, Action beforeLoad = null) {
		if (!keepSave || SaveDir == null) SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", SaveDir);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		ResetStatics();
		Host.Reset();
		Scenes.Setup();
		if (beforeLoad != null) beforeLoad();
		Host.LoadLevel("Bird");
		Host.Frames(1);
	}

	/// <summary>Runs the start's commands, one a line, and gives what they printed.</summary>
	public static string Run(string commands) {
		StringWriter output = new StringWriter();
		foreach (string line in commands.Split('\n')) Commands.Run(line, output);
		return output.ToString();
	}

	/// <summary>What the commands (or the action) printed, with what the engine and the stand-ins printed.</summary>
	public static string Printed(string commands) { return Printed(() => Run(commands)); }
	public static string Printed(Action act) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { act(); } finally { Console.SetOut(console); }
		return printed.ToString();
	}

	/// <summary>The command of a button wired in the scene, then a second of game time.</summary>
	public static string Click(string target, string method, string button = null) {
		return "click \"" + target + "\" " + method + (button == null ? "" : " \"" + button + "\"") + "\nwait 1\n";
	}

	public static GameObject Find(string path) { return GameObject.Find(path); }

	public static bool Active(string path) {
		GameObject g = GameObject.Find(path);
		return g != null && g.activeInHierarchy;
	}

	public static bool Shown(string path) { return GameObject.Find(path).GetComponent<UISprite>().enabled; }

	public static string SpriteName(string path) { return GameObject.Find(path).GetComponent<UISprite>().spriteName; }

	public static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	/// <summary>Launch to the title with a bird group chosen (Cure or Infect) and saved.</summary>
	public static void ToTitle(string group = "infect") {
		Start();
		Run("wait 5\n" +
			"click \"UI Root/Root\" SelectBirdGroup \"UI Root/UI/SelectBirdGroup/Sprite (select_" + group + ")\"\n" +
			"click \"UI Root/Root\" SelectPopupButton \"UI Root/UI/Popup/Select/Sprite (select_ok)\"\n" +
			"wait 1");
	}

	/// <summary>From the title into a run in play: start, the opening, then the tap that sets off.</summary>
	public static void ToRun() {
		Run("click \"UI Root/Root\" GoStartGame\nwait 8\ntap 500 300\nwait 1");
	}

	static Dictionary<FieldInfo, object> launch;

	/// <summary>Static fields as at launch: the values read before the first launch, arrays copied and empty
	/// collections new.</summary>
	static void ResetStatics() {
		if (launch == null) {
			Assembly game = typeof(GameProcessor).Assembly;
			var types = game.GetTypes().Where(t => t.Namespace != "UnityEngine" && !t.ContainsGenericParameters && !t.Name.Contains("<") && t != typeof(GameServer))
				.Concat(game.GetTypes().Where(x => x.BaseType != null && x.BaseType.IsGenericType && x.BaseType.GetGenericTypeDefinition() == typeof(Immortal<>)).Select(x => x.BaseType));
			launch = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (var pair in launch) pair.Key.SetValue(null, Fresh(pair.Value));
	}

	static object Fresh(object value) {
		if (value is Array) return ((Array)value).Clone();
		if (value is ICollection && ((ICollection)value).Count == 0 && value.GetType().GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(value.GetType());
		return value;
	}
}
