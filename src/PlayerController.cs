/*
 * Controls the player on an hoMove path. Start enables the set-shifter object that matches levelNo
 * 5 to 9 and subscribes to the path-end event, which ends the level as LevelComplete.
 * togglePlayerAnimation moves the player out of or back inside the window, with a 3 s lock after
 * each switch. Shots, either single or repeated at firePerSecond, raycast from the crosshair along
 * objectForRotation's forward axis and damage the Enemy found above a hit tire or car collider.
 * Damage lowers health, updates the HUD bar and ends the game as Crash once health drops below
 * zero.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	public GameObject crossHairCam;
	public PlayerAnimationController playerAnimationController;
	public HudCameraScript hudCameraScript;
	public GameObject crossHair;
	public int shootRange;
	public int bulletHitPower;
	/// <summary>
	/// Multiplies shootRange to give the raycast length; a range of 10 reaches 500 units.
	/// </summary>
	private int powerController = 50;
	public EnemyManager enemyManager;
	private int firePerSecond;
	private bool isOutside = false;
	private bool isAnimationRunning = false;
	/// <summary>
	/// Starting health, also copied into maxHealth for the HUD bar ratio.
	/// </summary>
	private int playerHealth = 300;
	private int maxHealth;
	public GameObject[] setShifters;
	public GameObject bulletImpactParticle;
	public GameObject objectForRotation;
	public SoundManager soundManager;
	public AudioClip shootingSound;
	void OnApplicationQuit(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log ("   *****   Unity3D :     OnApplicationQuit()    called");
			AGameUtils.closeAnalytics ();
		}
	}
	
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
		maxHealth = playerHealth;
		firePerSecond = 2;

		// Every shifter starts hidden, and levels 5 to 9 each enable one in array order, so those
		// levels need at least five elements.
		for(int i=0;i<setShifters.Length;i++)	setShifters[i].SetActive(false); 
		switch(GameConstants.levelNo)
		{
		case 5:
			setShifters[0].SetActive(true);
			break;
		case 6:
			setShifters[1].SetActive(true);
			break;
		case 7:
			setShifters[2].SetActive(true);
			break;
		case 8:
			setShifters[3].SetActive(true);
			break;
		case 9:
			setShifters[4].SetActive(true);
			break;
		}
		// pathCompleted ends the level when the hoMove path finishes.
		transform.GetComponent<hoMove>().pathEndEvent += pathCompleted;
	}

	public void startFire()
	{
		// Started by name so that stopFire can stop it by name.
		StartCoroutine ("fire");
	}

	public void stopFire()
	{
		StopCoroutine("fire");
	}

	/// <summary>
	/// Fires once, waits 1/firePerSecond seconds (0.5 s with the value 2 set in Start) and then
	/// restarts itself by name, so StopCoroutine("fire") halts the loop. Unlike shoot, it does not
	/// check isOutside.
	/// </summary>
	IEnumerator fire()
	{
		soundManager.playPlayerSound (shootingSound);
		playerAnimationController.showFireParticles ();
		rayCastDetection ();
		yield return new WaitForSeconds (1/(float)(firePerSecond));
		StartCoroutine ("fire");
	}

	public void shoot()
	{
		// Single shots count only while the player is outside.
		if (isOutside) {
			soundManager.playPlayerSound (shootingSound);
			playerAnimationController.showFireParticles ();
			rayCastDetection ();
		}
	}

	/// <summary>
	/// Animation control for playerAnimationController
	/// </summary>
	private void getOutOfWindow()
	{
		crossHairCam.SetActive (true);
		playerAnimationController.runGetOutAnimation ();
	}
	
	private void getInsideWindow()
	{
		crossHairCam.SetActive (false);
		playerAnimationController.runGetInsideAnimation ();
	}

	/// <summary>
	/// While a switch is still inside its 3 s lock, returns false and does nothing. Otherwise it
	/// starts the switch, flips isOutside at once and returns true.
	/// </summary>
	public bool togglePlayerAnimation()
	{
		if (isAnimationRunning) {
			return false;		
		}
		isAnimationRunning = true;
		if (isOutside) {
			getInsideWindow();
		}
		else {
			getOutOfWindow();
		}
		isOutside = !isOutside;
		Invoke ("checkIfAnimationCompleted", 3f);
		return true;
	}

	private void checkIfAnimationCompleted()
	{
		isAnimationRunning = false;
	}

	public void rayCastDetection()
	{
		Ray ray;
		RaycastHit hit;
		// The ray starts at the crosshair and points along objectForRotation's forward axis, with
		// length shootRange × powerController.
		ray = new Ray(crossHair.transform.position,objectForRotation.transform.TransformDirection(Vector3.forward));
		Debug.DrawRay (crossHair.transform.position, objectForRotation.transform.TransformDirection (Vector3.forward) * shootRange * powerController);

		if (Physics.Raycast (ray,out hit, shootRange*powerController)) {
			GameObject hitObject;
			float distance;
			hitObject = hit.collider.transform.gameObject;
			// The distance from the hit point to the hit object's origin is only logged.
			distance = Vector3.Distance(hit.point,hitObject.transform.position);
			Debug.Log(hit.collider.gameObject.name+"    Distance :   "+distance) ;
			shootOnThing(hit);
		}
	}

	public void updatePlayerHealth(int health)
	{
		// The argument is damage: 300 minus 310 gives -10 and ends the game, while a result of
		// exactly 0 does not.
		playerHealth -= health;
		hudCameraScript.updateHealthBar(playerHealth,maxHealth);
		if (playerHealth < 0) {
			gameOver();		
		}
	}
		

	private void gameOver()
	{
		Debug.Log ("Game Over");
		// GameOverScript reads this string to pick the crash panel.
		PlayerPrefs.SetString ("GameOver", "Crash");
		Application.LoadLevel ("Game Over");
	}

	private void shootOnThing(RaycastHit hit)
	{
		Enemy enemy = null;
		int bulletHitPower = this.bulletHitPower;
		// Tire colliders sit three levels below the Enemy component and deal a fixed 500; car
		// colliders sit two levels below and deal bulletHitPower. Any other tag does no damage.
		if (hit.collider.gameObject.tag == "EnemyTire") {
			Debug.Log("Enemy Tire hit");
			enemy = hit.collider.gameObject.transform.parent.parent.parent.gameObject.GetComponent<Enemy>();
			bulletHitPower = 500;
		}
		else if (hit.collider.gameObject.tag == "EnemyCar") {
			Debug.Log("Enemy Car hit");
			enemy = hit.collider.gameObject.transform.parent.parent.gameObject.GetComponent<Enemy>();
		}
		if (enemy) {
			enemy.showParticles (bulletImpactParticle, hit.point, transform.localRotation);
			enemy.UpdateLife (bulletHitPower);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		Debug.Log ("PlayerController: OnTriggerEnter " + other.collider.gameObject.name);
		// Each SetShifter trigger reached makes the enemy manager enable its next set.
		if (other.collider.gameObject.tag == "SetShifter") {
			enemyManager.enableNextSet();		
 		}
	}

	void pathCompleted(GameObject sender)
	{
		// Restores the normal time scale before the scene change.
		Time.timeScale = 1;
		PlayerPrefs.SetString ("GameOver", "LevelComplete");
		Application.LoadLevel ("Game Over");
	}

}
