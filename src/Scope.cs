/*
 * Adds a slow sinusoidal sway to the main camera by nudging its local x and y Euler angles every
 * frame by a sine of elapsed time scaled down by a large divisor.
 */
using UnityEngine;

public class Scope : MonoBehaviour {

	public Camera camera;
	public float swayDelayX = 3.25f;
	public float swayDelayY = 3.25f;

	private float idleX;
	private float idleY;

	public float xDivider = 4800;
	public float yDivider = 4800;

	private Ray ray;


	// Use this for initialization
	void Start () {
		// Start replaces any camera assigned in the inspector with Camera.main.
		camera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 mPos = camera.WorldToScreenPoint (transform.position);

		Debug.DrawRay(transform.position, transform.forward * 100, Color.cyan);

		// With the defaults, sin stays in -1..1, so each frame adds at most 1/4800 of a degree;
		// the offset is added to the current angle, so it builds up over frames instead of
		// replacing it.
		idleX = Mathf.Sin (Time.time * swayDelayX) / xDivider;
		idleY = Mathf.Sin (Time.time * swayDelayY) / yDivider;

		camera.transform.localEulerAngles = new Vector3(camera.transform.localEulerAngles.x + idleX, camera.transform.localEulerAngles.y + idleY, camera.transform.localEulerAngles.z);
	
	}
}
