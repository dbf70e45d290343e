/*
 * Plays the train shooter levels in the Level_1 scene. The tests move the train, aim the FPSRig
 * and fire, then check positions, HUD texts, scores and the Game Over status written to
 * PlayerPrefs. The level number passed to Host.Load decides the start node, the player's seat, the
 * objective and the targets. Aim turns the rig at a target's first child, optionally shifted
 * right, which is how the ring test picks an off-centre hit. Scene methods are reached through
 * Host.Do call commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The train shooter of "Level_1": train, FPS rig and guns, scope, targets and target objectives.</summary>
public class TrainTests {
	static Transform Rig { get { return Host.Get ("FPSRig").transform; } }

	/// <summary>Loads the level and runs past the objective screen's intro, which slows time to a quarter.</summary>
	static void Load (int level) {
		Host.Load ("Level_1", level);
		Host.Do ("wait 4");
	}

	/// <summary>
	/// Each child of TargetManager is one target of the loaded level.
	/// </summary>
	static GameObject[] Targets () {
		Transform manager = Host.Get ("TargetManager").transform;
		return Enumerable.Range (0, manager.childCount).Select (i => manager.GetChild (i).gameObject).ToArray ();
	}

	static void Aim (GameObject target, float right = 0) {
		// The aim point is the first child's position, moved along world x by right.
		Rig.LookAt (target.transform.GetChild (0).position + Vector3.right * right);
	}

	[Fact]
	public void TrainStartsAtItsLevelNodeTogglesAndTimesUpAtItsStopNode () {
		// Level 3 starts the engine at z 410 with Bogie2 at node 41. The train holds still through
		// the intro until toggleTrainStart, moves about 5 in one second, and stops at the next
		// toggle.
		Host.Load ("Level_1", 3);
		Transform engine = Host.Get ("TrainEngine").transform;
		Assert.Equal (410f, engine.position.z, 2);
		Assert.Equal (41, Host.Get<Way_Points> ("Bogie2").currentNodeIndex);
		Host.Do ("wait 4");
		Assert.Equal (410f, engine.position.z, 2);
		Host.Do ("call FPSRig toggleTrainStart", "wait 1");
		Assert.Equal (415f, engine.position.z, 0);
		Host.Do ("call FPSRig toggleTrainStart", "wait 1");
		float stopped = engine.position.z;
		Host.Do ("wait 1");
		Assert.Equal (stopped, engine.position.z);
		Host.Do ("call FPSRig toggleTrainStart");
		// With the engine placed at node 80 and its index set to 81, the time-up comes after more
		// than one second, not at once.
		engine.position = Host.Get ("TrainNode80").transform.position;
		engine.GetComponent<Way_Points> ().currentNodeIndex = 81;
		Host.Do ("wait 1");
		Assert.Equal ("Level_1", Application.loadedLevelName);
		Host.Do ("wait 1.5");
		Assert.Equal ("Game Over", Application.loadedLevelName);
		Assert.Equal ("TimeUp", PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void LevelFourRidesTheLastBogieFacingBack () {
		// With 5 the player rides Bogie2 at height 3.8 turned 180°. With 1 the player rides the
		// engine.
		Host.Load ("Level_1", 5);
		Transform player = Host.Get ("PlayerPosition").transform;
		Assert.Equal ("Bogie2", player.parent.name);
		Assert.Equal (new Vector3 (0, 3.8f, 0), player.localPosition);
		Assert.Equal (180f, player.eulerAngles.y, 1);
		Host.Load ("Level_1", 1);
		Assert.Equal ("TrainEngine", Host.Get ("PlayerPosition").transform.parent.name);
	}

	[Fact]
	public void JoystickAimsFirePlaysTheGunClipAndShootCountsBullets () {
		Load (1);
		// Half a second of fire plays the rifle clip, ejects a cartridge and reads 1/3 hits, yet
		// leaves the bullet count at 0/20. A direct shoot call adds one bullet.
		Host.Do ("call FPSRig startFire", "wait 0.5", "call FPSRig stopFire");
		Assert.True (Host.Logged ("Shoot Called") && Host.Logged ("Audio: play SniperRifleShot"));
		Assert.NotNull (Host.Get ("Cartridge(Clone)"));
		Assert.Equal ("1/3", Host.Get<TextMesh> ("TargetHitText").text);
		Assert.Equal ("0/20", Host.Get<TextMesh> ("BulletCount").text);
		// A drag right turns yaw to between 1° and 30°. A drag up pitches the view up, so x wraps
		// to between 330° and 359°.
		Host.Do ("drag FPSJoyStick 100 0");
		Assert.InRange (Rig.eulerAngles.y, 1f, 30f);
		Host.Do ("drag FPSJoyStick 0 50");
		Assert.InRange (Rig.eulerAngles.x, 330f, 359f);
		Host.Do ("call FPSRig shoot");
		Assert.Equal ("1/20", Host.Get<TextMesh> ("BulletCount").text);
	}

	[Fact]
	public void OutOfBulletsCrashesOnlyBeforeTheObjective () {
		Load (1);
		// The twentieth shot uses the last bullet and sends Crash to Game Over. With the objective
		// already complete and the rig aimed away at 60°, firing all 20 keeps the level running.
		for (int i = 0; i < 19; i++)
			Host.Do ("call FPSRig shoot");
		Assert.Equal ("Level_1", Application.loadedLevelName);
		Host.Do ("call FPSRig shoot", "wait 0.1");
		Assert.Equal ("Game Over", Application.loadedLevelName);
		Assert.Equal ("Crash", PlayerPrefs.GetString ("GameOver"));
		Load (1);
		TargetManager.isObjectiveCompleted = true;
		Rig.rotation = Quaternion.Euler (0, 60, 0);
		for (int i = 0; i < 20; i++)
			Host.Do ("call FPSRig shoot");
		Assert.Equal ("Level_1", Application.loadedLevelName);
	}

	[Fact]
	public void AimSpeedFollowsFieldOfViewAndTheViewIsClamped () {
		Load (1);
		// The same drag at field of view 25 turns half as far as at the default. A view of (30,
		// 100, 1) is clamped within a frame to (15.9, 89.9, 0).
		Host.Do ("drag FPSJoyStick 100 0");
		float wide = Rig.eulerAngles.y;
		Rig.rotation = Quaternion.identity;
		Host.Get<Camera> ("FPSCamera").fieldOfView = 25;
		Host.Do ("drag FPSJoyStick 100 0");
		Assert.Equal (wide / 2, Rig.eulerAngles.y, 2);
		Rig.localEulerAngles = new Vector3 (30, 100, 1);
		Host.Do ("wait 0.1");
		Assert.Equal (new Vector3 (15.9f, 89.9f, 0), Rig.localEulerAngles);
	}

	[Fact]
	public void TheLevelsTroopInRangeLosesHitPowerAndItsDeathCountsAKill () {
		Load (1);
		Host.Do ("click beginButton");
		Enemy troop = Host.Get<Enemy> ("EnemyTroop1");
		Transform body = troop.transform.GetChild (0);
		Rig.LookAt (body.position);
		Vector3 place = troop.transform.position;
		// Moved 2010 ahead along the aim line, the troop is hit but keeps life 100. Back at its
		// place, one shot logs the distance and takes it to 0 or destroys it, with a blast and an
		// explosion.
		troop.transform.position = Rig.position + Rig.forward * 2010 - body.localPosition;
		Host.Do ("call FPSRig shoot");
		Assert.Equal (100, troop.life);
		troop.transform.position = place;
		Host.Do ("call FPSRig shoot");
		Assert.True (Host.Logged ("TroopCollider    Distance :"));
		Assert.True (troop == null || troop.life == 0);
		Assert.True (Host.Logged ("play one shot blast") && Host.Get ("Explosion(Clone)") != null);
		// Giving the three Enemy1_1 objects 500 each through UpdateLife completes the level.
		Host.Do ("call Enemy1_1_1 UpdateLife 500", "call Enemy1_1_2 UpdateLife 500", "call Enemy1_1_3 UpdateLife 500", "wait 0.1");
		Assert.Equal ("LevelComplete", PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void ScopeSwapsCrosshairLeverZoomsAndOffResets () {
		Load (1);
		Camera camera = Host.Get<Camera> ("FPSCamera");
		Transform lever = Host.Get ("ZoomLever").transform;
		// The scope hides the crosshair and the rifle model. The lever dragged up stops at 1, with
		// field of view 10. A second enableScope turns the scope off and restores 60 and lever 0.
		Host.Do ("call FPSRig enableScope");
		Assert.True (Host.Get ("Scope").activeSelf);
		Assert.False (Host.Get ("CrossHair").activeSelf || Host.Get ("SniperRifleModel").activeSelf);
		Host.Do ("drag ZoomLever 0 100");
		Assert.Equal (1f, lever.localPosition.y, 3);
		Assert.Equal (10f, camera.fieldOfView, 3);
		Host.Do ("call FPSRig enableScope");
		Assert.Equal (60f, camera.fieldOfView);
		Assert.Equal (0f, lever.localPosition.y);
		Assert.True (Host.Get ("CrossHair").activeSelf && Host.Get ("SniperRifleModel").activeSelf);
		Assert.False (Host.Get ("Scope").activeSelf);
	}

	[Fact]
	public void AnUnscopedGunHidesTheScopeButtonAndIgnoresScope () {
		Host.Load ("Level_1", 1);
		// gunIndex is set after the first load, and Engine.Load restarts the scene so it starts
		// with gun 1.
		GameConstants.gunIndex = 1;
		Engine.Load ("Level_1");
		Host.Do ("call FPSRig enableScope");
		Assert.False (Host.Get ("ScopeButton").activeSelf || Host.Get ("Scope").activeSelf);
		Assert.True (Host.Get ("AssaultRifle").activeSelf && Host.Get ("CrossHair").activeSelf);
	}

	[Fact]
	public void LevelTargetsSpawnMoveScoreOnceAndCompleteTheObjective () {
		// Level 2 has four targets, and the fourth moves sideways about 20 in one second.
		Load (2);
		GameObject[] targets = Targets ();
		Assert.Equal (4, targets.Length);
		Assert.Equal (Target.MovementType.SideWays, targets [3].GetComponent<Target> ().movementType);
		float x = targets [3].transform.position.x;
		Host.Do ("wait 1");
		Assert.Equal (x + 20, targets [3].transform.position.x, 0);
		Assert.Equal ("0/4", Host.Get<TextMesh> ("TargetHitText").text);
		Aim (targets [0]);
		// Two shots on the first target score 150 but count it once, 1/4. Its +150 text rises and
		// is gone within 3 s.
		Host.Do ("call FPSRig shoot", "call FPSRig shoot");
		Assert.Equal (150, targets [0].GetComponent<Target> ().getScore ());
		Assert.Equal ("1/4", Host.Get<TextMesh> ("TargetHitText").text);
		TextMesh score = Host.Get<TextMesh> ("ScoreText(Clone)");
		float y = score.transform.position.y;
		Host.Do ("wait 1");
		Assert.Equal ("+150", score.text);
		Assert.True (score.transform.position.y > y);
		Host.Do ("wait 2");
		Assert.True (score == null);
		// Hitting the other three completes the objective and loads Game Over with LevelComplete.
		foreach (GameObject target in targets.Skip (1)) {
			Aim (target);
			Host.Do ("call FPSRig shoot");
		}
		Assert.True (Host.Logged ("Level Completed") && Host.Logged ("scene: Game Over"));
		Assert.Equal ("LevelComplete", PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void ARestartAfterACompletedObjectiveStartsItOpen () {
		Load (1);
		foreach (GameObject target in Targets ()) {
			Aim (target);
			Host.Do ("call FPSRig shoot");
		}
		// After the restart the objective is open again. So 20 shots aimed away at 60° reach 20/20
		// and crash, as before an objective is met.
		Host.Do ("click restartButton", "wait 4");
		TextMesh count = Host.Get<TextMesh> ("BulletCount");
		Rig.rotation = Quaternion.Euler (0, 60, 0);
		for (int i = 0; i < 20; i++)
			Host.Do ("call FPSRig shoot");
		Assert.Equal ("20/20", count.text);
		Assert.Equal ("Crash", PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void RingsScoreByDistanceAndOnlyTheBullseyeCounts () {
		Load (4);
		GameObject target = Targets () [0];
		Target script = target.GetComponent<Target> ();
		// Three off-centre shots, at 3, 3 and 4.5, total 10 without counting a hit. A centre shot
		// brings the score to 110, counts 1/2, untags the centre and tips the target to 270° on x.
		foreach (float right in new[] { 3f, 3f, 4.5f }) {
			Aim (target, right);
			Host.Do ("call FPSRig shoot");
		}
		Assert.Equal (5 + 1 + 4, script.getScore ());
		Assert.Equal ("0/2", Host.Get<TextMesh> ("TargetHitText").text);
		Aim (target);
		Host.Do ("call FPSRig shoot", "wait 1");
		Assert.Equal (110, script.getScore ());
		Assert.Equal ("1/2", Host.Get<TextMesh> ("TargetHitText").text);
		Assert.Equal ("Untagged", target.transform.GetChild (0).tag);
		Assert.Equal (270f, target.transform.eulerAngles.x, 1);
	}

	[Fact]
	public void TargetObjectivesShowTheLevelSetCountToItAndGiveTheFirstActive () {
		// Level 3 shows only ObjectiveLevel3, and the third updateCount achieves it.
		// getNextObjective returns the first icon still active, so hiding Icon0 moves it on to
		// Icon1.
		Host.Load ("Level_1", 3);
		Assert.True (Host.Get ("ObjectiveLevel3").activeSelf);
		Assert.False (Host.Get ("ObjectiveLevel2").activeSelf);
		TargetObjectives objectives = Host.Get<TargetObjectives> ("TargetObjectives");
		Host.Do ("call TargetObjectives updateCount", "call TargetObjectives updateCount");
		Assert.False (objectives.isTargetAchieved);
		Host.Do ("call TargetObjectives updateCount");
		Assert.True (objectives.isTargetAchieved && Host.Logged ("Target Achieved"));
		Assert.Equal ("ObjectiveLevel3Icon0", objectives.getNextObjective ().name);
		Host.Get ("ObjectiveLevel3Icon0").SetActive (false);
		Assert.Equal ("ObjectiveLevel3Icon1", objectives.getNextObjective ().name);
	}
}
