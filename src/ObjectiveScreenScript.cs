/*
 * Runs the objective screen before play. The scene starts at quarter speed; enableObjectiveScreen
 * restores normal speed and shows the current level's objective text with the play and back
 * buttons wired up. Play hides this object and activates the player, enemies, 2D environment and
 * set shifter, while back loads the GunSelection scene. On Android and iOS, analytics close on
 * pause or quit and reopen on resume.
 */
using UnityEngine;

public class ObjectiveScreenScript : MonoBehaviour {
	
	public GameObject enemy;
	public GameObject enviroment2d;
	public GameObject player ;
	public GameObject setShifter;
	public GameObject ObjectiveScreen;
	public GameObject backButton;
	public GameObject playButton;
	
	private int []recomendedGun;
	private string []levelObjectiveText;
	public TextMesh objectiveText;
	public TextMesh bulletCount;
	
	public SpriteRenderer gunImage;
	
	public AudioSource audioSource;
	public AudioClip clickSound;
	
	public AudioClip trainHorn;
	
	public SoundManager soundManager;
	
	void OnApplicationQuit() {
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
			AGameUtils.closeAnalytics();
		}
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (pauseStatus) {
				AGameUtils.closeAnalytics();
			} else {
				AGameUtils.initAnalytics();
			}
		}
	} 
	
	// Use this for initialization
	void Start () {
		
		// The banner call is skipped when the stored preference equals 1.
		if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) != 1) {
			MoPubAds.hideBanner(true);
		}
		
		
		
		Time.timeScale = 0.25f;
		recomendedGun = new int[] {1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 5, 6};
	
		// Indexed by GameConstants.levelNo, so it covers levels 0 to 9.
		levelObjectiveText = new string[] {
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars",
		"Destroy All Chasing Enemy Cars", 
		"Destroy All Chasing Enemy Cars"
		};
		
	}
	
	private void enableScreen() {
		ObjectiveScreen.SetActive(true);
			
		objectiveText.text = levelObjectiveText[GameConstants.levelNo];
			
		// Handlers are added with +=, so each call to enableScreen adds another subscription, and
		// one tap then runs the handler once for each.
		playButton.GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(beginButtonClicked);
		backButton.GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(backButtonClicked);
	}
	
	public void enableObjectiveScreen() {
		Time.timeScale = 1f;
		// Schedules enableScreen through Invoke rather than calling it directly.
		Invoke("enableScreen", 0.0f);
	}
	
	public void backButtonClicked(GameObject sender) {
		audioSource.PlayOneShot(clickSound);
		Application.LoadLevel("GunSelection");
	}
	
	public void beginButtonClicked(GameObject sender) {
		audioSource.PlayOneShot(clickSound);
		transform.gameObject.SetActive(false);

		player.SetActive(true);
		enemy.SetActive(true);
		enviroment2d.SetActive(true);
		setShifter.SetActive(true);
	}
	
	public void playHornSound() {
		soundManager.playSoundEffect(trainHorn, 0.0f);
	}

}
