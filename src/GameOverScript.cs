/*
 * Drives the end-of-level screen. Start reads the GameOver string that PlayerController stores in
 * PlayerPrefs (TimeUp, Crash or LevelComplete) and shows the matching panel and sound. On a
 * completed level it also updates the unlocked level and the play count, and it may slide in a
 * rate-us dialog. The result message is then typed out one character every 0.1 s by a
 * self-restarting coroutine. Update raycasts from the main camera on each mouse release, and
 * buttonFunctions compares the hit object with each button to reload gameplay, advance a level,
 * return to level selection or handle the dialog.
 */
using UnityEngine;
using System.Collections;

public class GameOverScript : MonoBehaviour {
	public GameObject crash,timeUp,levelComplete;
	public GameObject buttons;
	public GameObject restartButton,mainMenuButton,nextButton,loading;
	public GameObject earningTxt,totalEarningTxt,timeTxt,levelTxt;
	public GameObject dialog,dialogYesButton,dialogNoButton,dialogFeedBackButton;
	public GameObject camera;
	public AudioClip levelCompleteClip,gameOverClip,click,typingSound;
	private AudioSource mAudioSource1,mAudioSource2;
	public AudioSource effectAudioSource;
	/// <summary>
	/// Per-level shot limit, indexed by GameConstants.levelNo; Start compares it with
	/// GameConstants.bulletShot.
	/// </summary>
	private int[] levelObjectives = new int[]{3,4,5,2,4,5,5,6,8,6};
	public int totalEarning;
	private RaycastHit hit;
	private Ray myRay;
	
	public GameObject LevelCompleteObject;
	private char[] textString;

