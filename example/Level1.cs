using UnityEngine;

/// <summary>
/// "Level_1": every gameplay part in one scene. The chase builds the HUD's script and the enemies
/// that the train shooter and the truck levels also use; each part keeps to its own region.
/// </summary>
public static partial class Scenes {
	// The HUD plane sits far above the world so that no gameplay ray reaches it.
	public const float HudY = 10000;
	static GameObject hudCamera, mainCamera;
	static SoundManager soundManager;
	static HudCameraScript hudScript;
	static EnemyManager enemyManager;

	static void Level1 () {
		hudCamera = Camera2D ("HUDCamera", "HUDCamera", 0, HudY).gameObject;
		hudCamera.GetComponent<Camera> ().depth = 1;
		hudCamera.AddComponent<AudioListener> ();
		Audio (hudCamera);
		mainCamera = Make ("Main Camera", null, 0, 2, -10);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera> ();
		GameObject sound = Make ("SoundManager");
		soundManager = sound.AddComponent<SoundManager> ();
		soundManager.bgSource = Audio (sound, "ambience");
		soundManager.effectsSource = Audio (sound);
		soundManager.enemySource = Audio (sound);
		soundManager.playerSource = Audio (sound);
		soundManager.targetHitSound = Clip ("targetHit");
		soundManager.ambienceSounf = Clip ("ambience");
		Level1Chase ();
		Level1Train ();
		Level1Truck ();
	}

	static partial void Level1Chase ();
	static partial void Level1Train ();
	static partial void Level1Truck ();
}
