using UnityEngine;
using System.Collections;

/// <summary>
/// Gun.
/// This is the script for gun piceces.
/// 
/// Methods :
///     Start : This Method is default method which is called before the 
///             first frame update.
///     fire:   This method called when  the player clicks on fire button
///             for the first time.
/// 
/// </summary>
public class Gun : MonoBehaviour {
	
	/// <summary>
	/// The power.
	/// </summary>
	public float power;
	
	/// <summary>
	/// The accuracy.
	/// </summary>
	public float accuracy;
	
	/// <summary>
	/// The fire rate.
	/// </summary>
	public float fireRate;
	
	/// <summary>
	/// Maganize capacity.
	/// </summary>
	public int magazineCapacity = 10;
	
	/// <summary>
	/// The sfx clip.
	/// </summary>
	public AudioClip aClip;
	
	/// <summary>
	/// The reload clip.
	/// </summary>
	public AudioClip reloadClip;
	
	/// <summary>
	/// The scope power.
	/// </summary>
	public float scopePower;
	
	/// <summary>
	/// The bullet shots.
	/// </summary>
	private int bulletShots;
	
	/// <summary>
	/// The muzzle position for creating particles
	/// for (eg: gun smoke).
	/// </summary>
	public Transform muzzlePosition;
	
	/// <summary>
	/// The gun manager.
	/// </summary>
	private GunsManager gManager;
	
	/// <summary>
	/// The is scoped.
	/// </summary>
	public bool isScoped;

	/// <summary>
	/// Guards fire and stopFire so the animation is only started or stopped on a state change.
	/// </summary>
	private bool isShooting;

	public GameObject catridge;
	public GameObject cartridgePosition;
	private Animation gunAnimation;
	public bool isBulletShot;
	private GameObject fireParticles;
	
	void Awake() {
		bulletShots = 0;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		isBulletShot = false;
		gManager = transform.parent.gameObject.GetComponent<GunsManager>();
	}

	/// <summary>
	/// Fire this instance.
	/// This method called when player clicks
	/// on fire button.
	/// </summary>
	public void fire() {
		if (!isShooting) {
			isShooting = true;
			// Gun animation plays at 1.5x; shoot is reached through this animation rather than
			// directly.
			transform.animation["GunAnimation"].speed = 1.5f;
			transform.animation.Play ();
		}

	}

	public void stopFire() {
		if (isShooting) {
			isShooting = false;
			transform.animation.Stop ();
		}

	}

	/// <summary>
	/// Spawns muzzle particles and an ejected cartridge, then hit-tests through the FPS controller.
	/// </summary>
	public void shoot() {
		Debug.Log ("Shoot Called");
		gManager.sManager.playShootSound(aClip);
		fireParticles = ((GameObject)Instantiate (gManager.gunParticles));
		fireParticles.transform.parent = transform;
		fireParticles.transform.position = muzzlePosition.position;
		fireParticles.transform.rotation = muzzlePosition.rotation;

		GameObject cartridgeObject = ((GameObject)Instantiate (catridge));

		cartridgeObject.transform.parent = transform;
		cartridgeObject.transform.localPosition = cartridgePosition.transform.localPosition;
		cartridgeObject.transform.localRotation = cartridgePosition.transform.localRotation;

		gManager.shootRayCastToEnemy ();
		// Muzzle particles live for only 0.05 s.
		StartCoroutine (removeParticle (fireParticles));
	}
	
	/// <summary>
	/// Clears isBulletShot after the given delay; while it is true, JoyStickFPSController.shoot
	/// ignores shots.
	/// </summary>
	IEnumerator gunCoolDown(float time) {
		yield return new WaitForSeconds (time);
		isBulletShot = false;
	}
	
	public void enableShoot(bool isShoot) {
	}
	
	IEnumerator removeParticle(GameObject obj) {
		yield return new WaitForSeconds(0.05f);
		Destroy(obj);
	}
	
	public AudioClip getAudioClip() {
			return aClip;
	}
}
