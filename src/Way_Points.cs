using UnityEngine;

/// <summary>
/// Moves its object through its nodes at speed, turning toward the node it heads for at turnSpeed
/// degrees a second. It stops at the last node.
/// </summary>
public class Way_Points : MonoBehaviour {

	public float speed;
	public float turnSpeed;
	public int currentNodeIndex;
	public Transform[] nodes;

	void Update () {
		if (nodes == null || currentNodeIndex < 0 || currentNodeIndex >= nodes.Length)
			return;
		Vector3 target = nodes [currentNodeIndex].position;
		Vector3 direction = target - transform.position;
		if (direction != Vector3.zero)
			transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation (direction), turnSpeed * Time.deltaTime);
		transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
		if (transform.position == target && currentNodeIndex < nodes.Length - 1)
			currentNodeIndex++;
	}
}
