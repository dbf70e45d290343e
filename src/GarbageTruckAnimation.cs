/*
 * Animates a truck in three stages that Update runs in order using Time.deltaTime. First the
 * lifter rotates down until its x angle is 270 or less. Then the shutter rotates until its angle
 * lies between 100 and 331. Finally the body rotates down until its angle is 300 or less. Start
 * arms all three flags, so the sequence begins at once, and the public methods set a stage's flag
 * again.
 */
using UnityEngine;

public class GarbageTruckAnimation : MonoBehaviour {

	public GameObject lifter,shutter,body;
	/// <summary>
	/// Rotation speeds in degrees per second for each stage.
	/// </summary>
	public float lifterAngle,shutterAngle,truckBodyAngle;
	private bool lowerLifterStand,lifterStandLowered,lowerShutter,shutterLowered,lowerTruckBody,truckBodyLowered;
	// Use this for initialization
	void Start () {
		lowerLifterStand = true;
		lowerShutter = true;
		lowerTruckBody = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (lowerLifterStand) {
			float angle = - Time.deltaTime * lifterAngle;
			if (lifter.transform.rotation.eulerAngles.x > 270)
				lifter.transform.Rotate (Vector3.right, angle);
			else {
				lowerLifterStand = false;
				lifterStandLowered = true;
			}
		} else if (lifterStandLowered && lowerShutter) {
			float closeShutter = Time.deltaTime * shutterAngle;
			Debug.Log ("Shutter Angle : " + shutter.transform.eulerAngles.x);
			if (shutter.transform.rotation.eulerAngles.x < 100 || shutter.transform.rotation.eulerAngles.x > 331)
				shutter.transform.Rotate (Vector3.right, closeShutter);
			else {
				lowerShutter = false;
				shutterLowered = true;
			}
		} else if (lowerTruckBody || shutterLowered) {
			float truckBodyLower = - Time.deltaTime * truckBodyAngle;
			Debug.Log ("TruckBody Angle : " + body.transform.eulerAngles.x);
			if(body.transform.rotation.eulerAngles.x > 300)
				body.transform.Rotate(Vector3.right,truckBodyLower);
			else{
				truckBodyLowered = true;
			}
		}
	}

	public void lowerTrashCanStand()
	{
		this.lowerLifterStand = true;
	}

	public void openShutter()
	{
		this.lowerShutter = true;
	}

	public void lowerTrucksBody()
	{
		this.lowerTruckBody = true;
	}

}
