/*
 * Drives the menu, level selection, game over and store scenes, and checks PlayerPrefs, the static
 * GameConstants, which objects are active, object heights and Application.loadedLevelName. Most
 * tests load a scene with Host.Load and script input as text commands such as click, drag, wait
 * and key, passed to Host.Do. The private Load helper resets the engine and GameConstants itself,
 * so a test can set the platform, the screen size or PlayerPrefs before the scene starts. GameOver
 * builds on Load to seed what the Game Over scene reads. Lists such as GoogleIAB.consumed,
 * AGameUtils.calls and MoPubAds.requestedInterstitials are compared with the expected call names.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>Host.Load with a step between the reset and the load, for what the scene reads at its start.</summary>
	static void Load (string scene, Action before) {
		// GameConstants fields are statics, so they outlive a scene. They are put back to a
		// first-run state here, because a value left by an earlier test would change what the next
		// scene reads.
		Engine.Reset ();
		Engine.Output = null;
		Scenes.RegisterAll ();
		GameConstants.levelNo = 0;
		GameConstants.bulletShot = 0;
		GameConstants.isFirstRun = true;
		GameConstants.comeToStoreFromMainMenu = false;
		// before runs after the reset, so the reset does not wipe what it sets. It also runs
		// before the load, so the scene's start code sees those values.
		before ();
		Engine.Load (scene);
		// One Engine.Step lets the scene run a frame before the test checks anything.
		Engine.Step ();
	}

	/// <summary>
	/// Seeds the Game Over scene. status picks the screen, level is the level just played, unlocked
	/// is the highest open level, plays is the play count, and rateUs marks a rating as already
	/// given. levelNo is level - 1, the same relation GameOverButtonsLoadTheirScene checks after a
	/// button loads a level.
	/// </summary>
	static void GameOver (string status, int level, int unlocked, int plays, int rateUs = 0) {
		Load ("Game Over", () => {
			PlayerPrefs.SetString ("GameOver", status);
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("UnlockedLevel", unlocked);
			PlayerPrefs.SetInt ("GamePlayCount", plays);
			PlayerPrefs.SetInt ("RateUs", rateUs);
			GameConstants.levelNo = level - 1;
		});
	}

	/// <summary>
	/// Gives the world height of a named object. In these tests a dialog counts as shown at 0 and
	/// hidden below it: -5 for the rating dialog, -7 for the lock dialog.
	/// </summary>
	static float Y (string name) {
		return Host.Get (name).transform.position.y;
	}

	[Fact]
	public void RemoveAdsNeedsAPaidPurchase () {
		Host.Load ("Main Menu");
		// The first click has no paid purchase, so only the refusal is logged. After MarkPaid the
		// same click sets RemoveAds to 1, hides the button and destroys the banner. Unlike the
		// coin packs, the upgrade is not consumed.
		Host.Do ("click removeAds");
		Assert.True (Host.Logged ("remove_ads: refused"));
		Assert.Equal (0, PlayerPrefs.GetInt ("RemoveAds"));
		Assert.True (Host.Get ("removeAds").activeSelf);
		StoreScript.MarkPaid (GameConstants.inAppStringForRemoveAds);
		Host.Do ("click removeAds");
		Assert.Equal (1, PlayerPrefs.GetInt ("RemoveAds"));
		Assert.False (Host.Get ("removeAds").activeSelf);
		Assert.True (MoPubAds.bannerDestroyed);
		Assert.Empty (GoogleIAB.consumed);
	}

	[Fact]
	public void LevelSelectionLocksAboveTheUnlockedLevelAndDrives () {
		Host.Load ("Main Menu");
		// Set after the menu loads, so Level Selection, opened by playButton, reads 2.
		PlayerPrefs.SetInt ("UnlockedLevel", 2);
		Host.Do ("click playButton", "wait 0.1");
		// At level 1, the lowest, leftBtn is hidden.
		Assert.False (Host.Get ("leftBtn").activeSelf);
		// Two right clicks reach level 3, above the unlocked 2, so the lock image shows.
		Host.Do ("click rightBtn", "click rightBtn");
		Assert.True (Host.Get ("lockedImage").activeSelf);
		Assert.EndsWith ("level_num_3", Host.Get<SpriteRenderer> ("levelNumber").sprite.name);
		// Driving a locked level raises the lock dialog to 0 instead of loading a scene.
		Host.Do ("click driveBtn", "wait 1.2");
		Assert.Equal (0f, Y ("lockDialog"), 3);
		Assert.Equal ("Level Selection", Application.loadedLevelName);
		// OK lowers the dialog back to -7, and one left click returns to the unlocked level 2.
		Host.Do ("click lockDialogOkButton", "wait 1.2", "click leftBtn");
		Assert.Equal (-7f, Y ("lockDialog"), 3);
		Assert.False (Host.Get ("lockedImage").activeSelf);
		// Driving level 2 loads Level_1 with Level stored as 2 and levelNo as 1.
		Host.Do ("click driveBtn");
		Assert.Equal ("Level_1", Application.loadedLevelName);
		Assert.Equal (1, GameConstants.levelNo);
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
	}

	[Fact]
	public void LevelSelectionStaysWithinOneToTenAndGoesBack () {
		Host.Load ("Level Selection");
		// With nothing set beforehand, UnlockedLevel starts at 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockedLevel"));
		// Nine right clicks walk from 1 to 10, where rightBtn hides. Nine left clicks walk back to
		// 1, where leftBtn hides.
		for (int i = 0; i < 9; i++)
			Host.Do ("click rightBtn");
		Assert.False (Host.Get ("rightBtn").activeSelf);
		Assert.EndsWith ("level_selection_num_10", Host.Get<SpriteRenderer> ("levelImage").sprite.name);
		for (int i = 0; i < 9; i++)
			Host.Do ("click leftBtn");
		Assert.False (Host.Get ("leftBtn").activeSelf);
		Assert.False (Host.Get ("lockedImage").activeSelf);
		Assert.EndsWith ("level_num_1", Host.Get<SpriteRenderer> ("levelNumber").sprite.name);
		// Even when loaded with 4, Back returns to Main Menu with Level at 1. Escape does the same
		// as Back.
		Host.Load ("Level Selection", 4);
		Host.Do ("click backBtn");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));
		Host.Load ("Level Selection", 4);
		Host.Do ("key Escape");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelCompleteTypesVictoryUnlocksTheNextAndAsksForARating () {
		// Level 2 is won with 2 unlocked and 2 plays. UnlockedLevel becomes 3 and GamePlayCount
		// becomes 3, an odd count, so the rating dialog rises to 0.
		GameOver ("LevelComplete", 2, 2, 2);
		Host.Do ("wait 2.2");
		// The wait comes before the text check. levelComplete and LevelComplete differ only in
		// case, and both must be active.
		Assert.Equal ("You Are Victorious.", Host.Get<TextMesh> ("earningTxt").text);
		Assert.True (Host.Get ("levelComplete").activeSelf);
		Assert.True (Host.Get ("LevelComplete").activeSelf);
		Assert.True (Host.Get ("nextButton").activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.Equal (3, PlayerPrefs.GetInt ("GamePlayCount"));
		Assert.Equal (0f, Y ("dialog"), 3);
	}

	[Theory]
	[InlineData ("TimeUp", "timeUp", "Officer! You are not fast enough. \nNext time, Make it quick")]
	[InlineData ("Crash", "crash", "You Failed To Survive.\nBetter Luck Next Time")]
	public void FailureShowsItsScreenWithoutNext (string status, string screen, string message) {
		// A failure leaves UnlockedLevel and GamePlayCount unchanged and shows neither complete
		// screen nor Next.
		GameOver (status, 3, 3, 2);
		Host.Do ("wait 6.5");
		Assert.Equal (message, Host.Get<TextMesh> ("earningTxt").text);
		Assert.True (Host.Get (screen).activeSelf);
		Assert.False (Host.Get ("LevelComplete").activeSelf);
		Assert.False (Host.Get ("levelComplete").activeSelf);
		Assert.False (Host.Get ("nextButton").activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.Equal (2, PlayerPrefs.GetInt ("GamePlayCount"));
	}

	[Theory]
	[InlineData (1, 3, 2, 0, 3, true)]
	[InlineData (10, 10, 4, 0, 10, true)]
	[InlineData (4, 4, 3, 0, 5, false)]
	[InlineData (4, 4, 4, 1, 5, false)]
	public void UnlockOnlyTheHighestAndRateOnOddCompletions (int level, int unlocked, int plays, int rateUs, int nowUnlocked, bool rate) {
		// Only a win at the highest unlocked level unlocks the next, and 10 is the cap. So level 1
		// with 3 unlocked stays at 3, 10 stays at 10, and 4 goes to 5. The rating dialog shows
		// when plays + 1 is odd and RateUs is 0. Plays 2 and 4 rate, plays 3 does not, and RateUs
		// 1 blocks the odd count 5.
		GameOver ("LevelComplete", level, unlocked, plays, rateUs);
		Host.Do ("wait 1.2");
		Assert.Equal (nowUnlocked, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.Equal (rate ? 0f : -5f, Y ("dialog"), 3);
	}

	[Theory]
	[InlineData ("restartButton", 4, "Level_1", 4)]
	[InlineData ("nextButton", 4, "Level_1", 5)]
	[InlineData ("nextButton", 10, "Level Selection", 10)]
	[InlineData ("mainMenuButton", 4, "Level Selection", 4)]
	public void GameOverButtonsLoadTheirScene (string button, int level, string scene, int nextLevel) {
		// Restart replays the same level. Next adds one, except at 10, where it goes to Level
		// Selection. mainMenuButton also goes to Level Selection. levelNo always stays one less
		// than Level.
		GameOver ("LevelComplete", level, 1, 0);
		Host.Do ("click " + button);
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.Equal (nextLevel, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (nextLevel - 1, GameConstants.levelNo);
	}

	[Fact]
	public void RateDialogNoFeedbackAndYes () {
		// Plays 2 and 4 both become odd counts, so the dialog shows in every case. No keeps RateUs
		// at 0 and lowers the dialog. Feedback calls SendFeedbackMail. Yes sets RateUs to 1, hides
		// the dialog and calls rateUsLink without leaving Game Over. The single-item expectations
		// show that AGameUtils.calls starts empty after each reload.
		GameOver ("LevelComplete", 2, 2, 2);
		Host.Do ("wait 1.2", "click dialogNoButton", "wait 1.2");
		Assert.Equal (-5f, Y ("dialog"), 3);
		Assert.Equal (0, PlayerPrefs.GetInt ("RateUs"));
		GameOver ("LevelComplete", 2, 2, 4);
		Host.Do ("wait 1.2", "click dialogFeedBackButton", "wait 1.2");
		Assert.Equal (-5f, Y ("dialog"), 3);
		Assert.Equal (new[] { "SendFeedbackMail" }, AGameUtils.calls);
		GameOver ("LevelComplete", 2, 2, 4);
		Host.Do ("wait 1.2", "click dialogYesButton");
		Assert.False (Host.Get ("dialog").activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
		Assert.Equal (new[] { "rateUsLink" }, AGameUtils.calls);
		Assert.Equal ("Game Over", Application.loadedLevelName);
	}

	[Fact]
	public void StoreShowsPricesRefusesUnpaidPacksAndGoesBack () {
		Host.Load ("Store");
		Assert.Equal (new[] { "1000$", "2500$", "5000$" }, new[] { "smallCost", "mediumCost", "largeCost" }.Select (n => Host.Get<TextMesh> (n).text));
		// All three packs are unpaid, so there are three refusals and TotalEarning stays 0.
		Host.Do ("click smallPackPurchase", "click mediumPackPurchase", "click largePackPurchase");
		Assert.Equal (3, Engine.Log.Count (l => l.Contains ("refused, not paid")));
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalEarning"));
		// With comeToStoreFromMainMenu false, Back logs a GunSelection load while the scene name
		// stays Store. With the flag true, Back goes to Main Menu and clears the flag.
		Host.Do ("click backButton");
		Assert.True (Host.Logged ("'GunSelection'"));
		Assert.Equal ("Store", Application.loadedLevelName);
		GameConstants.comeToStoreFromMainMenu = true;
		Host.Do ("click backButton");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
		Assert.False (GameConstants.comeToStoreFromMainMenu);
	}

	[Theory]
	[InlineData ("smallPackPurchase", "small_pack", 1000)]
	[InlineData ("largePackPurchase", "large_pack", 5000)]
	public void PaidPackAddsItsCoinsAndIsConsumed (string button, string sku, int coins) {
		Host.Load ("Store");
		// TotalEarning starts at 100, so the small pack gives 1100 and the large pack 5100. The
		// paid SKU ends up in the consumed list.
		PlayerPrefs.SetInt ("TotalEarning", 100);
		StoreScript.MarkPaid (sku);
		Host.Do ("click " + button);
		Assert.Equal (100 + coins, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (new[] { sku }, GoogleIAB.consumed);
		Assert.True (Host.Logged ("'GunSelection'"));
	}

	[Fact]
	public void DialogButtonClicksOnlyOnAReleaseOverItself () {
		Host.Load ("Main Menu");
		// Dragged 300 across, or 300 by 250, the release falls off the button and nothing fires.
		// Dragged only 20, it stays on playButton and loads Level Selection.
		Host.Do ("drag playButton 300 0", "drag moreappsButton 300 250");
		Assert.Empty (AGameUtils.calls);
		Assert.Equal ("Main Menu", Application.loadedLevelName);
		Host.Do ("drag playButton 20 0");
		Assert.Equal ("Level Selection", Application.loadedLevelName);
	}

	[Fact]
	public void DialogButtonScalesToAWiderScreen () {
		Load ("Store", () => { Screen.width = 1280; Screen.height = 720; });
		Transform back = Host.Get ("backButton").transform;
		// k is the scale from a 960 by 640 layout to 1280 by 720: 640/960 × 1280/720 ≈ 0.667 ×
		// 1.778 ≈ 1.185. So x -3.8 becomes about -4.504, and only the x scale stretches.
		float k = 640f / 960f * 1280f / 720f;
		Assert.Equal (-3.8f * k, back.localPosition.x, 3);
		Assert.Equal (k, back.localScale.x, 3);
		Assert.Equal (1f, back.localScale.y, 3);
		Vector3 point = Driver.ScreenPoint (back.gameObject);
		// Holding the mouse on the button shrinks the x scale by 0.5, to about 0.685. Releasing
		// restores k and fires Back.
		Engine.SetMouse (point, true);
		Engine.Run (1);
		Assert.Equal (k - 0.5f, back.localScale.x, 2);
		Engine.SetMouse (point, false);
		Engine.Run (1);
		Assert.Equal (k, back.localScale.x, 2);
		Assert.True (Host.Logged ("'GunSelection'"));
	}

	[Fact]
	public void AndroidMenuMakesTheBannerOnceAndPauseClosesAnalytics () {
		// The platform is set in before, so the scene's start sees Android.
		Load ("Main Menu", () => Application.platform = RuntimePlatform.Android);
		Assert.Equal (1, MoPubAds.bannersCreated);
		Assert.Equal (new[] { "initAnalytics" }, AGameUtils.calls);
		// Pausing closes analytics and resuming initialises it again.
		Engine.Pause (true);
		Engine.Pause (false);
		Assert.Equal (new[] { "initAnalytics", "closeAnalytics", "initAnalytics" }, AGameUtils.calls);
		// After going to Level Selection and back there is still only one banner. Interstitials
		// are requested for start, then selection, then start again.
		Host.Do ("click playButton", "click backBtn");
		Assert.Equal ("Main Menu", Application.loadedLevelName);
		Assert.Equal (1, MoPubAds.bannersCreated);
		Assert.Equal (new[] { MoPubAds._interstitialOnStartId, MoPubAds._interstitialOnSelectionId, MoPubAds._interstitialOnStartId }, MoPubAds.requestedInterstitials);
	}

	[Theory]
	[InlineData (RuntimePlatform.IPhonePlayer, 0, 1)]
	[InlineData (RuntimePlatform.Android, 1, 0)]
	[InlineData (RuntimePlatform.WindowsPlayer, 0, 0)]
	public void MenuAdsOnlyOnMobileWithoutTheUpgrade (RuntimePlatform platform, int removeAds, int ads) {
		// Ads appear only on iPhone or Android with RemoveAds at 0. The iPhone case gets one
		// banner and one interstitial, while Android with the upgrade and Windows get none. The
		// removeAds button shows whenever RemoveAds is 0.
		Load ("Main Menu", () => { Application.platform = platform; PlayerPrefs.SetInt ("RemoveAds", removeAds); });
		Assert.Equal (ads, MoPubAds.bannersCreated);
		Assert.Equal (ads, MoPubAds.requestedInterstitials.Count);
		Assert.Equal (removeAds == 0, Host.Get ("removeAds").activeSelf);
	}
}
