/*
 * Level picker screen. It keeps a 1-based levelNum that the left and right buttons move within
 * 1–10. Each move swaps sprites loaded from Resources paths built from that number, and a lock
 * image shows when levelNum is above the "UnlockedLevel" pref. Drive either slides in a lock
 * dialog or stores the choice and loads the gameplay scene. Button handlers are hooked to
 * DialogButton touch events in Start. On Android and iOS, analytics are closed on pause or quit
 * and reopened on resume, and ads are requested or hidden unless the remove-ads pref is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject levelNumber;
	public GameObject levelImage;
	public GameObject lockedImage;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject backBtn;
	public GameObject driveBtn;
	public GameObject lockDialog;
	public GameObject lockDialogOkButton;
	public GameObject loadingImage;
	public AudioClip clickSound;

	private AudioSource clickSource;
	/// <summary>
	/// Starts at 1, which is why Start hides the left button.
	/// </summary>
	private int levelNum = 1;
	private int unlockLevelNum;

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

	// Use this for initialization
	void Start () {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){

			if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) ==0) 
			{
				MoPubAds.requestInterstitalAd(MoPubAds._interstitialOnSelectionId);
				
			}

		}

		// GetInt returns 0 for a missing key, so on first launch level 1 becomes unlocked.
		if (PlayerPrefs.GetInt ("UnlockedLevel") == 0) {
			PlayerPrefs.SetInt ("UnlockedLevel" , 1);
		}		

		// Cached once; the lock state is not re-read while this screen is open.
		unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");

		// A click sound source is added at runtime rather than assigned in the inspector.
		clickSource = this.gameObject.AddComponent<AudioSource>();

		leftBtn.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (previousButtonClicked);
		rightBtn.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (nextButtonClicked);
		driveBtn.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (driveButtonClicked);
		backBtn.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (backButtonClicked);
		lockDialogOkButton.GetComponent<DialogButton>().TouchDown_Click_Event += new Action<GameObject> (lockedDialogButtonClicked);



		// Sprite paths end in the level number, e.g. level_num_1 for the opening view.
		levelNumber.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/level_selection/level_num/level_num_"+levelNum, typeof(Sprite)); 
		levelImage.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/level_selection/level_selection_image/level_selection_num_"+levelNum, typeof(Sprite)); 
		leftBtn.SetActive (false);
		lockedImage.SetActive (false);
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true every frame the key is held, so LoadLevel can be requested more than
		// once.
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("Main Menu");

		}

	}


	private void backButtonClicked(GameObject sender)
	{
		clickSource.PlayOneShot(clickSound);
		// Leaving through Back resets the saved level to 1.
		PlayerPrefs.SetInt ("Level" , 1);
		Application.LoadLevel ("Main Menu");

	}

	private void driveButtonClicked(GameObject sender)
	{
		clickSource.PlayOneShot(clickSound);

		if (levelNum > unlockLevelNum)
		{												

			// Slides the lock dialog to y=0; lockedDialogButtonClicked slides it back to y=-7.
			iTween.MoveTo(lockDialog, iTween.Hash("y", 0f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
		} 
		else
		{
			
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				
				if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) ==0) 
				{
					
					MoPubAds.hideBanner(true);
					
				}
				
			}

			Debug.Log("Level Number "+levelNum);
			// Two numbering schemes are kept: levelNum 3 stores levelNo 2 here and Level 3 in the
			// pref.
			GameConstants.levelNo = levelNum - 1;
			PlayerPrefs.SetInt("Level",levelNum);
			loadingImage.SetActive (true);
			// Every level loads the same scene; LevelController picks the level content from the
			// "Level" pref.
			Application.LoadLevel("Level_1");
		}
	}
	private void nextButtonClicked(GameObject sender)
	{
		clickSource.PlayOneShot(clickSound);
		// Both arrows are re-shown first, then the clamp below hides the right one at the top end.
		leftBtn.SetActive (true);
		rightBtn.SetActive (true);

		levelNum++;

		// Clamps at 10, so pressing right on level 10 leaves it at 10 with the right arrow hidden.
		if(levelNum >= 10)
		{
			levelNum = 10;
			rightBtn.SetActive (false);
		}

		levelNumber.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/level_selection/level_num/level_num_"+levelNum, typeof(Sprite)); 
		levelImage.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/level_selection/level_selection_image/level_selection_num_"+levelNum, typeof(Sprite)); 

		if (levelNum > unlockLevelNum) {

			lockedImage.SetActive (true);		
		} 
		else {

			lockedImage.SetActive (false);
		}

	}

	private void previousButtonClicked(GameObject sender)
	{
		clickSource.PlayOneShot(clickSound);
		leftBtn.SetActive (true);
		rightBtn.SetActive (true);
		levelNum--;

		// Mirrors the upper clamp: below 1 becomes 1 and the left arrow is hidden.
		if(levelNum <= 1)
		{
			levelNum = 1;
			leftBtn.SetActive (false);
		}

		levelNumber.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/level_selection/level_num/level_num_"+levelNum, typeof(Sprite)); 
		levelImage.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/level_selection/level_selection_image/level_selection_num_"+levelNum, typeof(Sprite)); 

		if (levelNum > unlockLevelNum) {
						
			lockedImage.SetActive (true);		
		} else {
			
			lockedImage.SetActive (false);			
		}
	}

	private void lockedDialogButtonClicked(GameObject sender)
	{
		iTween.MoveTo(lockDialog, iTween.Hash("y", -7f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1.0f));
	}
}
