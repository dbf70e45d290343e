using System;
using UnityEngine;

/// <summary>
/// The start: the host that loads "Main Menu" (or the scene named as the argument, on the platform
/// named as the second), runs frames and feeds the commands read from stdin, then runs on for a few
/// seconds and stops.
/// </summary>
public static class Program {
	public static void Main (string[] args) {
		Engine.Reset ();
		Scenes.RegisterAll ();
		PlayerPrefs.Load ("playerprefs.txt");
		if (args.Length > 1)
			Application.platform = (RuntimePlatform)Enum.Parse (typeof(RuntimePlatform), args [1]);
		string scene = args.Length > 0 ? args [0] : "Main Menu";
		// No scene of the game opens the store: started by the host, it stands where the main menu would open it.
		GameConstants.comeToStoreFromMainMenu = scene == "Store";
		Engine.Load (scene);
		Engine.Step ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Driver.Run (line);
		Engine.Run (3f);
	}
}
