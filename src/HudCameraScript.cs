/*
 * Runs the in-level heads-up display. Each frame it raycasts touches and mouse clicks through
 * HudCamera onto HUD buttons, counts down the level timer, scales the time bar and picks an
 * earning tier. Start loads level time and lives from the stored "Level" preference, and must do
 * so before the countdown, because totalTime is copied from mytime there. Public methods let other
 * components consume lives, update health, play clips on one shared AudioSource and start a
 * progress bar on a touched objective. When the progress animation's event fires, the tag of the
 * stored hitObject decides which flag is set and which dialog or end sequence follows, while
 * dialogs move through iTween chains whose oncomplete callbacks call the next method here by name.
 */
using System;
using UnityEngine;

public class HudCameraScript : MonoBehaviour
{
	// Camera for Hud and GameObjects on HudLayer
	public Camera HudCamera;
	
	public  PlayerController		playerController;

	public  AudioListener			audioListener;

	public  bool					isPause;
	public  bool					gameOver;	
	
	private int fingerId = -1;
	
	/// <summary>
	/// Seconds left in the level. setLevelValues sets it per level, and gameCalculation reduces it
	/// by scaled deltaTime.
	/// </summary>
	public  float 					mytime;
	/// <summary>
	/// Fraction of time left, written to the time bar's x scale every Update. It starts as the
	/// bar's scale in the scene, not as a computed value.
	/// </summary>
	public  float 					timeBarValue;
	/// <summary>
	/// Level length copied from mytime in Start and used as the divisor for timeBarValue.
	/// </summary>
	public  float 					totalTime;
	
	public  int						lifes;
	/// <summary>
	/// Reward tier chosen from timeBarValue every frame and stored by setPrefrences.
	/// </summary>
	public  int 					earning;

    //Buttons of Ipad
	public 	GameObject				pauseButton;
	public 	GameObject				raceButton;
	public 	GameObject				breakButton;

	public 	GameObject				healthBar;
	public 	GameObject				timeBar;
	public 	GameObject				progressBar;

	public 	GameObject				lifesNumber;

	public 	GameObject				objectiveDialog;
	public 	GameObject				objectiveText;

	public 	GameObject				levelStrip;

	public AudioClip 				hornClip;
	public AudioClip 				breakClip;
	public AudioClip 				busStartClip;
	public AudioClip 				busSoundClip;
	public AudioClip 				crashSoundClip;
	public AudioClip 				lightSoundClip;
	public AudioClip 				bumpClip;
	public AudioClip 				ringCollectionClip;

	public	GameObject				blood;

	public 	GameObject				insideView;
	public 	GameObject				outsideView;
	public  bool					insideCamera = true;
	public 	GameObject				pauseMenu;
	public 	GameObject				pauseMainMenuButton;
	public 	GameObject				pauseRestartButton;
	public 	GameObject				pauseResumeButton;
	public 	GameObject				hudObj;

	public 	GameObject				checkListDialog;
	/// <summary>
	/// Resting position captured in Start. Checklist tweens aim at fixed offsets from it rather
	/// than from wherever the dialog currently sits.
	/// </summary>
	private Vector3 				checkListDialogOldPosition;

	public	bool					startPosition = false;
	public	bool					endPosition	  = false;
	public	bool					gasStation	  = false;
	public	bool					repairShop	  = false;
	public	bool					sleepStation  = false;

	private int						isListOn;

	public	GameObject				objectiveCheck;

	public 	float					direction = 1.0f;
	
	/// <summary>
	/// Starts true to match a stopped player, so the first successful brake toggle shows the moving
	/// sprite.
	/// </summary>
	bool isTrainStopped = true;

	private AudioSource  			mAudioSource;
	private AudioSource  			mAudioSource1;
	private AudioSource  			mAudioSource2;

	private bool					checkListDialogeShown = false;
		
	public  Timer 					startTimer;
	public  Timer 					endTimer;
	public  Timer 					hornTimer;
	
