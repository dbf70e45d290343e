using UnityEngine;

/// <summary>
/// The game's shared settings and the state that is carried from one scene to the next.
/// </summary>
public static class GameConstants {

	public static int levelNo = 0;
	public static int gunIndex = 0;
	public static int bulletShot = 0;
	public static int bulletCountForLevel = 20;
	public static bool isFirstRun = true;
	public static bool comeToStoreFromMainMenu = false;

	public static string remove_Ads_Preference_Tag = "RemoveAds";
	public static string inAppStringForRemoveAds = "remove_ads";
	public static string inAppStringForSmallPack = "small_pack";
	public static string inAppStringForMediumPack = "medium_pack";
	public static string inAppStringForLargePack = "large_pack";

	// Coins in each pack; the store also shows them as the pack's price.
	public static int smallPack = 1000;
	public static int mediumPack = 2500;
	public static int largePack = 5000;

	public static int _1 = 1;
}
