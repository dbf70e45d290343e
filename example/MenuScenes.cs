/*
 * Builds the three menu scenes. Each has a 2D camera, a background and one script whose fields
 * receive the sprites, buttons, texts and clips it drives. Layers are set by z: background at 1,
 * widgets at 0, dialogs at -1 and loading images at -2. Popup dialogs sit at a low y (-7 or -5)
 * with their buttons as children. Loading images and the result sprites start inactive.
 */
using UnityEngine;

public static partial class Scenes {

	// Level Selection

	static void LevelSelection () {
		Camera2D ("HUDCamera", "HUDCamera");
		Sprite ("background", null, 0, 0, 1);
		GameObject picker = Make ("LevelSelection");
		LevelSelectionScript script = picker.AddComponent<LevelSelectionScript> ();
		script.levelNumber = Sprite ("levelNumber", null, 0, 2.3f);
		script.levelImage = Sprite ("levelImage", null, 0, 0.2f, 0.5f);
		script.lockedImage = Sprite ("lockedImage", null, 0, 0.2f);
		script.leftBtn = DialogButton ("leftBtn", null, -3.6f, 0.2f);
		script.rightBtn = DialogButton ("rightBtn", null, 3.6f, 0.2f);
		script.backBtn = DialogButton ("backBtn", null, -3.8f, -2.6f);
		script.driveBtn = DialogButton ("driveBtn", null, 3.8f, -2.6f);
		script.lockDialog = Sprite ("lockDialog", null, 0, -7, -1);
		// The OK button is a child of lockDialog, so it moves and hides with it.
		script.lockDialogOkButton = DialogButton ("lockDialogOkButton", script.lockDialog, 0, -1);
		script.loadingImage = Sprite ("loadingImage", null, 0, 0, -2);
		script.loadingImage.SetActive (false);
		script.clickSound = Clip ("click");
	}

	// Game Over

	static void GameOver () {
		// Only this scene's camera is named Main Camera and tagged MainCamera, and GameOverScript
		// gets its object.
		Camera main = Camera2D ("Main Camera", "MainCamera");
		Sprite ("background", null, 0, 0, 1);
		GameObject screen = Make ("GameOver");
		GameOverScript script = screen.AddComponent<GameOverScript> ();
		script.camera = main.gameObject;
		script.crash = Sprite ("crash", null, 0, 1.5f);
		script.timeUp = Sprite ("timeUp", null, 0, 1.5f);
		script.levelComplete = Sprite ("levelComplete", null, 0, 1.5f);
		// The three result sprites share one spot and all start hidden.
		foreach (GameObject g in new[] { script.crash, script.timeUp, script.levelComplete })
			g.SetActive (false);
		Sprite ("LevelComplete", null, 0, 2.6f);
		script.earningTxt = Text ("earningTxt", null, 0, 0.2f).gameObject;
		script.restartButton = Button ("restartButton", null, -3, -2.6f);
		script.mainMenuButton = Button ("mainMenuButton", null, 0, -2.6f);
		script.nextButton = Button ("nextButton", null, 3, -2.6f);
		script.loading = Sprite ("loading", null, 0, 0, -2);
		script.loading.SetActive (false);
		script.dialog = Sprite ("dialog", null, 0, -5, -1);
		// The three dialog buttons are children of the dialog, at its y -1 and 2 units apart.
		script.dialogYesButton = Button ("dialogYesButton", script.dialog, -2, -1);
		script.dialogNoButton = Button ("dialogNoButton", script.dialog, 0, -1);
		script.dialogFeedBackButton = Button ("dialogFeedBackButton", script.dialog, 2, -1);
		script.levelCompleteClip = Clip ("levelComplete");
		script.gameOverClip = Clip ("gameOver");
		script.click = Clip ("click");
		script.typingSound = Clip ("typing");
		script.effectAudioSource = Audio (screen);
	}

	// Store

	static void Store () {
		Camera2D ("HUDCamera", "HUDCamera");
		Sprite ("background", null, 0, 0, 1);
		GameObject store = Make ("Store");
		StoreManager script = store.AddComponent<StoreManager> ();
		script.backButton = DialogButton ("backButton", null, -3.8f, -2.6f);
		script.smallPackPurchase = DialogButton ("smallPackPurchase", null, -3, 0);
		script.mediumPackPurchase = DialogButton ("mediumPackPurchase", null, 0, 0);
		script.largePackPurchase = DialogButton ("largePackPurchase", null, 3, 0);
		// Each cost label is a child of its pack button, one unit below it.
		script.smallCost = Text ("smallCost", script.smallPackPurchase, 0, -1);
		script.mediumCost = Text ("mediumCost", script.mediumPackPurchase, 0, -1);
		script.largeCost = Text ("largeCost", script.largePackPurchase, 0, -1);
		script.audioSource = Audio (store);
		script.clickSound = Clip ("click");
	}
}