	private bool 					isBrakeApplied = false;
	
	public	TargetObjectives 		tObjectives;
	public 	SoundManager 			soundManager;
	
	private bool 					raceIsOn = false;
	
	private RaycastHit 				hit 			= new RaycastHit ();
	private Ray 					myRay;
	private Ray 					ray 			= new Ray();
	private Touch 					touch;
	
	/// <summary>
	/// Found by name in Start. The countdown runs only while this object exists and is active, so
	/// deactivating it in Level_0 removes the time limit there.
	/// </summary>
	private GameObject				lifeAndTimeBar;

	/// <summary>
	/// Lets one hit cost one life. consumeLife clears it and setConsumeLifeFlag sets it again.
	/// </summary>
	private bool					consumeLifeFlag = false;
		
	private float					timebarOffsetx;

	private bool					loadNextLevelAfterDelay = false;		
	private double					delayTimer;

	private bool					isBloodShown = false;
	
	private bool 					outSideCamera = false;
	
	/// <summary>
	/// Objective whose progress bar is running. While it is non-null, new progress bars are refused
	/// until hideProgressBar clears it.
	/// </summary>
	private GameObject 				hitObject;
	
	
	// flurry Analytics
	void OnApplicationQuit()
	{
		Debug.Log ("   *****   Unity3D :     OnApplicationQuit()    called");
		FlurryAgent.Instance.onEndSession();
	}
	
	void Awake( )
	{
		isTrainStopped  = true;
	}
	
