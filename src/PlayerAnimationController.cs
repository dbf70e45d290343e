using UnityEngine;

/// <summary>
/// Plays the player's lean-out and sit-in clips, flashes the muzzle particles and poses the arm.
/// </summary>
public class PlayerAnimationController : MonoBehaviour {

	public string getOutClip = "GetOut";
	public string getInClip = "GetIn";
	public string armClip = "Arm";
	public GameObject fireParticles;

	public void runGetOutAnimation () {
		animation.Play (getOutClip);
	}

	public void runGetInsideAnimation () {
		animation.Play (getInClip);
	}

	public void showFireParticles () {
		fireParticles.SetActive (true);
		Invoke ("hideFireParticles", 0.1f);
	}

	void hideFireParticles () {
		fireParticles.SetActive (false);
	}

	// t runs from 0 to 1 over the arm clip.
	public void setArmAnimation (float t) {
		animation [armClip].normalizedTime = t;
	}
}
