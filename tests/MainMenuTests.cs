/*
 * Drives the Main Menu scene: Play opens Level Selection, More Apps records a moreAppsLink call in
 * AGameUtils.calls without leaving the scene, and Escape raises an exit dialog whose No button
 * slides it back down and whose Yes button quits.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests {
	[Fact]
	public void PlayOpensLevelSelection () {
		Host.Load ("Main Menu");
		Host.Do ("click playButton");
		Assert.Equal ("Level Selection", Application.loadedLevelName);
	}

	[Fact]
	public void MoreAppsAsksForTheLink () {
		Host.Load ("Main Menu");
		Host.Do ("click moreappsButton");
		Assert.Contains ("moreAppsLink", AGameUtils.calls);
		Assert.Equal ("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeSlidesTheExitDialogUpNoSlidesItDownAndYesQuits () {
		Host.Load ("Main Menu");
		MainMenuScript menu = Host.Get<MainMenuScript> ("MainMenu");
		Host.Do ("key Escape", "wait 2");
		Assert.Equal (0.5f, Host.Get ("exitDialog").transform.position.y, 3);
		Assert.True (menu.isAdShownOnEscape);
		// The flag stays set half a second after No and clears once the dialog has slid down, 1.5
		// seconds after the click.
		Host.Do ("click exitDialogNoButton", "wait 0.5");
		Assert.True (menu.isAdShownOnEscape);
		Host.Do ("wait 1");
		Assert.Equal (-5f, Host.Get ("exitDialog").transform.position.y, 3);
		Assert.False (menu.isAdShownOnEscape);
		Host.Do ("key Escape", "wait 2", "click exitDialogYesButton");
		Assert.True (Engine.quit);
	}
}
