using UnityEngine;

/// <summary>
/// "Level_1", the train shooter around x = 20000: the train on its three followers along a node path
/// running +z, standing until its toggle starts it, the FPS rig on the engine, its guns, joystick, scope
/// and zoom lever on the HUD, the targets ahead of each level's start place, and beside it each level's
/// enemy troop in the first set of that level's enemies.
/// </summary>
public static partial class Scenes {
	const float TrainX = 20000;

	static partial void Level1Train () {
		GameObject train = Make ("Train", null, TrainX);
		TrainController controller = train.AddComponent<TrainController> ();
		controller.speed = 5;
		controller.isStoped = true;
		controller.turnSpeed = 90;
		GameObject path = Make ("TrainPath", null, TrainX);
		Transform[] nodes = new Transform[361];
		for (int i = 0; i < nodes.Length; i++)
			nodes [i] = Make ("TrainNode" + i, path, 0, 0, 10 * i).transform;
		int[] starts = { 0, 0, 41, 41, 44, 124, 162, 271, 0, 41 };
		controller.startLocations = new Transform[starts.Length];
		for (int i = 0; i < starts.Length; i++) {
			controller.startLocations [i] = Make ("TrainStart" + i, null, TrainX, 0, 10 * starts [i]).transform;
			// Level 4's shooter rides the last bogie facing back: its troop stands behind the train.
			EnemyTroop ("EnemyTroop" + (i + 1), enemyManager.transform.GetChild (i).GetChild (0).gameObject, TrainX + 12, 10 * starts [i] + (i == 4 ? -80 : 40));
		}
		controller.engineWayPoint = Follower ("TrainEngine", train, 0, nodes);
		controller.bogie1WayPoint = Follower ("Bogie1", train, -20, nodes);
		controller.bogie2WayPoint = Follower ("Bogie2", train, -40, nodes);
		controller.lastBogie = controller.bogie2WayPoint.gameObject;

		GameObject player = Make ("PlayerPosition", controller.engineWayPoint.gameObject);
		AddClip (player, "FireRecoil", 0.3f);
		controller.playerPosition = player;
		GameObject rig = Make ("FPSRig", player, 0, 3, 0);
		JoyStickFPSController fps = rig.AddComponent<JoyStickFPSController> ();
		controller.joyStickFpsController = fps;
		fps.trainController = controller;
		fps.enemyManager = enemyManager;
		fps.hudCameraScript = hudScript;

		GunsManager guns = Make ("GunsManager", rig, 0.3f, -0.3f, 0.5f).AddComponent<GunsManager> ();
		GameObject cartridge = Engine.Prefab (Make ("Cartridge"));
		Gun ("SniperRifle", guns.gameObject, true, cartridge);
		Gun ("AssaultRifle", guns.gameObject, false, cartridge);
		guns.gunParticles = Engine.Prefab (Make ("GunParticles"));
		guns.crossHair = fps.crossHair = Sprite ("CrossHair", rig, 0, 0, 2);
		guns.crossHairCamera = Make ("FPSCamera", rig).AddComponent<Camera> ();
		guns.sManager = soundManager;
		guns.joyStickFpsController = fps;
		guns.scopeButton = Button ("ScopeButton", null, 3.9f, HudY - 0.9f);
		guns.bulletShots = Text ("BulletCount", null, 3.9f, HudY + 2.3f).gameObject;
		guns.scope = Sprite ("Scope", null, 0, HudY, 0.5f);
		guns.scope.SetActive (false);
		guns.zoomLever = Button ("ZoomLever", guns.scope, 4.3f, 0, -0.5f);
		ScopeZoomHandler zoom = guns.scope.AddComponent<ScopeZoomHandler> ();
		zoom.Lever = guns.zoomLever.transform;
		zoom.HudCamera = hudCamera.GetComponent<Camera> ();
		zoom.scopeCam = guns.crossHairCamera;
		zoom.gManager = guns;
		zoom.leverMaxY = 1;

		GameObject stick = Button ("FPSJoyStick", null, -2.2f, HudY - 2.6f);
		JoyStick joyStick = stick.AddComponent<JoyStick> ();
		joyStick.cameraObject = hudCamera;
		joyStick.radius = 1;
		fps.joyStickObject = stick;

		// One target of the first level's set stands straight ahead of the start place.
		TargetManager targets = Make ("TargetManager", train, -65, 100.5f).AddComponent<TargetManager> ();
		fps.targetManager = targets;
		targets.targets = new GameObject[4];
		for (int i = 0; i < 4; i++)
			targets.targets [i] = TargetPrefab ("Target" + i, i == 3);
		targets.targetShotEffect = Engine.Prefab (Make ("ShotEffect"));
		GameObject score = Engine.Prefab (Text ("ScoreText").gameObject);
		score.AddComponent<TextAnimation> ();
		targets.scoreText = score;
		targets.targetHitText = Text ("TargetHitText", null, -3.9f, HudY + 2.3f).gameObject;
		targets.targetShot2dText = Sprite ("TargetShot2dText", null, 0, HudY + 1.6f);
		targets.targetShot2dText.SetActive (false);

		GameObject objectives = Make ("TargetObjectives", null, 0.2f, HudY - 2.9f);
		objectives.AddComponent<TargetObjectives> ();
		int[] counts = { 3, 4, 5, 2, 4, 5, 5, 6, 8, 6 };
		for (int level = 1; level <= counts.Length; level++) {
			GameObject set = Make ("ObjectiveLevel" + level, objectives);
			for (int i = 0; i < counts [level - 1]; i++)
				Sprite ("ObjectiveLevel" + level + "Icon" + i, set, 0.4f * i);
			set.SetActive (false);
		}
	}

