/*
 * Drives one enemy car that chases the player: each frame it probes ahead with a 20-unit ray,
 * slows behind other cars or traffic, speeds up near the player and aims its gun at them. Inside
 * shootingRange it starts a self-restarting shoot coroutine that takes hitPower from the player on
 * every shot and spawns a bullet object. Damage arrives through UpdateLife; the first time life
 * reaches zero, the car stops shooting, runs the blast in slow motion and reports the kill to the
 * EnemyManager three parents up.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	
	public int life = 100;
	public bool isActive;
	public bool isShootingActive;
	public float shootingRange;
	public int hitPower;
	public float delayBetweenShoot;
	public bool continuousShoot;
	public bool isMoveable;
	
	private bool isDead;
	
	private hoMove movementScript;
	private float originalSpeed;

	/** For rotating the gun */
	public GameObject externalGun;
	
	/** Player Object */
	GameObject player;
	
	/** Bullet */
	private GameObject bullet;
	
	/** Particle shown when same it itself is shot */
	public GameObject shootEffect;
	
	/** The Enemy manager script */
	private EnemyManager enemyManager;
	
	private GameObject tempExplosion;
	
	private float rangeSpeed = 15f;
	public float distanceFromPlayer = 20f;
	private int slowSpeed = 5;
	
	// Use this for initialization
	void Start () {
		isDead = false;
		// Requires an EnemyManager on the great-grandparent (level group, enemy set, then this
		// car); without one this line throws.
		enemyManager = transform.parent.parent.parent.GetComponent<EnemyManager>();
		player = enemyManager.player;
		movementScript = transform.GetComponent<hoMove>();
		originalSpeed = movementScript.speed;
		tempExplosion = enemyManager.explosion;
		// Integer Random.Range excludes the maximum, so slowSpeed is 4 or 5.
		slowSpeed = Random.Range(4, 6);
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if(isDead)
			return;
		
		//Start pointer from the enemy prefab
		Ray ray = new Ray(transform.position + transform.TransformDirection(new Vector3(0f, 0.8f, 2.5f)), transform.TransformDirection(Vector3.forward));
		
		Debug.DrawRay(transform.position + transform.TransformDirection(new Vector3(0f, 0.8f, 2.5f)), transform.TransformDirection(Vector3.forward) * 20);
		
		RaycastHit hit;
		bool isBlocked = false;
		// Speed is reassigned every frame. An EnemyCar or Traffic collider within 20 units ahead
		// gives slowSpeed; otherwise being within distanceFromPlayer (20) gives rangeSpeed (15);
		// otherwise the car returns to the speed read in Start.
		if(Physics.Raycast(ray, out hit, 20f)) {
			if(hit.collider.tag == "EnemyCar" || hit.collider.tag == "Traffic") {
				movementScript.ChangeSpeed(slowSpeed);
				isBlocked = true;
			}
		}
		
		if(!isBlocked) {
			if(Vector3.Distance(player.transform.position, transform.position) < distanceFromPlayer) {
				movementScript.ChangeSpeed(rangeSpeed);
			} else {
				movementScript.ChangeSpeed(originalSpeed);
			}
		}
		
		externalGun.transform.LookAt(player.transform);
		// isShootingActive makes this start the coroutine only once each time the player enters
		// range, and the next check stops it once the player is at or beyond shootingRange.
		if(!isShootingActive && Vector3.Distance(player.transform.position, transform.position) < shootingRange) {
			fire();
		}
		
		if(isShootingActive && Vector3.Distance(player.transform.position, transform.position) >= shootingRange) {
			stopShooting();
		}
	}
	
	public void stopShooting() {
		isShootingActive = false;
		// Stopping by name works because fire starts the coroutine with the same string name.
		StopCoroutine("shoot");
	}
	
	public void fire() {
		isShootingActive = true;
		fireBullet();
		StartCoroutine("shoot");
	}
	
	IEnumerator shoot() {
		// Each cycle hides the muzzle effect after 0.5 s and then waits delayBetweenShoot, so with
		// a delay of 1 the shots come 1.5 s apart.
		yield return new WaitForSeconds(0.5f);
		shootEffect.SetActive(false);
		yield return new WaitForSeconds(delayBetweenShoot);
		fireBullet();
		if(!isDead)
			StartCoroutine("shoot");
	}
	
	
	public void fireBullet() {
		enemyManager.enemyShootSound();
		// The player loses hitPower here on every shot, before the bullet is spawned.
		player.GetComponent<PlayerController>().updatePlayerHealth(hitPower);
		shootEffect.SetActive(true);
		GameObject tempBullet = (GameObject)Instantiate(enemyManager.bullet);
		tempBullet.transform.parent = transform;
		tempBullet.transform.localPosition = externalGun.transform.localPosition;
		tempBullet.transform.LookAt(enemyManager.player.transform.position);
	}
	
	public void showParticles(GameObject particleObjectReference, Vector3 position, Quaternion rotaion) {
		GameObject tempGO = (GameObject) Instantiate(particleObjectReference, position, rotaion);
		Destroy(tempGO, 1f);
	}
	
	public void UpdateLife(int lifeVar) {
		life = life - lifeVar;
		
		// isDead makes the blast and the kill count happen once, even if hits keep arriving after
		// life is at or below zero.
		if(life <= 0) {
			stopShooting();
			if(!isDead) {
				isDead = true;
				blast();
				enemyManager.updateEnemyKillCount();
			}
		}
	}
	
	public void blast() {
		enemyManager.playEnemyBlastSound();
		movementScript.Stop();
		movementScript.enabled = false;
		Destroy(movementScript);
		// Slows the whole game to 0.2 speed; updateTimeScale sets it back to 1.
		Time.timeScale = 0.2f;
		transform.GetComponent<Animation>().Play("CarBlastAnimation");
		GameObject tempGO = (GameObject)Instantiate(tempExplosion);
		tempGO.transform.position = transform.position;
		Destroy(tempGO, 2f);
	}
	
	public void updateTimeScale() {
		Time.timeScale = 1f;
	}
	
	public void animationComplete() {
		Destroy(transform.gameObject, 1f);
	}
	
	void OnCollisionEnter(Collision collision) {
    }
}
