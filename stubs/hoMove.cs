// Stand-in for the hoMove waypoint mover and its PathManager (Simple Waypoint System): moves an object along a path's waypoints.
using System;
using UnityEngine;

public class PathManager : MonoBehaviour {

	// The waypoints are the path's children, in order.
	public Transform[] waypoints {
		get {
			Transform[] points = new Transform[transform.childCount];
			for (int i = 0; i < points.Length; i++) {
				points [i] = transform.GetChild (i);
			}
			return points;
		}
	}
}

public class hoMove : MonoBehaviour {

	public PathManager pathContainer;
	public float speed = 5f;
	public bool onStart;
	public event Action<GameObject> pathEndEvent;
	private Transform[] waypoints;
	private int currentPoint;
	private bool moving;

	void Start () {
		if (onStart)
			StartMove ();
	}

	public void StartMove () {
		if (pathContainer == null) {
			Debug.Log (name + ": hoMove has no pathContainer");
			return;
		}
		waypoints = pathContainer.waypoints;
		currentPoint = 0;
		moving = waypoints.Length > 0;
	}

	public void Stop () {
		moving = false;
	}

	public void ChangeSpeed (float value) {
		speed = value;
	}

	void Update () {
		float step = speed * Time.deltaTime;
		while (moving) {
			Transform point = waypoints [currentPoint];
			float distance = Vector3.Distance (transform.position, point.position);
			if (distance > 0f)
				transform.LookAt (point);
			if (distance > step) {
				transform.position = Vector3.MoveTowards (transform.position, point.position, step);
				return;
			}
			// Arrived: the rest of this frame's step goes on toward the next waypoint.
			transform.position = point.position;
			step -= distance;
			currentPoint++;
			if (currentPoint >= waypoints.Length) {
				moving = false;
				if (pathEndEvent != null)
					pathEndEvent (gameObject);
			}
		}
	}
}
