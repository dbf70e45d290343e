/*
 * Turns the player's view from a joystick, slowing the turn as the camera zooms in and clamping
 * pitch and yaw. Each shot counts a bullet, then raycasts from the crosshair along the view:
 * enemies take hitPower through EnemyManager, and targets go to TargetManager. Each ending stores
 * a result string under the GameOver key and loads the Game Over scene.
 */
using UnityEngine;

public class JoyStickFPSController : MonoBehaviour {

	JoyStick joyStick;
	public GameObject joyStickObject;
	private float movementSpeed = 20f;
	
	public bool testingEnable = true;
	
	public GameObject crossHair;
	private GunsManager gunManager;
	
	/** Gun Power controller */
	public float gunPowerController = 2f;

	public int playerHealth = 200;
	private int maxHealth;
	public int hitPower = 100;
	public EnemyManager enemyManager;
	public TrainController trainController;
	public TargetManager targetManager;
	/** For adding the effects */
	public HudCameraScript hudCameraScript;
	

	void Awake () {
		movementSpeed = 20f;
		maxHealth = playerHealth;
		joyStick = joyStickObject.GetComponent<JoyStick>();
		gunManager = transform.GetChild(0).GetComponent<GunsManager>();
	}
	
	// Update is called once per frame
	void Update () {
		crossHairMovement();
	}
	
	public void updatePlayerHealth(int health) {
		playerHealth = playerHealth - health;
		hudCameraScript.updateHealthBar(playerHealth, maxHealth);
		
		if(playerHealth <= 0) {
			Debug.Log("Game Over");
			gameOver();
		}
	}
	
	private void crossHairMovement() {
		movementSpeed = 20f;
		// A lower field of view means more zoom and slower turning: 15 gives 8, while the unzoomed
		// 60 keeps 20.
		if(gunManager.getCrossHairValue() <= 10f) {
			movementSpeed = 4f;
		} else if(gunManager.getCrossHairValue() <= 20f) {
			movementSpeed = 8f;
		} else if(gunManager.getCrossHairValue() <= 30f) {
			movementSpeed = 10.0f;
		} else if(gunManager.getCrossHairValue() <= 40f) {
			movementSpeed = 12.0f;
		} else if(gunManager.getCrossHairValue() <= 50f) {
			movementSpeed = 16;
		}
		
		// Joystick y pitches and x yaws; y 0.5 at speed 20 with 0.02 s per frame pitches by -0.2
		// degrees.
		transform.Rotate(joyStick.GetPosition().y * (-movementSpeed) * Time.deltaTime, joyStick.GetPosition().x * movementSpeed * Time.deltaTime, 0);
		
		//Bind player z Rotation
		if(transform.localEulerAngles.z != 0) {
			Vector3 tempV3 = transform.localEulerAngles;
			
			if(tempV3.y < 270 && tempV3.y > 220) {
				tempV3.y = 270.1f;
			}
			
			if(tempV3.y > 90 && tempV3.y < 120) {
				tempV3.y = 89.9f;
			}
			
			if(tempV3.x < 340 && tempV3.x > 240) {
				tempV3.x = 340.1f;
			}
			
			if(tempV3.x > 16 && tempV3.x < 139) {
				tempV3.x = 15.9f;
			}
			
			tempV3.z = 0f;
			transform.localEulerAngles = tempV3;
		}
	}
	
	public void rayCastDetection() {
		
		// Range is gun power times gunPowerController, so power 50 reaches 100 units.
		float p = gunManager.getSelectedGun().GetComponent<Gun>().power;
		
		Ray ray = new Ray(crossHair.transform.position, transform.TransformDirection(Vector3.forward));
		Debug.DrawRay(crossHair.transform.position, transform.TransformDirection(Vector3.forward)*gunPowerController*p);
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, p*gunPowerController)) { // note: use layers or tags to detect specific targets
			if(hit.collider.gameObject.tag == "EnemyTroop" || hit.collider.gameObject.tag == "EnemyCar") {
				
				// The hit object must have a child; it is used only for the logged distance.
				GameObject temp = hit.collider.transform.GetChild(0).gameObject;
				
				Debug.Log(hit.collider.gameObject.name + "    Distance :   "   + Vector3.Distance(hit.point, temp.transform.position));

				enemyManager.updateEnemyHealth(hitPower, hit);
			} else if(hit.collider.gameObject.tag == "Target") {
				targetManager.targetHit(hit);
				// A target hit may finish the objective and end the level at once.
				if(TargetManager.isObjectiveCompleted)
					levelCompleted();
			}
		}
	}

	public void startFire() {
		gunManager.startFire ();
		transform.parent.animation.Play ();
	}

	public void stopFire() {
		gunManager.stopFire ();
		transform.parent.animation.Stop ();
	}

	public void shoot() {
		

		//IF Bullets utilized , no need to shoot.
		if(getGun().isBulletShot) {
			return;
		}
		
		// The count goes up before the HUD update and the ray cast. The out-of-bullets check comes
		// after and skips a finished objective, so the last bullet can still complete the level.
		GameConstants.bulletShot = GameConstants.bulletShot + 1;
		gunManager.shoot ();
		rayCastDetection();

		if ((GameConstants.bulletCountForLevel <= GameConstants.bulletShot) && !TargetManager.isObjectiveCompleted) {
			gameOver();
		}
	}
	
	public Gun getGun() {
		return gunManager.getSelectedGun().GetComponent<Gun>();
	}

	public void enableScope() {
		gunManager.enableScope ();
	}

	public void levelCompleted() {
		PlayerPrefs.SetString("GameOver", "LevelComplete");
		Application.LoadLevel("Game Over");
	}

	public void gameOver() {
		PlayerPrefs.SetString ("GameOver", "Crash");
		Application.LoadLevel ("Game Over");
	}

	public void timesUp() {
		PlayerPrefs.SetString ("GameOver", "TimeUp");
		Application.LoadLevel ("Game Over");
	}

	public void toggleTrainStart() {
		trainController.isStoped = !trainController.isStoped;
	}
}
