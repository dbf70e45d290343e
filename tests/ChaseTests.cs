/*
 * Runs Level_1 through the driver at chosen levels and checks the chase from the intro's objective
 * screen to its three endings, LevelComplete, Crash and TimeUp, each read from the GameOver
 * preference once the Game Over scene is logged. Most tests start with Begin; the rest load the
 * scene and call HUDCamera methods by name, and Engine.Step is used where a test must look at
 * single frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4 to 9: the objective screen, the chase, its shooting, enemies, set shifters and the HUD of "Level_1".</summary>
public class ChaseTests {
	/// <summary>
	/// Looked up again on each use, so after a later Load it finds the HUDCamera of the newly
	/// loaded scene.
	/// </summary>
	static HudCameraScript Hud { get { return Host.Get<HudCameraScript> ("HUDCamera"); } }

	/// <summary>
	/// The four seconds wait out the intro until the objective screen is up, which the intro test
	/// shows happens between two and four seconds in; only then is there a beginButton to click.
	/// </summary>
	static void Begin (int level) {
		Host.Load ("Level_1", level);
		Host.Do ("wait 4", "click beginButton");
	}

	static float Z (string name) {
		return Host.Get (name).transform.position.z;
	}

	static void AssertGameOver (string result) {
		Assert.True (Host.Logged ("scene: Game Over"));
		Assert.Equal (result, PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void IntroShowsTheObjectiveScreenAndBeginTurnsTheChaseOn () {
		// Level 3 lets the last checks tell EnemyGroup3, which is switched on, from EnemyGroup1,
		// which stays off.
		Host.Load ("Level_1", 3);
		Assert.Equal (0.25f, Time.timeScale);
		Host.Do ("wait 2");
		Assert.True (Host.Logged ("play one shot horn on SoundManager"));
		Assert.False (Host.Get ("ObjectiveScreen").activeSelf);
		Host.Do ("wait 2");
		Assert.True (Host.Get ("ObjectiveScreen").activeInHierarchy);
		Assert.Equal ("Destroy All Chasing Enemy Cars", Host.Get<TextMesh> ("objectiveScreenText").text);
		Assert.Equal (1f, Time.timeScale);
		Host.Do ("click objectiveBackButton");
		Assert.True (Host.Logged ("Level 'GunSelection'"));
		Assert.False (Host.Get ("PlayerCar").activeInHierarchy);
		Host.Do ("click beginButton", "wait 0.1");
		Assert.False (Host.Get ("ObjectiveIntro").activeSelf);
		foreach (string part in new[] { "Player", "EnemyManager", "Environment2D", "SetShifters", "EnemyGroup3" })
			Assert.True (Host.Get (part).activeSelf, part);
		Assert.False (Host.Get ("EnemyGroup1").activeSelf);
	}

	[Fact]
	public void PlayerCarFollowsItsLevelsPathToLevelComplete () {
		Begin (3);
		Host.Do ("wait 1");
		Assert.True (Host.Get ("PlayerPath3").activeSelf);
		Assert.False (Host.Get ("PlayerPath1").activeSelf);
		Assert.InRange (Z ("PlayerCar"), 14, 16);
		Assert.Equal (0, Host.Get ("PlayerCar").transform.position.x, 3);
		// The two waits bracket the arrival: no Game Over after 88 more seconds, then one within
		// the next 3.
		Host.Do ("wait 88");
		Assert.False (Host.Logged ("scene: Game Over"));
		Host.Do ("wait 3");
		AssertGameOver ("LevelComplete");
	}

	[Fact]
	public void InOutButtonGatesFiringAndHitsKillEnemiesUpToTheLevelsCount () {
		Begin (1);
		Host.Do ("wait 1", "tap raceButton");
		// Firing is gated: before the shooter is out, a tap on raceButton hits nothing.
		Assert.False (Host.Logged ("Enemy Car hit"));
		Host.Do ("tap breakButton", "tap breakButton");
		Assert.True (Host.Get ("crossHairCam").activeSelf);
		Assert.True (Host.Get<Animation> ("Shooter").IsPlaying ("GetOut"));
		Assert.Equal ("2D/gameplay/gameplay_image/gameplay_image_in_1h", Host.Get<SpriteRenderer> ("breakButton").sprite.name);
		Enemy first = Host.Get<Enemy> ("Enemy1_1_1");
		Host.Do ("tap raceButton");
		Assert.True (Host.Logged ("Enemy Car hit"));
		Assert.Equal (50, first.life);

		// Placing the crosshair 4 units further along z than the tyre makes the next shot strike
		// the tyre, which the log confirms; that hit takes the life from 50 to -450, 500 in one
		// go.
		Host.Get ("crossHair").transform.position = first.transform.Find ("Body/CarCollider/Tyre").position + new Vector3 (0, 0, 4);
		Host.Do ("tap raceButton");
		Assert.True (Host.Logged ("Enemy Tire hit"));
		Assert.Equal (-450, first.life);
		Assert.Equal (0.2f, Time.timeScale);
		Assert.NotNull (Host.Get ("Explosion(Clone)"));
		Host.Do ("wait 3");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (first == null);

		// Enemy1_1_2 takes two killing hits and Enemy1_1_3 one, yet no Game Over follows; only
		// Enemy1_1_4 completes the level, so counting the repeated hit would have ended it one
		// call early.
		Host.Do ("call Enemy1_1_2 UpdateLife 500", "call Enemy1_1_2 UpdateLife 500", "call Enemy1_1_3 UpdateLife 500");
		Assert.False (Host.Logged ("scene: Game Over"));
		Host.Do ("call Enemy1_1_4 UpdateLife 500");
		AssertGameOver ("LevelComplete");
	}

	[Fact]
	public void EnemiesSlowWhenBlockedKeepPaceNearThePlayerAndShootItDown () {
		Begin (1);
		// The set stands apart from its enemies, so their local places are not their places in the world.
		Transform set = Host.Get ("Set1_1").transform;
		set.position = new Vector3 (30, 0, 0);
		for (int i = 0; i < set.childCount; i++)
			set.GetChild (i).position -= new Vector3 (30, 0, 0);
		// The set keeps each distinct speed over 45 frames, so the test sees both the slowed
		// speed, 4 or 5, and the full 30, whatever order they come in.
		HashSet<float> second = new HashSet<float> ();
		for (int i = 0; i < 45; i++) {
			Engine.Step ();
			second.Add (Host.Get<hoMove> ("Enemy1_1_2").speed);
		}
		Assert.Contains (second, s => s == 4 || s == 5);
		Assert.Contains (30f, second);
		Enemy first = Host.Get<Enemy> ("Enemy1_1_1");
		Assert.Equal (15f, Host.Get<hoMove> ("Enemy1_1_1").speed);
		Assert.InRange (Z ("PlayerCar") - Z ("Enemy1_1_1"), 18, 20);
		Assert.True (first.isShootingActive);
		Assert.True (Host.Logged ("play one shot enemyShoot"));
		Assert.NotNull (first.transform.Find ("Bullet(Clone)"));
		// One enemy bullet costs 5 of 300 health, leaving a bar of 295/300, about 0.983, checked
		// to three decimals.
		Assert.Equal (295f / 300, Host.Get ("healthBar").transform.localScale.x, 3);

		// Begin reloads the scene from a clean engine, so level 5 starts fresh; left alone for 45
		// seconds it ends in a Crash.
		Begin (5);
		Host.Do ("wait 45");
		AssertGameOver ("Crash");
	}

	[Fact]
	public void SetShiftersBringTheNextSetAndPastTheLastCompleteTheLevel () {
		Begin (6);
		Host.Do ("wait 0.5");
		Assert.True (Host.Get ("SetShifter1").activeSelf);
		Assert.False (Host.Get ("SetShifter2").activeSelf);
		Assert.True (Host.Get ("Set6_1").activeSelf);
		Assert.False (Host.Get ("Set6_2").activeSelf);
		// Raising the car's speed to 100 brings it to the set shifter within 2.5 seconds, where
		// Set6_1 is switched off and Set6_2 on.
		Host.Do ("call PlayerCar ChangeSpeed 100", "wait 2.5");
		Assert.False (Host.Get ("Set6_1").activeSelf);
		Assert.True (Host.Get ("Set6_2").activeSelf);
		Assert.False (Host.Logged ("scene: Game Over"));
		Host.Do ("wait 2");
		AssertGameOver ("LevelComplete");
	}

	[Fact]
	public void TimeBarGivesTheEarningBandsAndRunningOutIsTimeUp () {
		Host.Load ("Level_1", 1);
		HudCameraScript hud = Hud;
		Assert.Equal (100, hud.totalTime);
		// Each pair is the share of time left and the earning it gives: 90 of 100 gives 200, 60
		// gives 150, 40 gives 120 and 20 gives 90; one step lets the HUD recompute both.
		foreach (float[] band in new[] { new[] { 0.9f, 200 }, new[] { 0.6f, 150 }, new[] { 0.4f, 120 }, new[] { 0.2f, 90 } }) {
			hud.mytime = hud.totalTime * band [0];
			Engine.Step ();
			Assert.Equal ((int)band [1], hud.earning);
			Assert.Equal (hud.timeBarValue, Host.Get ("timeBar").transform.localScale.x);
		}
		hud.mytime = 0.01f;
		Engine.Step (2);
		AssertGameOver ("TimeUp");
	}

	[Fact]
	public void PauseHoldsTheGameAndThePauseMenuResumesRestartsOrLeaves () {
		Begin (1);
		Host.Do ("click pauseButton");
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Host.Get<AudioSource> ("HUDCamera").mute);
		Assert.False (Host.Get ("hudObj").activeSelf);
		float z = Z ("PlayerCar");
		// While paused, a second of waiting leaves the car where it was; after resuming, half a
		// second moves it on.
		Host.Do ("wait 1");
		Assert.Equal (z, Z ("PlayerCar"));
		Host.Do ("click pauseResumeButton");
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Hud.isPause);
		Assert.False (Host.Get ("pauseMenu").activeSelf);
		Host.Do ("wait 0.5");
		Assert.True (Z ("PlayerCar") > z);

		Host.Do ("click pauseButton", "click pauseRestartButton");
		Assert.Equal (2, Engine.Log.Count (l => l == "scene: Level_1"));
		Host.Do ("click pauseButton", "click pauseMainMenuButton");
		Assert.True (Host.Logged ("scene: Main Menu"));
	}

	[Fact]
	public void CrashesCostOneLifePerPulseAndHudSoundsAndTimersRun () {
		Host.Load ("Level_1", 1);
		HudCameraScript hud = Hud;
		// The two back-to-back calls cost only one life, leaving 4, and a third 1.3 seconds later
		// takes the next, leaving 3.
		Host.Do ("wait 4", "call HUDCamera consumeLife", "call HUDCamera consumeLife");
		Assert.Equal (4, hud.lifes);
		Host.Do ("wait 1.3", "call HUDCamera consumeLife");
		Assert.Equal (3, hud.lifes);
		Host.Do ("call HUDCamera playBreakSound", "call HUDCamera playBreakSound", "call HUDCamera playHorn", "call HUDCamera playLightSound", "call HUDCamera playRingCollectionSound");
		// Two calls of playBreakSound give a single brake line in the log.
		Assert.Equal (1, Engine.Log.Count (l => l.Contains ("play one shot brake on HUDCamera")));
		foreach (string clip in new[] { "crash", "horn", "light", "ring" })
			Assert.True (Host.Logged ("play one shot " + clip + " on HUDCamera"), clip);
		Assert.True (hud.hornTimer.isStarted);
		Host.Do ("call HUDCamera truckStartAnimation");
		Assert.True (hud.startTimer.isStarted);
		Assert.False (Host.Get ("hudObj").activeSelf);
		Host.Do ("call HUDCamera animateTruck");
		Assert.True (hud.endTimer.isStarted);
		Assert.False (hud.HudCamera.enabled);
		Assert.Equal ("LevelComplete", PlayerPrefs.GetString ("GameOver"));
	}

	[Fact]
	public void ACheckpointRunsTheProgressBarThenTheObjectiveDialogsRoundTrip () {
		Host.Load ("Level_1", 3);
		Host.Do ("wait 4");
		GameObject checkpoint = Host.Get ("Level3Waypoint1");
		Transform dialog = Host.Get ("objectiveDialog").transform;
		float rest = dialog.position.y;
		// A second call naming healthBar follows at once; afterwards it is the checkpoint that is
		// switched off, and healthBar stays on.
		Host.Do ("call HUDCamera showProgressBar Level3Waypoint1", "call HUDCamera showProgressBar healthBar");
		Assert.True (Host.Get ("progressBar").activeSelf);
		Host.Do ("wait 2.1");
		Assert.True (Hud.gasStation);
		Assert.False (checkpoint.activeSelf);
		Assert.True (Host.Get ("healthBar").activeSelf);
		Assert.False (Host.Get ("progressBar").activeSelf);
		Assert.True (Host.Get ("objectiveCheck").activeSelf);
		Host.Do ("wait 1.1");
		Assert.Equal (rest + 5, dialog.position.y, 2);
		Host.Do ("wait 5");
		Assert.False (Host.Get ("objectiveCheck").activeSelf);
		Assert.Equal (rest, dialog.position.y, 2);
		Assert.Equal ("Current Objective Achieved", Host.Get<TextMesh> ("objectiveText").text);
	}

	[Fact]
	public void TheTruckLevelsStartPositionsCheckInAndStartTheTruck () {
		Host.Load ("Level_1", 1);
		// Checking in at the truck's StartPosition sets startPosition and hides that
		// StartPosition; the waypoint check-in after it starts the truck's animation.
		Host.Do ("wait 4", "call HUDCamera showProgressBar StartPosition", "wait 2.2");
		Assert.True (Hud.startPosition && Host.Get ("objectiveCheck").activeSelf);
		Assert.False (Host.Get ("TruckLevel1").transform.Find ("StartPosition").gameObject.activeSelf);
		Host.Do ("call HUDCamera showProgressBar Level1Waypoint1", "wait 2.2");
		Assert.True (Host.Logged ("Start Animation of Truck") && Hud.startTimer.isStarted);
		Assert.False (Host.Get ("Level1Waypoint1").activeSelf);
	}

	[Fact]
	public void TheChecklistSlidesUpOnTheHudAndBackBelowIt () {
		Host.Load ("Level_1", 1);
		Transform checklist = Host.Get ("checkListDialog").transform;
		float rest = checklist.position.y;
		Host.Do ("wait 4", "call HUDCamera showGasStationDialog", "wait 4.6");
		Assert.Equal (rest + 5, checklist.position.y, 2);
		Host.Do ("wait 2.5");
		Assert.Equal (rest - 5, checklist.position.y, 2);
	}
}
