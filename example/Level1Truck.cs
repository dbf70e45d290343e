/*
 * Builds the truck part at x = -20000 and finishes wiring pieces of the chase. It lays out ten
 * level layouts under LevelController, each with a start position and checkpoint waypoints tagged
 * from truckCheckpoints. It also adds a physics-driven garbage truck, a joystick character with a
 * hurdle, and a few small effects. TouchDragSetting goes on the chase's aim pivot and takes the
 * HUD's raceButton and breakButton, so Level1Chase must have run first to fill hudScript.
 */
using UnityEngine;

/// <summary>
/// "Level_1", part 3, around x = -20000: the truck levels' layouts, the garbage truck, the joystick
/// character, the front view camera, the main camera's scope sway and the small effects. The chase
/// shooter's aim pivot takes TouchDragSetting, with the HUD's fire (race) and out (brake) buttons.
/// </summary>
public static partial class Scenes {
	const float TruckX = -20000;
	// The HUD's checkpoint tags on each truck level's waypoints, in the order of LevelController's texts where one fits.
	static readonly string[][] truckCheckpoints = {
		new[] { "startPosition1", "gasStation" }, new[] { "endPosition" }, new[] { "gasStation", "sleepingPosition", "endPosition" },
		new[] { "repairShop", "endPosition1" }, new[] { "gasStation", "endPosition2" }, new[] { "repairShop", "gasStation" },
		new[] { "sleepingPosition", "endPosition" }, new[] { "gasStation", "endPosition" }, new[] { "repairShop", "gasStation", "endPosition" },
		new[] { "gasStation", "sleepingPosition" }
	};

	static partial void Level1Truck () {
		Camera hud = hudCamera.GetComponent<Camera> ();

		LevelController levels = Make ("LevelController", null, TruckX, 0, 200).AddComponent<LevelController> ();
		levels.hudCamera = hudCamera;
		for (int n = 1; n <= 10; n++) {
			// Level n sits 40 * n along z under LevelController.
			GameObject level = Make ("TruckLevel" + n, levels.gameObject, 0, 0, n * 40);
			Make ("StartPosition", level).tag = "startPosition";
			for (int k = 1; k <= truckCheckpoints [n - 1].Length; k++)
				Make ("Level" + n + "Waypoint" + k, level, k * 5, 0, k * 10).tag = truckCheckpoints [n - 1] [k - 1];
			if (n == 10)
				Make ("Level10ClosedWaypoint", level, 0, 0, 30).SetActive (false);
		}

		GameObject truck = Make ("GarbageTruck", null, TruckX, 0, 1000);
		// Unlike the chase cars, the truck's Rigidbody is left non-kinematic, so physics moves it.
		truck.AddComponent<Rigidbody> ();
		truck.AddComponent<SetCenterOFMass> ().com = new Vector3 (0, -1, 0.5f);
		GarbageTruckAnimation garbage = truck.AddComponent<GarbageTruckAnimation> ();
		garbage.lifter = Make ("Lifter", truck, 0, 1, -3);
		garbage.lifter.transform.localEulerAngles = new Vector3 (280, 0, 0);
		garbage.shutter = Make ("Shutter", truck, 0, 1.5f, -2.5f);
		garbage.body = Make ("TruckBody", truck, 0, 1.5f, 0);
		garbage.body.transform.localEulerAngles = new Vector3 (330, 0, 0);
		garbage.lifterAngle = 90;
		garbage.shutterAngle = 120;
		garbage.truckBodyAngle = 60;

		GameObject character = Make ("Character", null, TruckX);
		JoyStickCharacter walker = character.AddComponent<JoyStickCharacter> ();
		GameObject stick = Sprite ("CharacterJoystick", null, -4.2f, HudY + 0.3f);
		// The stick is a HUD sprite at HudY with its own box collider, one more thing a ray from
		// the HUD camera can hit.
		Box (stick, 0.8f, 0.8f);
		JoyStick joystick = stick.AddComponent<JoyStick> ();
		joystick.cameraObject = hudCamera;
		joystick.radius = 1;
		walker.moveJoystickObject = stick;
		walker.jumpSpeed = 6;
		walker.CharacterToMove = Make ("CharacterModel", character);
		// The model's Rigidbody is kinematic, and its three clips loop.
		walker.CharacterToMove.AddComponent<Rigidbody> ().isKinematic = true;
		foreach (string clip in new[] { "Standby", "Walk", "Run" })
			AddClip (walker.CharacterToMove, clip, 1);
		walker.CharacterToMove.animation.wrapMode = WrapMode.Loop;
		Audio (Make ("RunningSound", character), "running").loop = true;
		GameObject hurdle = Make ("Hurdle", null, TruckX - 5, 2, 10);
		hurdle.tag = "Hurdle";
		Box (hurdle, 2, 2, 3);

		GameObject front = Make ("FrontViewCamera", null, TruckX, 3, -400);
		SmoothRotationScript smooth = front.AddComponent<SmoothRotationScript> ();
		smooth.FrontViewCamera = front.AddComponent<Camera> ();
		// hudScript.playerController was set by Level1Chase; this is the same aim pivot that its
		// 180-degree turn made face backwards.
		PlayerController shooter = hudScript.playerController;
		TouchDragSetting drag = shooter.objectForRotation.AddComponent<TouchDragSetting> ();
		drag.hudCamera = hud;
		drag.fireButton = hudScript.raceButton;
		drag.outButton = hudScript.breakButton;
		drag.playerAnimationController = shooter.playerAnimationController;

		mainCamera.AddComponent<Scope> ();

		GameObject calvorio = Make ("Calvorio", null, TruckX + 50, 0, 0);
		Box (calvorio, 1, 1, 1);
		// Calvorio starts at z 0 moving 3 units a second along +z, toward the Barrier centred 3
		// units ahead.
		calvorio.AddComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 3);
		calvorio.AddComponent<CalvorioGenericScript> ();
		Box (Make ("Barrier", null, TruckX + 50, 0, 3), 4, 2, 1);

		GameObject popup = Sprite ("StarPopup", null, 0, HudY + 1.5f, -0.5f);
		// Zero scale hides the popup without deactivating it, so its ScaleAnimation stays enabled.
		popup.transform.localScale = Vector3.zero;
		popup.AddComponent<ScaleAnimation> ();
	}
}
