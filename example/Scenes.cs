using System;
using UnityEngine;

/// <summary>
/// The scene builders: each does what a scene file does, creating the objects, adding the components
/// and setting the fields and clips that the scripts read. None calls a script's method.
/// </summary>
public static partial class Scenes {

	public static void RegisterAll () {
		Engine.Register ("Main Menu", MainMenu);
		Engine.Register ("Level Selection", LevelSelection);
		Engine.Register ("Game Over", GameOver);
		Engine.Register ("Store", Store);
		Engine.Register ("Level_1", Level1);
	}

	// Shared parts

	public static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject (name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	public static GameObject Sprite (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = Make (name, parent, x, y, z);
		g.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = name };
		return g;
	}

	public static BoxCollider Box (GameObject g, float w = 1, float h = 1, float d = 0.2f) {
		BoxCollider box = g.AddComponent<BoxCollider> ();
		box.size = new Vector3 (w, h, d);
		return box;
	}

	/// <summary>A sprite with a box collider, hit-tested by a camera's ray.</summary>
	public static GameObject Button (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = Sprite (name, parent, x, y, z);
		Box (g);
		return g;
	}

	public static GameObject DialogButton (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = Button (name, parent, x, y, z);
		g.AddComponent<DialogButton> ();
		return g;
	}

	public static TextMesh Text (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		return Make (name, parent, x, y, z).AddComponent<TextMesh> ();
	}

	/// <summary>An orthographic camera 10 units before the plane z = 0 around (x, y): 6.4 units high, 9.6 wide.</summary>
	public static Camera Camera2D (string name, string tag, float x = 0, float y = 0) {
		GameObject g = Make (name, null, x, y, -10);
		g.tag = tag;
		Camera cam = g.AddComponent<Camera> ();
		cam.orthographic = true;
		cam.orthographicSize = 3.2f;
		return cam;
	}

	public static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	public static AudioSource Audio (GameObject g, string clip = null) {
		AudioSource source = g.AddComponent<AudioSource> ();
		if (clip != null)
			source.clip = Clip (clip);
		return source;
	}

	/// <summary>Adds a clip with events given as time and method name pairs.</summary>
	public static AnimationClip AddClip (GameObject g, string name, float length, params object[] events) {
		Animation animation = g.GetComponent<Animation> () ?? g.AddComponent<Animation> ();
		AnimationClip clip = new AnimationClip { length = length };
		for (int i = 0; i + 1 < events.Length; i += 2)
			clip.AddEvent (new AnimationEvent { time = Convert.ToSingle (events [i]), functionName = (string)events [i + 1] });
		animation.AddClip (clip, name);
		return clip;
	}

	// Main Menu

	static void MainMenu () {
		Camera hud = Camera2D ("HUDCamera", "HUDCamera");
		Sprite ("background", null, 0, 0, 1);
		GameObject menu = Make ("MainMenu");
		MainMenuScript script = menu.AddComponent<MainMenuScript> ();
		script.HudCamera = hud;
		script.playButton = DialogButton ("playButton", null, 0, 0.5f);
		script.moreappsButton = DialogButton ("moreappsButton", null, -3, -2);
		script.removeAds = DialogButton ("removeAds", null, 3, -2);
		script.restore = DialogButton ("restore", null, 3, -0.5f);
		script.exitDialog = Sprite ("exitDialog", null, 0, -5, -1);
		script.exitDialogYesButton = DialogButton ("exitDialogYesButton", script.exitDialog, -1.5f, -1);
		script.exitDialogNoButton = DialogButton ("exitDialogNoButton", script.exitDialog, 1.5f, -1);
		script.clip = Clip ("click");
		script.audioSource = Audio (menu);
	}
}
