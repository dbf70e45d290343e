/*
 * Logs the name of each non-null collider that collides with this object.
 */
using UnityEngine;

public class CalvorioGenericScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.collider != null) {
			Debug.Log ("OnCollisions " + col.collider.name);
		}
	}
}
