/*
 * Builds the chase part and wires its scripts to each other. ChaseHud makes the HUD script first,
 * and the player controller gets it; then come the objective intro, the player car, the shifter
 * triggers and the enemy groups. The player, shifters, enemies and road are built inactive and
 * handed to the objective script. The HUD script and enemy manager are also kept in static fields
 * that the train and truck parts read, so this method must run before them. Enemy start positions
 * and shifter trigger spacing both derive from ShifterGap.
 */
using UnityEngine;

/// <summary>
/// "Level_1", the chase: the objective screen with its intro, the HUD on the HUD camera, the player car on
/// PlayerManager's five paths, the set shifters, and the ten enemy groups. The road runs along +z in lane
/// x = 0; the shooter aims backwards at the enemies that chase the car.
/// </summary>
public static partial class Scenes {
	/// <summary>
	/// ChaseSpeed is the car's speed and half the enemies' 30. ChaseEnd is where the player paths
	/// end; the enemy paths run 100 past it, and the road sprite sits at its middle, z = 675.
	/// </summary>
	const float ChaseSpeed = 15, ChaseEnd = 1350, ShifterGap = 200;
	// Enemies per set of each level's group: one set for levels 1-5, one set per shifter trigger for 6-10.
	// Level 5's enemies hit for 15, so that chase can end in "Crash"; the others hit for 5.
	static readonly int[][] chaseSets = {
		new[] { 4 }, new[] { 5 }, new[] { 6 }, new[] { 7 }, new[] { 8 },
		new[] { 4, 4 }, new[] { 5, 5 }, new[] { 4, 4, 4 }, new[] { 5, 5, 5 }, new[] { 4, 4, 4, 4 }
	};

	static partial void Level1Chase () {
		HudCameraScript hud = ChaseHud ();

		GameObject intro = Make ("ObjectiveIntro", null, 0, HudY);
		ObjectiveScreenScript objective = intro.AddComponent<ObjectiveScreenScript> ();
		// The screen, its text and its buttons are children of the intro at HudY and start hidden.
		objective.ObjectiveScreen = Sprite ("ObjectiveScreen", intro, 0, 0, -1);
		objective.objectiveText = Text ("objectiveScreenText", objective.ObjectiveScreen, 0, 1);
		objective.backButton = DialogButton ("objectiveBackButton", objective.ObjectiveScreen, -2.5f, -1.5f);
		objective.playButton = DialogButton ("beginButton", objective.ObjectiveScreen, 2.5f, -1.5f);
		objective.ObjectiveScreen.SetActive (false);
		objective.audioSource = Audio (intro);
		objective.clickSound = Clip ("click");
		objective.trainHorn = Clip ("horn");
		objective.soundManager = soundManager;
		AddClip (intro, "Intro", 1, 0.1f, "playHornSound", 0.9f, "enableObjectiveScreen");
		// playAutomatically is set after AddClip, which gave the intro its Animation.
		intro.GetComponent<Animation> ().playAutomatically = true;

		GameObject player = Make ("Player");
		PlayerManager manager = player.AddComponent<PlayerManager> ();
		manager.pathManager = Make ("PlayerPaths", player);
		for (int i = 1; i <= 5; i++)
			ChasePath ("PlayerPath" + i, manager.pathManager, 0, ChaseEnd);
		GameObject car = manager.player = Make ("PlayerCar", player);
		car.tag = "Player";
		// The Rigidbody is kinematic, so physics does not push the car. The box centre sits at y
		// 0.7, half of the 1.4 passed to Box.
		car.AddComponent<Rigidbody> ().isKinematic = true;
		Box (car, 2, 1.4f, 4).center = new Vector3 (0, 0.7f, 0);
		car.AddComponent<hoMove> ().speed = ChaseSpeed;
		PlayerController controller = car.AddComponent<PlayerController> ();
		controller.crossHairCam = Make ("crossHairCam", car, 0, 2, -3);
		// Depth 0.5 puts this camera under the HUD camera at depth 1, and Driver.ScreenPoint tries
		// it after the HUD camera.
		controller.crossHairCam.AddComponent<Camera> ().depth = 0.5f;
		controller.crossHairCam.SetActive (false);
		controller.crossHair = Sprite ("crossHair", car, 0, 1.2f, -2.5f);
		controller.objectForRotation = Make ("objectForRotation", car, 0, 1.2f, -1);
		// The 180-degree turn makes the aim pivot face -z, back at the enemies that start behind
		// the car; fireParticles at local z 0.5 therefore sits behind the car.
		controller.objectForRotation.transform.localRotation = Quaternion.Euler (0, 180, 0);
		GameObject shooter = Make ("Shooter", car, 0, 1.2f);
		PlayerAnimationController animations = controller.playerAnimationController = shooter.AddComponent<PlayerAnimationController> ();
		AddClip (shooter, "GetOut", 1);
		AddClip (shooter, "GetIn", 1);
		AddClip (shooter, "Arm", 1);
		animations.fireParticles = Sprite ("fireParticles", controller.objectForRotation, 0, 0, 0.5f);
		animations.fireParticles.SetActive (false);
		controller.hudCameraScript = hud;
		controller.shootRange = 2;
		controller.bulletHitPower = 50;
		controller.bulletImpactParticle = Engine.Prefab (Sprite ("BulletImpact"));
		controller.soundManager = soundManager;
		controller.shootingSound = Clip ("shoot");
		// The HUD and the controller refer to each other; the truck part later reaches the
		// controller through hudScript.playerController.
		hud.playerController = controller;
		player.SetActive (false);

		GameObject shifters = Make ("SetShifters");
		controller.setShifters = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GameObject shifter = controller.setShifters [i] = Make ("SetShifter" + (i + 1), shifters);
			shifter.tag = "SetShifter";
			// Shifter i serves group 6 + i and gets one trigger per set of that group, at z 200,
			// 400 and so on; group 8's three sets give triggers at 200, 400 and 600.
			for (int j = 1; j <= chaseSets [5 + i].Length; j++) {
				GameObject trigger = Make ("shift", shifter, 0, 0, ShifterGap * j);
				trigger.tag = "SetShifter";
				BoxCollider box = Box (trigger, 8, 1, 6);
				box.center = new Vector3 (0, 0.5f, 0);
				// Being a trigger collider, it lets the car pass through so that only trigger
				// events fire.
				box.isTrigger = true;
			}
		}
		shifters.SetActive (false);

