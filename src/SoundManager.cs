/*
 * Plays game audio through separate effects, enemy and player sources. The shoot and target sounds
 * replace the effects source's clip and restart it, while the other sounds layer on top through
 * PlayOneShot.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public AudioClip targetHitSound;
	
	public AudioClip ambienceSounf;
	
	private AudioClip soundClip;
	
	public AudioSource bgSource;
	
	public AudioSource effectsSource;
	public AudioSource enemySource;
	public AudioSource playerSource;
	
	public void playShootSound(AudioClip shootSound) {

		effectsSource.clip = shootSound;
		
		effectsSource.Play ();
	}
	
	public void playSoundEffect(AudioClip soundClip, float delayTime){
		
		// Only one pending clip is kept. A second call before the delay runs out overwrites
		// soundClip, so both scheduled calls play the later clip.
		this.soundClip = soundClip;
		
		Invoke("playSound", delayTime);
		
	}
	
	void playSound(){
		effectsSource.PlayOneShot (soundClip);
	}
	
	public void playTargetSound() {
		effectsSource.clip = targetHitSound;
		effectsSource.Play ();
	}
	
	public void playPlayerSound(AudioClip soundClip){
		playerSource.PlayOneShot (soundClip);
	}
	
	public void playEnemySound(AudioClip soundClip){
		enemySource.PlayOneShot (soundClip);
	}
	
}