	/// <summary>
	/// On Android and iOS only, closes analytics when the app exits.
	/// </summary>
	void OnApplicationQuit(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log ("   *****   Unity3D :     OnApplicationQuit()    called");
			AGameUtils.closeAnalytics ();
		}
	}
	
	/// <summary>
	/// On Android and iOS only, closes analytics while the app is paused and reopens it on resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (pauseStatus) {
				AGameUtils.closeAnalytics ();
			} 
			else {
				AGameUtils.initAnalytics ();
			}
		}
		
	}
	
	// Use this for initialization
	void Start () {
		int earning = 0;
		string textString = string.Empty;
		// Cleared first because typeText appends characters to the existing text.
		earningTxt.GetComponent<TextMesh>().text = string.Empty;
		
		// Shows the banner and requests an interstitial unless the remove-ads preference equals
		// GameConstants._1.
		if (PlayerPrefs.GetInt (GameConstants.remove_Ads_Preference_Tag) != GameConstants._1) {
			MoPubAds.hideBanner(false);
			MoPubAds.requestInterstitalAd(MoPubAds._interstitialOnGpEndId);
		}
		
		LevelCompleteObject = GameObject.Find("LevelComplete");
		Debug.Log ("Game Over Status "+PlayerPrefs.GetString("GameOver"));
		// Each outcome is a separate check on the same PlayerPrefs string; any other value leaves
		// textString empty and the panels unchanged.
		if (PlayerPrefs.GetString ("GameOver") == "TimeUp") {
			mAudioSource1 = gameObject.AddComponent<AudioSource> ();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play ();
			timeUp.SetActive (true);
			LevelCompleteObject.SetActive(false);
			textString = "Officer! You are not fast enough. \nNext time, Make it quick";
			nextButton.SetActive (false);
		}
		if (PlayerPrefs.GetString ("GameOver") == "Crash") {
			mAudioSource1 = gameObject.AddComponent<AudioSource> ();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play ();
			LevelCompleteObject.SetActive(false);
			crash.SetActive (true);
			textString = "You Failed To Survive.\nBetter Luck Next Time";
			nextButton.SetActive (false);
		}
		if (PlayerPrefs.GetString ("GameOver") == "LevelComplete") {
			// On levelNo 0 the limit is 3, so 3 or fewer shots gives an earning of half the stored
			// Earning, truncated to an int.
			if (levelObjectives[GameConstants.levelNo] >= GameConstants.bulletShot) {
				earning = (int)(PlayerPrefs.GetInt ("Earning") * 0.5);
			}
			// Unlocks the next level only when the highest unlocked level is the one just
			// finished, up to a cap of 10.
			if (PlayerPrefs.GetInt ("UnlockedLevel") < 10 && PlayerPrefs.GetInt ("UnlockedLevel") == PlayerPrefs.GetInt ("Level"))
				PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
			mAudioSource2 = gameObject.AddComponent<AudioSource> ();
			mAudioSource2.clip = levelCompleteClip;
			mAudioSource2.Play ();

			int gamePlayCount = PlayerPrefs.GetInt("GamePlayCount");
			gamePlayCount += 1;
			PlayerPrefs.SetInt("GamePlayCount", gamePlayCount);
			
			// The prompt appears while RateUs is 0, on odd play counts from 3 up: 3, 5, 7 and so
			// on.
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				if (gamePlayCount >= 3 && gamePlayCount % 2 == 1) {
					iTween.MoveTo(dialog,iTween.Hash(
											 "y", 0f, 
											 "easeType", iTween.EaseType.easeOutBack, 
											 "loopType", iTween.LoopType.none, 
											 "time", 1f
											 ));
				}
			}
			
			if (PlayerPrefs.GetInt ("Level") < 10)
			{
				levelComplete.SetActive (true);
			}
			// On level 10 the next button is forced on, and buttonFunctions sends it to level
			// selection.
			if (PlayerPrefs.GetInt ("Level") == 10) {
				levelComplete.SetActive (true);
				nextButton.SetActive(true);
			}
			LevelCompleteObject.SetActive(true);
			textString = "You Are Victorious.";
		}
		
		int currentIndex = 0;
		
		StartCoroutine(typeText(earningTxt.GetComponent<TextMesh>(), textString, currentIndex));
		// Saves the play count and unlock changes made above.
		PlayerPrefs.Save ();
	}
	
	
	void Update()
	{

		// Buttons react on mouse release, and only when the ray from the main camera hits some
		// collider.
		myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(myRay, out hit))
		{
			if (Input.GetMouseButtonUp(0))
			{
				buttonFunctions(hit);
			}
		}
	}
	
	private void buttonFunctions(RaycastHit mhit)
	{
		// The click sound plays for any hit collider, whether it is a button or not.
		playSoundEffect (click);
		if (mhit.collider.gameObject == restartButton.gameObject)
		{
			loading.SetActive(true);
			// Resets the shot count that the level objective check compares against.
			GameConstants.bulletShot = 0;
			Application.LoadLevel ("Level_1");
		}
		if (mhit.collider.gameObject == nextButton.gameObject) {
			if (PlayerPrefs.GetInt ("Level") < 10) {
				loading.SetActive(true);
				// Advances both the saved Level and the static levelNo, which PlayerManager uses
				// to pick the path in Level_1.
				PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level") + 1);
				GameConstants.levelNo++;
				Application.LoadLevel ("Level_1");
			} else if (PlayerPrefs.GetInt ("Level") == 10) {
				Application.LoadLevel("Level Selection");
			}
		}
		
		if (mhit.collider.gameObject == mainMenuButton.gameObject)
		{
			Application.LoadLevel("Level Selection");
		}
		if (mhit.collider.gameObject == dialogYesButton.gameObject)
		{
			dialog.SetActive(false);
			AGameUtils.rateUsLink ();
			// Records the choice in RateUs, which Start checks before it shows the prompt.
			PlayerPrefs.SetInt("RateUs",GameConstants._1);
			PlayerPrefs.Save();
		}
		if (mhit.collider.gameObject == dialogNoButton.gameObject)
		{
			// No and Feedback slide the dialog down to y = -5 rather than deactivating it.
			iTween.MoveTo(dialog,iTween.Hash(
				"y", -5f, 
				"easeType", iTween.EaseType.easeInBack, 
				"loopType", iTween.LoopType.none, 
				"time", 1f
				));
		}
		if (mhit.collider.gameObject == dialogFeedBackButton.gameObject)
		{
			iTween.MoveTo(dialog,iTween.Hash(
				"y", -5f, 
				"easeType", iTween.EaseType.easeInBack, 
				"loopType", iTween.LoopType.none, 
				"time", 1f
				));
			AGameUtils.SendFeedbackMail();
		}
	}
	
	/// <summary>
	/// Appends one character after each 0.1 s wait by starting a new copy of itself for the next
	/// index, and plays the typing sound for every character except a space. It stops when the
	/// index reaches the text length, so empty text shows nothing. For "Hi", the full text shows
	/// after about 0.2 s with two sounds.
	/// </summary>
	private IEnumerator typeText(TextMesh textMesh, string text, int currentIndex)
	{
		yield return new WaitForSeconds(0.1f);
		
		if (currentIndex < text.Length)
		{
			char[] textString = text.ToCharArray();
			if (textString[currentIndex] != ' ')
			{
				playSoundEffect(typingSound);
			}
			textMesh.text += textString[currentIndex++];
			StartCoroutine(typeText(textMesh, text, currentIndex));
		}
		
	}
	
	/// <summary>
	/// All effects play as one-shots on effectAudioSource, so overlapping clips mix rather than cut
	/// each other off.
	/// </summary>
	private void playSoundEffect(AudioClip audioClip)
	{
		effectAudioSource.PlayOneShot(audioClip);
	}
}