		GameObject enemies = Make ("EnemyManager");
		EnemyManager enemyScript = enemyManager = controller.enemyManager = enemies.AddComponent<EnemyManager> ();
		enemyScript.player = car;
		enemyScript.playerController = controller;
		enemyScript.soundManager = soundManager;
		enemyScript.enemyShootingClip = Clip ("enemyShoot");
		enemyScript.enemyBlastSoundClip = Clip ("blast");
		enemyScript.bullet = Engine.Prefab (Sprite ("Bullet"));
		enemyScript.explosion = Engine.Prefab (Sprite ("Explosion"));
		GameObject paths = Make ("EnemyPaths");
		// Groups are the first children of EnemyManager, in order, and each group's Set g_1 is its
		// first child, with Props added last. The train part relies on GetChild(i).GetChild(0)
		// being the first set of group i + 1.
		for (int g = 0; g < chaseSets.Length; g++) {
			GameObject group = Make ("EnemyGroup" + (g + 1), enemies);
			for (int s = 0; s < chaseSets [g].Length; s++) {
				GameObject set = Make ("Set" + (g + 1) + "_" + (s + 1), group);
				for (int k = 0; k < chaseSets [g] [s]; k++)
					ChaseEnemy ("Enemy" + (g + 1) + "_" + (s + 1) + "_" + (k + 1), set, paths, ShifterGap * s - 22 - 25 * k, g == 4 ? 15 : 5);
				set.SetActive (s == 0);
			}
			Make ("Props", group);
		}
		enemies.SetActive (false);

		GameObject environment = Make ("Environment2D");
		Sprite ("road", environment, 0, 0, ChaseEnd / 2);
		environment.SetActive (false);

		objective.player = player;
		objective.enemy = enemies;
		objective.enviroment2d = environment;
		objective.setShifter = shifters;

