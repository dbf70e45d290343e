/*
 * Tests run one at a time as all share the engine's static state; Load returns it and the game's
 * static settings to a first run at a level, loads the scene and steps once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts a scene from a clean engine and drives it with the driver's commands.</summary>
public static class Host {
	public static void Load (string scene, int level = 1) {
		Engine.Reset ();
		Engine.Output = null;
		Scenes.RegisterAll ();
		// levelNo counts from 0 and the Level preference from 1: level 3 gives 2 and 3.
		GameConstants.levelNo = level - 1;
		GameConstants.gunIndex = 0;
		GameConstants.bulletShot = 0;
		GameConstants.isFirstRun = true;
		GameConstants.comeToStoreFromMainMenu = false;
		TargetManager.isObjectiveCompleted = false;
		PlayerPrefs.SetInt ("Level", level);
		Engine.Load (scene);
		Engine.Step ();
	}

	public static void Do (params string[] lines) {
		foreach (string line in lines)
			Driver.Run (line);
	}

	public static bool Logged (string text) {
		return Engine.Log.Any (l => l.Contains (text));
	}

	public static GameObject Get (string name) {
		return Engine.Find (name);
	}

	public static T Get<T> (string name) where T : class {
		return Engine.Find (name).GetComponent<T> ();
	}
}