	void Start () 
	{	
		Debug.Log ("Hud Camera Script");
		// Every clip in this class plays through this one added AudioSource.
		mAudioSource2 = gameObject.AddComponent<AudioSource> ();
		startTimer = new Timer ();
		endTimer = new Timer ();
		hornTimer = new Timer ();
		// Captured before any tween moves the checklist, so later show and hide targets stay the
		// same.
		checkListDialogOldPosition = checkListDialog.transform.position;
		// All three pause menu buttons share one handler, which tells them apart by sender.
		pauseResumeButton.GetComponent<DialogButton> ().TouchDown_Click_Event += new Action<GameObject> (pauseMenuButtonClicked);
		pauseRestartButton.GetComponent<DialogButton> ().TouchDown_Click_Event += new Action<GameObject> (pauseMenuButtonClicked);
		pauseMainMenuButton.GetComponent<DialogButton> ().TouchDown_Click_Event += new Action<GameObject> (pauseMenuButtonClicked);
		
		// Must run before totalTime is copied, or the bar fraction would be based on the inspector
		// value of mytime.
		setLevelValues ();
		totalTime 		= mytime;

		// gameCalculation overwrites this only while the countdown runs, so in Level_0 the bar's
		// scene scale alone decides the earning tier.
		timeBarValue 	= timeBar.transform.localScale.x;
		Debug.Log("Time Bar value "  +  timeBarValue);

		consumeLifeFlag = true;
		gameOver		= false;
		
		// Resets the stored earning at level start; setPrefrences writes the real value later.
		PlayerPrefs.SetInt("Earning", 0);

		// The sprite path is built from the stored level number. If no asset matches,
		// Resources.Load returns null and the cast leaves the sprite null.
		levelStrip.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/LevelSelection/Levels Text/l" + PlayerPrefs.GetInt("Level"), typeof(Sprite)) as Sprite;
		// Both tweens are queued at once: the strip slides in to x 0 during seconds 1 to 2, then
		// out to x -8 during seconds 2 to 3.
		iTween.MoveTo(levelStrip, iTween.Hash("x", 0, "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "delay", 1.0));
		iTween.MoveTo(levelStrip, iTween.Hash("x", -8, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",1.0, "delay", 2.0));
		
		// The progress bar's animation event ends up in progressbarFinished, which acts on
		// hitObject.
		progressBar.GetComponent<AnimationEventsScript>().progressBarFinished_Event += progressbarFinished;
		
		lifeAndTimeBar = GameObject.Find("life and time");
		
		if (Application.loadedLevelName == "Level_0") {
			lifeAndTimeBar.SetActive(false);
		}
		
	}
	

	
	void Update () {
		    // Handle touches rendered on device
		    for (int i = 0; i < Input.touchCount; ++i) {
    			// Each touch is tested on its own. A ray that hits no collider is ignored.
    			touch = Input.GetTouch(i);
		
				ray = HudCamera.ScreenPointToRay(touch.position);	

    			if (Physics.Raycast(ray, out hit)){

				     	 // Handle touch began
				        if(touch.phase == TouchPhase.Began){
							// Began and Ended are handled separately so the race button can show a
							// pressed sprite between them.
							touchBegainFunctions(hit);
						 }
						 
						 // Handle touch end
						 if(touch.phase == TouchPhase.Ended){
							 touchEndFunctions(hit);
						}
	 			}
			}
			
			//For pc
			myRay = HudCamera.ScreenPointToRay(Input.mousePosition);		
 			// The mouse path reuses the shared hit field and reacts only to a left-button release.
 			// Only this path checks isPause; touches are not filtered by it.
 			if ( Physics.Raycast( myRay, out hit )){
				if(Input.GetMouseButtonUp(0) && !isPause)
				{
					BtnFunctions(hit);					
				}
			}

		// Cleared every frame just before gameCalculation, so checkLevelCompleteFlags sees it
		// false on these calls.
		loadNextLevelAfterDelay = false;		
		gameCalculation();
		// Applied every frame, including after gameOver has frozen timeBarValue.
		timeBar.transform.localScale = new Vector3(timeBarValue,1,1);
	}
	
	private void touchBegainFunctions(RaycastHit mhit)
	{
		Debug.Log ("touch began function called");
		// Only the race button has a pressed state. The highlighted sprite stays until a touch
		// ends over this same button.
		if (mhit.collider.gameObject == raceButton.gameObject) {
			raceButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("2D/gameplay/gameplay_image/gameplay_image_bullet_1h", typeof(Sprite)) as Sprite;		
		}

	}
		private void touchEndFunctions(RaycastHit mhit)
	{
		raceIsOn = false;
		
		if (mhit.collider.gameObject == raceButton.gameObject) {
			// Firing happens on release, not on press.
			playerController.shoot ();
			raceButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("2D/gameplay/gameplay_image/gameplay_image_bullet_1", typeof(Sprite)) as Sprite;		
		}

		if (mhit.collider.gameObject == breakButton.gameObject) {
			
			// The sprite and isTrainStopped change only when the controller reports that the
			// toggle happened; a false return leaves both as they were.
			if (playerController.togglePlayerAnimation ()) {
				isTrainStopped = !isTrainStopped;
				if (isTrainStopped) {
					breakButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("2D/gameplay/gameplay_image/gameplay_image_in_1", typeof(Sprite)) as Sprite;						
				} else {
					breakButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("2D/gameplay/gameplay_image/gameplay_image_in_1h", typeof(Sprite)) as Sprite;						
				}
			}
			
		}
	}
	
	
	private void BtnFunctions(RaycastHit mhit)
	{
		// Only the pause button is handled here. Resume and the other menu buttons work through
		// DialogButton events.
		if ( mhit.collider.gameObject == pauseButton.gameObject) {
			
			
			pauseFunction ();
			Debug.Log("Paused With Leadbolt interstitial ");
				
		}
	}
	
	public void gameCalculation ()
	{
		checkLevelCompleteFlags ();
		// <Timer>
		if (!isPause && lifeAndTimeBar && lifeAndTimeBar.activeSelf ) {
			mytime = mytime - Time.deltaTime;
			if (!gameOver) {
				// The extra deltaTime subtraction puts the bar one frame ahead of mytime. With
				// totalTime 100 and 40 seconds left, the bar is about 0.4, which gives an
				// earning of 120.
				timeBarValue  = (mytime - Time.deltaTime) / totalTime;
			}
		}
		// After time runs out, gameOver stops bar updates, so the value stays at or below 0 and
		// this branch is reached again each frame until Game Over loads.
		if (timeBarValue <= 0) {
			gameOver = true;
			PlayerPrefs.SetInt("Time", 0);
			PlayerPrefs.SetString("GameOver", "TimeUp");
			
			Application.LoadLevel("Game Over");
		}
		
		
		// The tiers overlap at their edges and later checks win: 0.8 gives 150, 0.5 gives 120, 0.3
		// gives 90, and anything above 0.8 gives 200. Below 0 no tier matches and earning keeps
		// its last value.
		if (timeBarValue <= 0.8f && timeBarValue >= (0.5f)) {
			earning = 150;
		}
		if (timeBarValue <= 0.5f && timeBarValue >= (0.3f)) {
			earning = 120;
		}
		if (timeBarValue <= 0.3f && timeBarValue >= (0.0f)) {
			earning = 90;
		}
		else if(timeBarValue > 0.8f)
		{
			earning = 200;
		}
		// </Timer>
	}
	
	public void setPrefrences()
	{
		PlayerPrefs.SetInt("Earning", earning);
		// Remaining seconds are truncated, so 37.9 is stored as 37.
		PlayerPrefs.SetInt("Time", (int) mytime);		
		PlayerPrefs.SetString("GameOver", "LevelComplete");
	}
	
	public void updateHealthBar(int currentValue, int totalValue)
	{
		// The blood flash runs on every call, even when a negative value skips the bar update.
		showBlood();
		if (currentValue >=0) {

			// Float division gives the fill fraction; 3 of 5 scales the bar to 0.6.
			float val = (1.0f * currentValue)/(1.0f*totalValue);

			healthBar.transform.localScale = new Vector3 (val, 1, 1);		
		}
	}
	
	private void showBlood()
	{
		// The flag stops overlapping calls from queueing another Invoke while the flash is
		// visible. hideBlood clears it 0.02 seconds later.
		if (!isBloodShown) {
			isBloodShown = true;
			blood.SetActive(true);
			
			Invoke("hideBlood", 0.02f);
		}
	}
	
	private void hideBlood()
	{
		isBloodShown = false;
		blood.SetActive (false);
	}
	
	public void loadNextLevel ()
	{
	
     	Application.LoadLevel("Game Over");		
	}
	
	public void truckStartAnimation()
	{
		Debug.Log ("Start Animation of Truck");
		
		startTimer.StartTimer ();

         enableStartObjects(false);

	}
	
	public void enableStartObjects(bool enable) {	
		hudObj.SetActive (enable);
	}
	
	public void animateTruckForEnd(){
	}
	
	/// <summary>
	/// Hides both views, disables the HUD camera and the HUD, saves the level-complete result, then
	/// starts endTimer. animate2Truck performs the same steps.
	/// </summary>
	public void animateTruck()
	{
		insideView.SetActive (false);
		outsideView.SetActive (false);
		insideCamera = false;
		HudCamera.enabled = false;
		hudObj.SetActive (false);
		// Prefs are written before endTimer starts, so the saved time and earning are the values
		// at the moment the end point finished.
		setPrefrences ();
		endTimer.StartTimer ();
	}

	public void animate2Truck()
	{
		insideView.SetActive (false);
		outsideView.SetActive (false);
		insideCamera = false;
		HudCamera.enabled = false;
		hudObj.SetActive (false);
		setPrefrences ();
		endTimer.StartTimer ();
	}
	
	public void checkLevelCompleteFlags()
	{
		if (loadNextLevelAfterDelay) {
			setPrefrences();
		}
	}


	
	public void playHorn ()
	{
		mAudioSource2.PlayOneShot (hornClip);
	}

	public void playCrashSound(){
		mAudioSource2.PlayOneShot (crashSoundClip);

	}

	public void playLightSound(){
		mAudioSource2.PlayOneShot (lightSoundClip);

	}
	public void playRingCollectionSound()
	{
		mAudioSource2.PlayOneShot (ringCollectionClip);
	}
	
	public void stopHorn ()
	{
		mAudioSource2.Stop ();
	}
	
	public void playBusStart()
	{
	}
	
	public void playBreakSound()
	{
		// isBrakeApplied is only ever set and never cleared in this class, so the brake clip and
		// the hornTimer start happen once per instance.
		if(isBrakeApplied)
			return;
		
		isBrakeApplied = true;
		
		mAudioSource2.PlayOneShot (breakClip);
		hornTimer.StartTimer ();
	}
	
	public void playBusSound()
	{
	}
	
	public void stopBusSound()
	{
	}
	
	public void consumeLife ()
	{
		
		
		// One crash costs one life. The flag is cleared here and set again when the last pulse
		// tween completes, about 1.2 seconds later (four 0.3-second steps).
		if(consumeLifeFlag)
		{
			playCrashSound();
			lifes--;
			consumeLifeFlag = false;
			
			//pulse lifesNumber
			iTween.ScaleTo(lifesNumber, iTween.Hash("x", 0.2, "y", 0.2, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",0.3));
			iTween.ScaleTo(lifesNumber, iTween.Hash("x", 0.1, "y", 0.1, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",0.3, "delay", 0.3));
			iTween.ScaleTo(lifesNumber, iTween.Hash("x", 0.2, "y", 0.2, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",0.3, "delay", 0.6));
			iTween.ScaleTo(lifesNumber, iTween.Hash("x", 0.1, "y", 0.1, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",0.3, "delay", 0.9, "oncomplete", "setConsumeLifeFlag", "oncompletetarget", gameObject));
			
			// Level_0 sets the flag again at once, so every call there costs a life.
			if (Application.loadedLevelName == "Level_0") {
				setConsumeLifeFlag();
			}
		}
	}
	
	public void setConsumeLifeFlag()
	{
		consumeLifeFlag = true;
	}
	
	
	private void startFunction()
	{
		playBusStart();
		playBusSound();
	}


	public void pauseFunction()
	{
		
		// Mutes the AudioSource reached through the listener's legacy audio property.
		audioListener.audio.mute = true;
		
		
		// Freezes Time.deltaTime, which also stops the countdown in gameCalculation.
		Time.timeScale = 0;
		isPause = true;	
		
		hudObj.SetActive(false);
		pauseMenu.SetActive(true);
		
		// An open checklist is tweened back down when the pause menu appears.
		if (checkListDialogeShown) {
			hideCheckListDialog();
		}

	}
	
	public void resumeFunction()
	{
		
		Time.timeScale = 1;
		
		
		audioListener.audio.mute = false;
		isPause = false;			
		
		hudObj.SetActive(true);
		pauseMenu.SetActive(false);	
		
		
		// Resuming always re-enables life loss, even if the pulse tween has not completed.
		setConsumeLifeFlag();
		
	}
	
	public void pauseMenuButtonClicked(GameObject sender)
	{
		// Resuming first restores Time.timeScale to 1. timeScale carries over between scenes, so a
		// newly loaded scene would otherwise start frozen.
		resumeFunction ();
		if (sender == pauseRestartButton) {
			// Restart always loads Level_1, whichever scene is current.
			Application.LoadLevel ("Level_1");
		} else if (sender == pauseMainMenuButton) {
			Application.LoadLevel ("Main Menu");
		}
	}
	
	/*******************************************************************************/
	//	Target Objective Dialogs
	//////////////////////////////////////////////////////	

	public void showLoadingDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/Loading", typeof(Sprite)) as Sprite;
		// When the rise finishes, iTween calls hideObjectiveBar by name, which starts the dialog
		// chain.
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
	}

	public void showStartDialog1()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/Loading", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
	}
	
	public void showUnloadingDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/Unloading", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
		
		// Unlike the numbered unloading dialogs, this one raises the checklist and does not hide
		// the HUD or start endTimer.
		showCheckListDialog();
		Debug.Log ("animating truck and then loading next scene in 15 seconds");
		
		animateTruckForEnd();
		
	}
	
	public void show1UnloadingDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/Unloading", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
		
		Debug.Log ("animating truck and then loading next scene in 15 seconds");
		
		animateTruck();
		
	}

	public void show2UnloadingDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/Unloading", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
		
		Debug.Log ("animating truck and then loading next scene in 15 seconds");
		
		animate2Truck();
		
	}
	
	public void showGasStationDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/GasStation", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
		
		showCheckListDialog();
	}
	
	public void showSleepingDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/SleepingPoint", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
		showCheckListDialog();
	}
	
	public void showRepairDialog()
	{
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/RepairShop", typeof(Sprite)) as Sprite;
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
		
		showCheckListDialog();
	}
	
	public void hideObjectiveBar()
	{
		objectiveCheck.SetActive(false);
		// The chain continues: after a 1-second hold the dialog drops 5, then showNextObjective
		// raises it, hideNextObjective lowers it, and resetObjective restores the default sprite
		// and text. Each step offsets from the dialog's position at call time, so the moves cancel
		// out only if each one finishes before another starts.
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y-5), "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",1.0, "delay", 1.0, "oncomplete", "showNextObjective", "oncompletetarget", gameObject));
	}
	
	public void showCheckListDialog()
	{
		// Targets are absolute, measured from the saved position: after 3.5 seconds the checklist
		// rises to 5 above it, and the hide then moves it to 5 below it before hideDetectedObject
		// runs.
		iTween.MoveTo(checkListDialog, iTween.Hash("y", (checkListDialogOldPosition.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "delay", 3.5f, "time",1.0, "oncomplete", "hideCheckListDialog", "oncompletetarget", gameObject));
		checkListDialogeShown = true;
	}
	
	public void  hideCheckListDialog()
	{
		checkListDialogeShown = false;
		iTween.MoveTo(checkListDialog, iTween.Hash("y", (checkListDialogOldPosition.y-5), "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",1.0, "delay", 1.0, "oncomplete", "hideDetectedObject", "oncompletetarget", gameObject));
	}
	
	public void hideDetectedObject ()
	{
		
		// hitObject may already have been cleared by hideProgressBar, in which case nothing is
		// hidden.
		if (hitObject != null) {
			hitObject.SetActive (false);
		}
	}
	
	public void showProgressBar(GameObject hit)
	{
		Debug.Log ("showProgressBar");
		
		// Only one objective can be in progress at a time; a call while hitObject is set is
		// ignored.
		if (hitObject == null) {
			progressBar.SetActive(true);
			progressBar.animation.Play("ShowProgress");
			hitObject = hit;
			Debug.Log ("fab.... ");
		}
		
	}

	
	
	//-- Progress event
	public void showObjectiveComplete()
	{
		objectiveCheck.SetActive(true);
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideObjectiveBar", "oncompletetarget", gameObject));
	}
	
	public void showNextObjective()
	{
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y+5), "easeType", iTween.EaseType.easeOutBack, "loopType", "none", "time",1.0, "oncomplete", "hideNextObjective", "oncompletetarget", gameObject));
	}
	