		GameObject siren = Make ("PoliceLightSiren", null, 6, 1.5f, 5);
		PoliceLightSiren lights = siren.AddComponent<PoliceLightSiren> ();
		lights.blueLight = Sprite ("blueLight", siren, -0.3f);
		lights.redLight = Sprite ("redLight", siren, 0.3f);
	}

	static HudCameraScript ChaseHud () {
		HudCameraScript hud = hudScript = hudCamera.AddComponent<HudCameraScript> ();
		hud.HudCamera = hudCamera.GetComponent<Camera> ();
		hud.audioListener = hudCamera.GetComponent<AudioListener> ();
		GameObject hudObj = hud.hudObj = Make ("hudObj", null, 0, HudY);
		hud.pauseButton = Button ("pauseButton", hudObj, 4.2f, 2.7f);
		hud.raceButton = Button ("raceButton", hudObj, 3.9f, -2.4f);
		hud.breakButton = Button ("breakButton", hudObj, 2.6f, -2.4f);
		hud.insideView = Sprite ("insideView", hudObj, 3, 2.7f);
		hud.outsideView = Sprite ("outsideView", hudObj, 3, 2.7f);
		GameObject bars = Make ("life and time", hudObj, -2.5f, 2.7f);
		hud.healthBar = Sprite ("healthBar", bars, 0, 0.25f);
		hud.timeBar = Sprite ("timeBar", bars, 0, -0.25f);
		hud.lifesNumber = Text ("lifesNumber", bars, 2, 0).gameObject;
		hud.lifesNumber.transform.localScale = new Vector3 (0.1f, 0.1f, 1);
		hud.progressBar = Sprite ("progressBar", hudObj, 0, 2);
		hud.progressBar.AddComponent<AnimationEventsScript> ();
		AddClip (hud.progressBar, "ShowProgress", 2, 2, "progressBarFinished");
		hud.progressBar.SetActive (false);

		// The dialogs below HudY and the pause menu are top-level objects, not children of hudObj,
		// so deactivating hudObj leaves them alone.
		hud.objectiveDialog = Sprite ("objectiveDialog", null, 0, HudY - 5.5f, -0.5f);
		hud.objectiveText = Text ("objectiveText", hud.objectiveDialog).gameObject;
		hud.objectiveCheck = Sprite ("objectiveCheck", hud.objectiveDialog, 1.5f);
		hud.objectiveCheck.SetActive (false);
		hud.checkListDialog = Sprite ("checkListDialog", null, 3, HudY - 5.5f, -0.5f);
		hud.levelStrip = Sprite ("levelStrip", null, -8, HudY + 1.5f);
		hud.blood = Sprite ("blood", null, 0, HudY, -0.5f);
		hud.blood.SetActive (false);

		hud.pauseMenu = Sprite ("pauseMenu", null, 0, HudY, -2);
		hud.pauseResumeButton = DialogButton ("pauseResumeButton", hud.pauseMenu, 0, 1.2f);
		hud.pauseRestartButton = DialogButton ("pauseRestartButton", hud.pauseMenu, 0, 0);
		hud.pauseMainMenuButton = DialogButton ("pauseMainMenuButton", hud.pauseMenu, 0, -1.2f);
		hud.pauseMenu.SetActive (false);

		hud.hornClip = Clip ("horn");
		hud.breakClip = Clip ("brake");
		hud.crashSoundClip = Clip ("crash");
		hud.lightSoundClip = Clip ("light");
		hud.ringCollectionClip = Clip ("ring");
		return hud;
	}

	static PathManager ChasePath (string name, GameObject parent, float from, float to, float x = 0) {
		GameObject path = Make (name, parent);
		Make ("wp1", path, x, 0, from);
		// wp1 is at z from and wp2 at z to, both in lane x; the train part calls this with an x
		// beside the track.
		Make ("wp2", path, x, 0, to);
		return path.AddComponent<PathManager> ();
	}

	/// <summary>Enemy > Body > CarCollider (EnemyCar) > tyres (EnemyTire), as PlayerController.shootOnThing climbs them.</summary>
	static void ChaseEnemy (string name, GameObject set, GameObject paths, float z, int hitPower) {
		// Each enemy gets its own two-point path starting at its own z, so it moves straight along
		// its lane. It has a shooting range of 25 and shoots every 1.5 seconds.
		Enemy enemy = EnemyOnPath (name, set, ChasePath ("Path" + name, paths, z, ChaseEnd + 100), 0, z, 30);
		enemy.shootingRange = 25;
		enemy.hitPower = hitPower;
		enemy.delayBetweenShoot = 1.5f;
		GameObject body = Make ("Body", enemy.gameObject);
		GameObject carCollider = Make ("CarCollider", body);
		carCollider.tag = "EnemyCar";
		Box (carCollider, 2, 1.2f, 4).center = new Vector3 (0, 0.9f, 0);
		for (int side = -1; side <= 1; side += 2) {
			// One tyre goes on each side, at x = -1.1 and 1.1, near the rear at z -1.4, and each
			// has its own EnemyTire box.
			GameObject tyre = Make ("Tyre", carCollider, 1.1f * side, 0.35f, -1.4f);
			tyre.tag = "EnemyTire";
			Box (tyre, 0.4f, 0.7f, 0.7f);
		}
	}

	/// <summary>An enemy in its set, three levels below the EnemyManager: moving on its path, its gun with the shot effect, its blast clip.</summary>
	static Enemy EnemyOnPath (string name, GameObject set, PathManager path, float x, float z, float speed) {
		GameObject e = Make (name, set, x, 0, z);
		// The Rigidbody is kinematic like the car's; the train part builds its troops through here
		// too, with speed 1.
		e.AddComponent<Rigidbody> ().isKinematic = true;
		hoMove move = e.AddComponent<hoMove> ();
		move.speed = speed;
		move.onStart = true;
		move.pathContainer = path;
		Enemy enemy = e.AddComponent<Enemy> ();
		enemy.externalGun = Make ("externalGun", e, 0, 2);
		enemy.shootEffect = Sprite ("shootEffect", enemy.externalGun, 0, 0, 0.5f);
		enemy.shootEffect.SetActive (false);
		AddClip (e, "CarBlastAnimation", 0.5f, 0.2f, "updateTimeScale", 0.5f, "animationComplete");
		return enemy;
	}
}
