/*
 * Picks the child group for the current level and keeps every child of that group except the last
 * as an enemy set. It counts kills against a per-level target and loads the Game Over scene when
 * the level completes. It also relays enemy sounds and player damage.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
	
	public GameObject player;
	public GameObject bullet;
	
	private int []levelKilleCount;
	
	// For enabling and disabling the attack group
	private GameObject []enemyCars;
	private GameObject []enemySets;
	private int setIndex = 0;

	/** Enemy kill count */
	private int enemyKillCount = 0;
	
	public SoundManager soundManager;
	public AudioClip enemyShootingClip;
	public AudioClip enemyBlastSoundClip;
	
	/** The player controller script to draw the player health bar */
	public PlayerController playerController;
	public GameObject explosion;
	
	// Use this for initialization
	void Start () {
		enableEnemyGroup();
		
		// Kills needed per level, indexed by GameConstants.levelNo; level 0 needs 4 and level 6
		// needs 10.
		levelKilleCount = new int []{4, 5, 6, 7, 8, 8, 10, 12, 14, 16};
	}
	
	public void updatePlayerHealth(int health) {
		soundManager.playSoundEffect(enemyShootingClip, .0f);
		playerController.updatePlayerHealth(health);
	}
	
	public void enemyShootSound() {
		soundManager.playEnemySound(enemyShootingClip);
	}
	
	public void playEnemyBlastSound() {
		soundManager.playEnemySound(enemyBlastSoundClip);
	}
	
	public void updateEnemyHealth(int health, RaycastHit hit) {
		// The hit object must carry an Enemy component, or GetComponent returns null and this call
		// throws.
		hit.transform.gameObject.GetComponent<Enemy>().UpdateLife(health);
	}
	
	private void enableEnemyGroup() {
		//Disable all the child
		for(int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(false);
			
		//Get the selected child and enable
		GameObject parentObject = transform.GetChild(GameConstants.levelNo).gameObject;
		parentObject.SetActive(true);
		
		// The group's last child is left out of enemySets.
		enemySets = new GameObject[parentObject.transform.childCount - 1];
		for(int i = 0; i < parentObject.transform.childCount - 1; i++)
			enemySets[i] = parentObject.transform.GetChild(i).gameObject;
	}
	
	
	public void updateEnemyKillCount() {
		// The pre-increment counts this kill first, so with a target of 4 the fourth call
		// completes the level.
		if((++enemyKillCount) >= levelKilleCount[GameConstants.levelNo]) {
			levelCompleted();
		}
	}
	
	public void levelCompleted() {
		// Resets the 0.2 time scale that an enemy blast may have left.
		Time.timeScale = 1f;
		PlayerPrefs.SetString("GameOver", "LevelComplete");
		Application.LoadLevel("Game Over");
	}
	
	public void enableNextSet() {
		// Hides the current set and shows the next one; after the last set the level completes.
		enemySets[setIndex++].SetActive(false);
		
		if(setIndex < enemySets.Length) {
			enemySets[setIndex].SetActive(true);
		} else {
			levelCompleted();
		}
	}
}