	public void hideNextObjective()
	{
		iTween.MoveTo(objectiveDialog, iTween.Hash("y", (objectiveDialog.transform.position.y-5), "easeType", iTween.EaseType.easeInBack, "loopType", "none", "time",1.0, "oncomplete", "resetObjective", "oncompletetarget", gameObject));

	}
	
	public void resetObjective()
	{
		
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/Dialogs/objective", typeof(Sprite)) as Sprite;
		// Expects a TextMesh on the first child and resets it to a fixed message for the next
		// objective.
		objectiveDialog.transform.GetChild(0).GetComponent<TextMesh>().text = "Current Objective Achieved";	
	}
	
	public void progressbarFinished(GameObject sender)
	{
		// Dispatches on the tag of the object stored by showProgressBar. An unmatched tag sets no
		// flag but still reaches hideProgressBar.
		if (hitObject.tag == "startPosition") {
			
			startPosition = true;
			hitObject.SetActive(false);
			
			showObjectiveComplete();

		}
		else if (hitObject.tag == "startPosition1") {
			Debug.Log ("Start Position 1 hit");
			startPosition = true;
			hitObject.SetActive(false);
			// This start point skips the objective dialog and starts the truck sequence instead.
			truckStartAnimation();
		}

		else if (hitObject.tag == "endPosition") {
			Debug.Log ("Ending tag hit");
			
			endPosition = true;
			hitObject.SetActive(false);
			
			// Results are saved here, but unlike endPosition1 and endPosition2, no HUD teardown or
			// endTimer start follows.
			setPrefrences();
			
			animateTruckForEnd();

		}
		else if (hitObject.tag == "endPosition1") {
			Debug.Log ("Ending tag 1 hit");
			
			endPosition = true;
			hitObject.SetActive(false);
			show1UnloadingDialog();
		}
		else if (hitObject.tag == "endPosition2") {
			Debug.Log ("Ending tag 2 hit");
			
			endPosition = true;
			hitObject.SetActive(false);
			show2UnloadingDialog();

		}
		
		else if (hitObject.tag == "gasStation") {

			gasStation = true;
			hitObject.SetActive(false);			
			showObjectiveComplete();
		}
		else if (hitObject.tag == "repairShop") {
			
			repairShop = true;			
			hitObject.SetActive(false);
			showObjectiveComplete();
		}
		else if (hitObject.tag == "sleepingPosition") {
			
			sleepStation = true;			
			hitObject.SetActive(false);
			showObjectiveComplete();
		}
		
		// Runs for every tag and clears hitObject so the next progress bar can start.
		hideProgressBar();
	}
	