	/// <summary>An enemy troop beside the line, built as the chase's enemies: Enemy > TroopCollider (EnemyTroop) > Head.</summary>
	static void EnemyTroop (string name, GameObject set, float x, float z) {
		Enemy enemy = EnemyOnPath (name, set, ChasePath ("Path" + name, null, z, z + 10, x), x, z, 1);
		GameObject body = Make ("TroopCollider", enemy.gameObject, 0, 1.5f);
		body.tag = "EnemyTroop";
		Box (body, 2, 4, 1);
		Make ("Head", body, 0, 1.5f);
	}

	static Way_Points Follower (string name, GameObject train, float z, Transform[] nodes) {
		Way_Points follower = Make (name, train, 0, 0, z).AddComponent<Way_Points> ();
		follower.nodes = nodes;
		return follower;
	}

	static void Gun (string name, GameObject parent, bool scoped, GameObject cartridge) {
		GameObject g = Make (name, parent);
		Gun gun = g.AddComponent<Gun> ();
		gun.power = 1000;
		gun.isScoped = scoped;
		gun.scopePower = scoped ? 10 : 0;
		gun.aClip = Clip (name + "Shot");
		Make (name + "Model", g);
		gun.muzzlePosition = Make (name + "Muzzle", g, 0, 0.1f, 1).transform;
		gun.cartridgePosition = Make (name + "CartridgePosition", g, 0.1f, 0, 0.3f);
		gun.catridge = cartridge;
		AddClip (g, "GunAnimation", 0.5f, 0.1f, "shoot");
		g.animation.wrapMode = WrapMode.Loop;
	}

	/// <summary>A target: the script at the root, a board tagged "Target" with the collider and mesh, the bullseye at its centre.</summary>
	static GameObject TargetPrefab (string name, bool rings) {
		GameObject root = Engine.Prefab (Make (name));
		Target target = root.AddComponent<Target> ();
		target.haveMutipleTarget = rings;
		target.hitMesh = new Mesh { name = name + "Hit" };
		GameObject board = Make (name + "Board", root, 0, 3, 0);
		board.tag = "Target";
		Box (board, 30, 30, 1);
		board.AddComponent<MeshFilter> ().mesh = new Mesh { name = name };
		Make (name + "BullsEye", board);
		return root;
	}
}
