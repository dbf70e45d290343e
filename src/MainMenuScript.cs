/*
 * Main menu. Awake starts analytics and ads on Android and iOS when ads have not been removed.
 * Start wires the menu buttons and attaches a StoreScript whose purchase and restore events both
 * go to StoreSuccessfullEventListener. Buying the remove-ads SKU sets its pref to 1, hides the
 * button and destroys the banner; other SKUs are consumed through GoogleIAB. Escape slides the
 * exit dialog in. The No button slides it out, and that tween's oncomplete calls dialogDown, which
 * clears isAdShownOnEscape.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {

	public Camera HudCamera;
	public GameObject playButton;
	public GameObject moreappsButton;
	public GameObject removeAds;
	public GameObject restore;
	public GameObject exitDialog;
	public GameObject exitDialogYesButton;
	public GameObject exitDialogNoButton;
	public AudioClip clip;
	public AudioSource audioSource;
    public bool isAdShownOnEscape;

	private RaycastHit hit;
	private Ray myRay;
	public StoreScript storeScriptObject ;

	void OnApplicationQuit()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){			
			Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");						
			AGameUtils.closeAnalytics ();
			
		}
	}
	
	void OnApplicationPause(bool pauseStatus){

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){

			if(pauseStatus)
			{
				
				AGameUtils.closeAnalytics();
				
			}
			else
			{
				
				AGameUtils.initAnalytics();

			}
		}	
	}
	void Awake() {

		// The ads pref is checked before the platform, so here analytics start only while ads are
		// active. OnApplicationPause reopens them on resume either way.
		if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) ==0) 
		{

			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){

				AGameUtils.initAnalytics();

				// This static flag limits banner creation to the first menu visit per run, even
				// when the scene is reloaded.
				if(GameConstants.isFirstRun)

				{
					GameConstants.isFirstRun=false;
					Debug.Log("Banner Initialized");
					MoPubAds.createBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
				}	


				MoPubAds.requestInterstitalAd(MoPubAds._interstitialOnStartId);
			}
		}
	}

	// Use this for initialization
	void Start () {

		

		playButton.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (PlayButton_OnClickListener);
		moreappsButton.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (MoreButton_OnClickListener);
		removeAds.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (removeAds_OnClickListener);
		restore.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (restore_OnClickListener);


		storeScriptObject = this.gameObject.AddComponent<StoreScript> ();
		storeScriptObject.OnSuccessfullPurchase_Event += new Action<string>(StoreSuccessfullEventListener);
		storeScriptObject.OnSuccessfullRestore_Event += new Action<string>(StoreSuccessfullEventListener);	
		exitDialogYesButton.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (Exit_YesButton_OnClickListener);
		exitDialogNoButton.GetComponent<DialogButton> ().TouchDown_Click_Event += new Action<GameObject> (Exit_NoButton_OnClickListener);

		// Only a pref value of exactly 1 hides the remove-ads button. The restore button is hidden
		// in every case.
		if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) ==1)
		{
			removeAds.SetActive(false);				
		}
		restore.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKey(KeyCode.Escape))
		{
					iTween.MoveTo(exitDialog, iTween.Hash("y", 0.5f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1.0f));
			// Set at most once per dialog opening; dialogDown clears it after the dialog has slid
			// away.
			if(PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) !=1 && !isAdShownOnEscape)
			{
				isAdShownOnEscape = true;
				
			}

		}
	}
	public void PlayButton_OnClickListener(GameObject sender)
	{		
		audioSource.PlayOneShot(clip);  
		Application.LoadLevel ("Level Selection");
	}
	public void MoreButton_OnClickListener(GameObject sender)
	{		
		audioSource.PlayOneShot(clip);       						
		AGameUtils.moreAppsLink();       
	}

	public void removeAds_OnClickListener(GameObject sender)
	{
		audioSource.PlayOneShot(clip);         
		
		// A purchase is started only while ads are still on.
		if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) ==0) 
		{
			Debug.Log("Remove Ads called");
			storeScriptObject.PurchaseProduct(GameConstants.inAppStringForRemoveAds);
			
		}			
	}

	public void restore_OnClickListener(GameObject  sender)
	{
		
		audioSource.PlayOneShot(clip);         
		if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) ==0) 
		{
			Debug.Log("restore called");
			
			storeScriptObject.RestoreProducts();
		}			
		
	}

	public void StoreSuccessfullEventListener(string sku_Id)
	{
		
		// Restore reports through this same handler, so a restored remove-ads SKU also turns ads
		// off.
		if(sku_Id == GameConstants.inAppStringForRemoveAds)
		{
			Debug.Log("StoreSuccessfullEventListener"+ PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag));

			PlayerPrefs.SetInt(GameConstants.remove_Ads_Preference_Tag,1);     
			PlayerPrefs.Save();
			
			removeAds.SetActive(false);
            MoPubAds.destroyBanner();           

		}
		else 
		{
			PlayerPrefs.Save();
			// Consuming a non-remove-ads SKU lets Google Play sell it again.
			GoogleIAB.consumeProduct (sku_Id);
		}		
	}

	public void Exit_YesButton_OnClickListener(GameObject sender)
	{
			Application.Quit ();
	}

	public void Exit_NoButton_OnClickListener(GameObject sender)
	{
		// The oncomplete callback runs dialogDown on this object when the 1-second slide ends.
		iTween.MoveTo(exitDialog, iTween.Hash("y", -5f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f
		    ,"oncomplete", "dialogDown", "oncompletetarget", this.transform.gameObject));
	}

    public void dialogDown()
    {
        isAdShownOnEscape = false;
    }
}
