// The start: the engine host's part. Registers the two scenes, launches the game server stand-in, loads the scene
// named by the one optional argument ("Bird" when none; "MapEditor" for the map editor) and runs frames, reading
// one command a line from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args) {
		Scenes.Setup();
		Host.LoadLevel(args.Length > 0 ? args[0] : "Bird");
		Host.Frames(1);
		Console.WriteLine("ready");
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
			if (!Commands.Run(line, Console.Out)) break;
		}
		Host.Quit();
		Scenes.Shutdown();
	}
}
