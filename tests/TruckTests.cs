/*
 * Plays the garbage truck levels in the Level_1 scene. It covers the level layouts and waypoint
 * route held by LevelController, the truck parts turning in turn, the character joystick, camera
 * swipes, the light and star effects, and sounds. Active, Model and Running read the state the
 * checks need. Load passes the slowed intro before any input is given.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TruckTests {
	static bool Active (string name) {
		return Host.Get (name).activeInHierarchy;
	}

	static Animation Model () {
		return Host.Get<Animation> ("CharacterModel");
	}

	static bool Running () {
		return Host.Get<AudioSource> ("RunningSound").isPlaying;
	}

	/// <summary>Loads the level and runs past the objective screen's intro, which slows time to a quarter.</summary>
	static void Load (int level = 1) {
		Host.Load ("Level_1", level);
		Host.Do ("wait 4");
	}

	[Fact]
	public void TruckLevelShowsItsLayoutItsWaypointsOneAtATimeAndItsTexts () {
		// Level 3 activates only TruckLevel3 and shows the first of its three waypoints. Each
		// enableNextObjective shows one more. After three calls the index is 2, the last, and the
		// level is still not complete.
		Host.Load ("Level_1", 3);
		LevelController levels = Host.Get<LevelController> ("LevelController");
		Assert.Equal (new[] { 3 }, Enumerable.Range (1, 10).Where (n => Active ("TruckLevel" + n)));
		Assert.True (Host.Logged ("Way Point Length = 3"));
		Assert.True (Active ("Level3Waypoint1") && !Active ("Level3Waypoint2") && !Active ("Level3Waypoint3"));
		Host.Do ("call LevelController enableNextObjective");
		Assert.True (Active ("Level3Waypoint1") && Active ("Level3Waypoint2") && !Active ("Level3Waypoint3"));
		Host.Do ("call LevelController enableNextObjective", "call LevelController enableNextObjective");
		Assert.Equal (2, levels.waypointIndex);
		Assert.Same (Host.Get ("Level3Waypoint3"), levels.getCurrentWaypoint ());
		Assert.False (levels.isComplete);
		// getNextText gives the two texts and then an empty string, while getCurrentText stays on
		// the last real one.
		Host.Do ("call LevelController initTexts");
		Assert.Equal ("Drive to Fuel Depot to Get Fuel", levels.getNextText ());
		Assert.Equal ("Get Some Sleep", levels.getNextText ());
		Assert.Equal ("", levels.getNextText ());
		Assert.Equal ("Get Some Sleep", levels.getCurrentText ());
	}

	[Fact]
	public void SwitchedOffWaypointIsLeftOutOfTheRoute () {
		// Level 10's closed waypoint is inactive and left out, so the route length is 2.
		Host.Load ("Level_1", 10);
		Assert.True (Host.Logged ("Way Point Length = 2"));
		Host.Do ("call LevelController enableNextObjective", "call LevelController enableNextObjective");
		Assert.True (Active ("Level10Waypoint2"));
		Assert.False (Host.Get ("Level10ClosedWaypoint").activeSelf);
	}

	[Fact]
	public void GarbageTruckTurnsLifterThenShutterThenBody () {
		Host.Load ("Level_1");
		string[] parts = { "Lifter", "Shutter", "TruckBody" };
		int[] first = new int[3], last = new int[3];
		float[] degreesASecond = { 90, 120, 60 };
		Quaternion[] before = parts.Select (p => Host.Get (p).transform.rotation).ToArray ();
		// In each frame a part that turned must match its speed times deltaTime, within 0.1°:
		// 90°/s for the lifter, 120 for the shutter and 60 for the body. first and last record the
		// frames in which each part turned.
		for (int frame = 1; frame <= 300; frame++) {
			Engine.Step ();
			for (int i = 0; i < 3; i++) {
				Quaternion now = Host.Get (parts [i]).transform.rotation;
				if (Quaternion.Angle (now, before [i]) > 1e-3f) {
					Assert.Equal (degreesASecond [i] * Time.deltaTime, Quaternion.Angle (now, before [i]), 0.1f);
					first [i] = first [i] == 0 ? frame : first [i];
					last [i] = frame;
				}
				before [i] = now;
			}
		}
		// The three must turn one after another, each finishing before the next starts, and all
		// before frame 240.
		Assert.True (first [0] > 0 && last [0] < first [1] && last [1] < first [2] && last [2] < 240);
		Assert.InRange (Host.Get ("Lifter").transform.eulerAngles.x, 0, 90);
		Assert.InRange (Host.Get ("Shutter").transform.eulerAngles.x, 100, 331);
		Assert.InRange (Host.Get ("TruckBody").transform.eulerAngles.x, 295, 300);
	}

	[Fact]
	public void JoystickWalksRunsBacksAndJumpsTheCharacterWithTheRunningSound () {
		Load ();
		Transform character = Host.Get ("Character").transform;
		// A small drag walks with the running sound. After 0.1 s with no drag the character is
		// back to Standby and silent. A full drag runs, and a drag down runs back. A jump rises
		// above 0.5 and lands at 0.
		Host.Do ("drag CharacterJoystick 0 20");
		Assert.True (Model ().IsPlaying ("Walk") && Running ());
		Assert.InRange (character.position.z, 0.1f, 0.5f);
		Host.Do ("wait 0.1");
		Assert.True (Model ().IsPlaying ("Standby") && !Running ());
		Host.Do ("drag CharacterJoystick 0 100");
		Assert.True (Model ().IsPlaying ("Run") && Running ());
		Assert.InRange (character.position.z, 1.2f, 2f);
		Host.Do ("drag CharacterJoystick 0 -100");
		Assert.True (Model ().IsPlaying ("Run"));
		Assert.InRange (character.position.z, -0.5f, 0.5f);
		Host.Do ("call Character JumbButton_OnClick Character", "wait 0.2");
		Assert.True (character.position.y > 0.5f);
		Host.Do ("wait 1");
		Assert.Equal (0, character.position.y);
	}

	[Fact]
	public void HurdleAheadStopsTheRun () {
		Load ();
		// One full drag does not reach the hurdle, but two more do. After the hit the character is
		// back to Walk with the sound playing.
		Host.Do ("drag CharacterJoystick 0 100");
		Assert.False (Host.Logged ("Character hit object:Hurdle"));
		Host.Do ("drag CharacterJoystick 0 100", "drag CharacterJoystick 0 100");
		Assert.True (Host.Logged ("Character hit object:Hurdle"));
		Assert.True (Model ().IsPlaying ("Walk") && Running ());
	}

	[Fact]
	public void SwipesTurnTheTouchCamerasWithinTheirClampsAndTheScopeSways () {
		Load ();
		Host.Do ("click beginButton");
		Transform aim = Host.Get ("objectForRotation").transform, front = Host.Get ("FrontViewCamera").transform;
		AnimationState armClip = Host.Get<Animation> ("Shooter") ["Arm"];
		// A swipe of 60 sets yaw to 200. The larger swipes clamp it at 220, with the arm clip at
		// its end, and at 140, with the clip at its start. Pitch stays within about 5° below to
		// 16° above.
		Host.Do ("swipe 60 0");
		Assert.Equal (200, aim.localEulerAngles.y, 1);
		Host.Do ("swipe 600 0");
		Assert.Equal (220, aim.localEulerAngles.y, 1);
		Assert.Equal (1, armClip.normalizedTime, 3);
		Host.Do ("swipe -3000 -300");
		Assert.Equal (140, aim.localEulerAngles.y, 1);
		Assert.Equal (0, armClip.normalizedTime, 3);
		Assert.True (aim.localEulerAngles.x >= 355 || aim.localEulerAngles.x <= 16);
		// Repeated vertical swipes clamp the front camera's pitch between 330° and 335°.
		Host.Do ("swipe 0 3000", "swipe 0 3000", "swipe 0 3000");
		Assert.InRange (front.localEulerAngles.x, 330, 335);
		// Over 30 frames the scope sway gives more than 20 distinct angles, each within 2° of
		// zero.
		Vector3[] sway = Enumerable.Range (0, 30).Select (i => {
			Engine.Step ();
			return Host.Get ("Main Camera").transform.localEulerAngles;
		}).ToArray ();
		Assert.True (sway.Distinct ().Count () > 20);
		Assert.All (sway, e => Assert.True ((e.x < 2 || e.x > 358) && (e.y < 2 || e.y > 358)));
	}

	[Fact]
	public void EffectsAndSound () {
		Host.Load ("Level_1");
		GameObject blue = Host.Get ("blueLight"), red = Host.Get ("redLight"), star = Host.Get ("StarPopup");
		Assert.True (star.activeSelf);
		Host.Do ("wait 4");
		Assert.True (star.activeSelf && star.transform.localScale.x > 0.2f);
		// The lights take turns, one on at a time, and change 9 or 10 times in 60 steps. By then
		// the star popup is hidden and scaled to zero.
		bool[] lights = Enumerable.Range (0, 60).Select (i => {
			Engine.Step ();
			Assert.NotEqual (blue.activeSelf, red.activeSelf);
			return blue.activeSelf;
		}).ToArray ();
		Assert.InRange (Enumerable.Range (1, 59).Count (i => lights [i] != lights [i - 1]), 9, 10);
		Assert.False (star.activeSelf);
		Assert.Equal (Vector3.zero, star.transform.localScale);
		// The truck's centre of mass is set low, and the barrier collision is logged exactly once.
		Assert.Equal (new Vector3 (0, -1, 0.5f), Host.Get<Rigidbody> ("GarbageTruck").centerOfMass);
		Assert.Equal (1, Engine.Log.Count (l => l == "OnCollisions Barrier"));
		Host.Do ("call SoundManager playTargetSound");
		Assert.True (Host.Logged ("Audio: play targetHit on SoundManager"));
	}
}