	public void hideProgressBar()
	{
		progressBar.SetActive(false);
		progressBar.animation.Stop();		
		
		hitObject = null;
	}

	
	private void setLevelValues()
	{
		// GetInt returns 0 when no Level key is stored, which selects the 400-second, 1000-life
		// setup. Values outside 0 to 15 leave the inspector's mytime and lifes unchanged.
		switch(PlayerPrefs.GetInt("Level"))
		{

		case 0:
			mytime	= 400;
			lifes	= 1000;
			break;
		case 1:
			mytime	= 100;
			lifes	= 5;
			break;
		case 2:
			mytime	= 110;
			lifes	= 5;
			break;
		case 3:
			mytime	= 120;
			lifes	= 5;
			break;
		case 4:
			mytime	= 120;
			lifes	= 5;
			break;
		case 5:
			mytime	= 130;
			lifes	= 4;
			break;
		case 6:
			mytime 	= 200;
			lifes	= 4;
			break;
		case 7:
			mytime	= 220;
			lifes	= 4;
			break;
		case 8:
			mytime	= 230;
			lifes	= 4;
			break;
		case 9:
			mytime	= 230;
			lifes	= 3;
			break;
			
		case 10:
			mytime	= 250;
			lifes	= 3;
			break;
			
		case 11:
			mytime	= 130;
			lifes	= 3;
			break;
			
		case 12:
			mytime	= 150;
			lifes	= 3;
			break;
			
		case 13:
			mytime	= 180;
			lifes	= 2;
			break;
			
		case 14:
			mytime	= 200;
			lifes	= 2;
			break;

		case 15:
			mytime  = 200;
			lifes	= 2;
			break;

		}
	}
}
