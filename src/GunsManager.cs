/*
 * Treats each child as a gun, activates only the one at GameConstants.gunIndex and caches its Gun
 * for later calls. It switches between crosshair and scope view and keeps the HUD text showing
 * shots fired over the level total. It forwards fire and hit detection to the gun and to
 * JoyStickFPSController.
 */
using UnityEngine;

public class GunsManager : MonoBehaviour {

	private GameObject []guns;
	private Gun gun;
	public GameObject scopeButton;
	public GameObject gunParticles;
	public GameObject crossHair;
	public GameObject scope;
	public Camera crossHairCamera;
	private bool isScopeEnable;
	public SoundManager sManager;
	public GameObject bulletShots;
	public GameObject zoomLever;
	public JoyStickFPSController joyStickFpsController;
	
	void Awake () {
		
		// Resetting the shot counter here makes each scene start at 0 shots.
		GameConstants.bulletShot = 0;
		
		//Enable the Gun based on user selected gun.
		guns = new GameObject[transform.childCount];
		for(int i = 0; i < transform.childCount; i++) {
			guns[i] = transform.GetChild(i).gameObject;
			guns[i].SetActive(false);
		}
		
		guns[GameConstants.gunIndex].SetActive(true);
		gun = guns[GameConstants.gunIndex].GetComponent<Gun>();
		
		//Set the scope to Initial setup
		isScopeEnable = false;
		
		// The scope button appears only for guns marked isScoped.
		scopeButton.SetActive(gun.isScoped);
		
		//Update the bullet shoot count based on level bullet count
		bulletShots.GetComponent<TextMesh> ().text = GameConstants.bulletShot + "/" + GameConstants.bulletCountForLevel;
	}
	
	public GameObject getSelectedGun() {
		return guns[GameConstants.gunIndex];	
	}
	
	public void enableScope() {

		// Turning the scope on needs a scoped gun and hides the gun's first child. Turning it off
		// restores field of view 60, sets the zoom lever's y to 0, and shows the crosshair and
		// that child again.
		if (!isScopeEnable) {
			if(gun.isScoped) {
				isScopeEnable = true;
				crossHair.SetActive(false);
				scope.SetActive(true);
				gun.transform.GetChild(0).gameObject.SetActive(false);
			}
		} else {
			crossHairCamera.fieldOfView = 60f;
			Vector3 tempVector = zoomLever.transform.localPosition;
			tempVector.y = 0;
			zoomLever.transform.localPosition = tempVector;
			isScopeEnable = false;
			crossHair.SetActive(true);
			scope.SetActive(false);
			gun.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	public bool getScopeStatus() {
		return isScopeEnable;
	}

	public float getCrossHairValue() {
		return crossHairCamera.fieldOfView;
	}

	/// <summary>
	/// Gets the scope power.
	/// </summary>
	/// <returns>The scope power.</returns>
	public float getScopePower() {
		return gun.scopePower;
	}
	
	public void shoot() {
		sManager.playShootSound(gun.getAudioClip());
		// Read after JoyStickFPSController.shoot has incremented the counter, so the text shows,
		// for example, 3/10 after the third shot.
		bulletShots.GetComponent<TextMesh> ().text = GameConstants.bulletShot + "/" + GameConstants.bulletCountForLevel;
	}
	
	public bool isInShoot() {
		return gun.isBulletShot;
	}

	public void startFire() {
		gun.fire ();
	}

	public void stopFire() {
		gun.stopFire ();
	}

	public void shootRayCastToEnemy() {
		joyStickFpsController.rayCastDetection ();
	}

}
