/*
 * Flashes a siren by swapping which of the blue and red lights is active every 0.2 s, starting
 * with blue on, through a coroutine that restarts itself.
 */
using UnityEngine;
using System.Collections;

public class PoliceLightSiren : MonoBehaviour {
	public GameObject blueLight,redLight;
	private float delayTime;
	// Use this for initialization
	void Start () {
		delayTime = 0.2f;
		blueLight.SetActive (true);
		redLight.SetActive(false);
		StartCoroutine ("lightShifting");	
	}

	IEnumerator lightShifting()
	{
		yield return new WaitForSeconds (delayTime);
		blueLight.SetActive (redLight.activeSelf);
		redLight.SetActive (!redLight.activeSelf);
		StartCoroutine ("lightShifting");	
	}

}
