// Stand-in for the ad (MoPub), analytics (Flurry, AGameUtils) and billing (GoogleIAB, StoreScript) services: nothing is shown or sold, each call is logged and recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds {

	public static string _bannerAdUnitId = "banner-ad-unit";
	public static string _interstitialOnStartId = "interstitial-on-start";
	public static string _interstitialOnSelectionId = "interstitial-on-selection";
	public static string _interstitialOnGpEndId = "interstitial-on-gameplay-end";

	public static bool bannerHidden;
	public static bool bannerDestroyed;
	public static int bannersCreated;
	public static List<string> requestedInterstitials = new List<string> ();

	/// <summary>
	/// Shows no banner in this stub, unlike the ad plugin, which puts one on screen: it only logs
	/// the call, clears the hidden and destroyed flags and counts the banner for a test to read.
	/// </summary>
	public static void createBanner (string adUnitId, MoPubAdPosition position) {
		Debug.Log ("MoPubAds.createBanner " + adUnitId + " " + position);
		bannerHidden = false;
		bannerDestroyed = false;
		bannersCreated++;
	}

	public static void hideBanner (bool shouldHide) {
		Debug.Log ("MoPubAds.hideBanner " + shouldHide);
		bannerHidden = shouldHide;
	}

	public static void destroyBanner () {
		Debug.Log ("MoPubAds.destroyBanner");
		bannerDestroyed = true;
	}

	public static void requestInterstitalAd (string adUnitId) {
		Debug.Log ("MoPubAds.requestInterstitalAd " + adUnitId);
		requestedInterstitials.Add (adUnitId);
	}

	public static void Reset () {
		bannerHidden = false;
		bannerDestroyed = false;
		bannersCreated = 0;
		requestedInterstitials.Clear ();
	}
}

public class FlurryAgent {

	private static FlurryAgent instance = new FlurryAgent ();
	public static FlurryAgent Instance { get { return instance; } }

	public void logEvent (string eventName) {
		Debug.Log ("FlurryAgent.logEvent " + eventName);
	}

	public void onEndSession () {
		Debug.Log ("FlurryAgent.onEndSession");
	}
}

public static class AGameUtils {

	public static List<string> calls = new List<string> ();

	public static void initAnalytics () { Record ("initAnalytics"); }
	public static void closeAnalytics () { Record ("closeAnalytics"); }
	public static void moreAppsLink () { Record ("moreAppsLink"); }
	public static void rateUsLink () { Record ("rateUsLink"); }
	public static void SendFeedbackMail () { Record ("SendFeedbackMail"); }

	private static void Record (string call) {
		Debug.Log ("AGameUtils." + call);
		calls.Add (call);
	}

	public static void Reset () {
		calls.Clear ();
	}
}

public static class GoogleIAB {

	public static List<string> consumed = new List<string> ();

	/// <summary>
	/// Sends nothing to the billing service in this stub: the SKU is only logged and kept in
	/// consumed.
	/// </summary>
	public static void consumeProduct (string sku) {
		Debug.Log ("GoogleIAB.consumeProduct " + sku);
		consumed.Add (sku);
	}

	public static void Reset () {
		consumed.Clear ();
	}
}

// The billing service answers unpaid: only a SKU that a test marks paid is bought or restored.
public class StoreScript : MonoBehaviour {

	private static HashSet<string> paid = new HashSet<string> ();
	public event Action<string> OnSuccessfullPurchase_Event;
	public event Action<string> OnSuccessfullRestore_Event;

	public static void MarkPaid (string sku) {
		paid.Add (sku);
	}

	public void PurchaseProduct (string sku) {
		if (!paid.Contains (sku)) {
			Debug.Log ("StoreScript.PurchaseProduct " + sku + ": refused, not paid");
			return;
		}
		Debug.Log ("StoreScript.PurchaseProduct " + sku + ": purchased");
		if (OnSuccessfullPurchase_Event != null)
			OnSuccessfullPurchase_Event (sku);
	}

	public void RestoreProducts () {
		Debug.Log ("StoreScript.RestoreProducts: " + paid.Count + " restored");
		foreach (string sku in new List<string> (paid)) {
			if (OnSuccessfullRestore_Event != null)
				OnSuccessfullRestore_Event (sku);
		}
	}

	public static void Reset () {
		paid.Clear ();
	}
}
