using UnityEngine;

/// <summary>
/// Joy stick.
/// This script is for joystick movement
/// using mouse or finger, and to move or to
/// stop the character.
/// </summary>
public class JoyStick : MonoBehaviour
{
	/// <summary>
	/// The radius.
	/// </summary>
	public float radius = 3;
	
	/// <summary>
	/// The old position.
	/// </summary>
	private Vector3 oldPosition;
	
	/// <summary>
	/// The camera object.
	/// </summary>
	public GameObject cameraObject;
	
	/// <summary>
	/// The _camera.
	/// </summary>
	private Camera _camera;
	
	/// <summary>
	/// The dist.
	/// </summary>
	private float dist;
	
	/// <summary>
	/// The v3_offset.
	/// </summary>
	private Vector3 v3Offset;
	
	/// <summary>
	/// The plane.
	/// </summary>
	private Plane plane;
	
	/// <summary>
	/// The distance offset.
	/// </summary>
	private float distanceOffset = 0;
	
	/// <summary>
	/// The is vertical.
	/// </summary>
	public bool isVertical = false;
	
	/// <summary>
	/// The is horizontal.
	/// </summary>
	public bool isHorizontal = false;
	
	/// <summary>
	/// The finger_id.
	/// </summary>
	private float fingerId = -1;
	
	/// <summary>
	/// The joystick enabled.
	/// </summary>
	public bool joystickEnabled = true;
	
	/// <summary>
	/// The index of the button.
	/// </summary>
	public int btnIndex;
	
	/// <summary>
	/// The ray.
	/// </summary>
	Ray ray;
	/// <summary>
	/// The hit.
	/// </summary>
	RaycastHit hit;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//Assign inital position with a reference of
		//transform.
		oldPosition = transform.position;
		
		//Assign the camera reference
		_camera = cameraObject.GetComponent<Camera>();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Touch input is used on Android and iPhone; mouse input elsewhere, including the editor.
		if (joystickEnabled) {
			//Check the platform in which this game is running
			//if it is running in Device consider touch estimation
			//ie Single finger touch.
			
			//If it is running in Editor Platform Consider Mouse Button
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				Debug.Log ("Player is in device");
				
				//Iterate through number of Touch counts
				for (int i = 0; i < Input.touchCount; i++) {
					
					//Cast a Ray from finger/Touch position to know
					//whether js line(see Scene) is hitted or not
					ray = _camera.ScreenPointToRay (Input.GetTouch (i).position);

					//Check whether ray collides the object Or
					//if it is first finger which touched screen.
					if (Input.GetTouch (i).phase == TouchPhase.Began) {
						// A touch only takes control of the stick if it begins on this object's
						// collider.
						if (Physics.Raycast (ray, out hit)) {
							if (hit.collider != null) {
								
								if (hit.collider.transform == transform) {
									
									//Update the finger id;
									fingerId = (Input.GetTouch (i).fingerId);
									Debug.Log ("Collider hit on Touch Begin:" + (hit.collider.transform).name + "--fingeid:" + fingerId);

									OnMouseDownEvent (Input.GetTouch (i).position);
									//Finger on
								}
							}
						}
					}

					//Update when finger dragged across the screen
					//and repositive the bar based on finger slib.
					if (Input.GetTouch (i).phase == TouchPhase.Moved) {
						// Only the finger that grabbed the stick can drag or release it; fingerId
						// -1 means none.
						if (Input.GetTouch (i).fingerId == fingerId) {
							OnMouseDragEvent (Input.GetTouch (i).position);
						}
					}

					//When finger is removed from the screen
					//bar automatically resist towards original position.
					if (Input.GetTouch (i).phase == TouchPhase.Ended || Input.GetTouch (i).phase == TouchPhase.Canceled) {
						if (Input.GetTouch (i).fingerId == fingerId) {
							OnMouseUpEvent (Input.GetTouch (i).position);
							// Release resets fingerId so a new touch can take over.
							fingerId = -1;
						}
					}

				}
			
			} else {
				//If mouse is down on object.
				ray = _camera.ScreenPointToRay (Input.mousePosition);

				//Consider as Press down event of mouse
				if (Input.GetMouseButtonDown (0)) {
					// The mouse path skips the collider test, so a click anywhere moves the stick.
					OnMouseDownEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				}
				
				//consider as drag on mouse button.
				if (Input.GetMouseButton (0)) {
					OnMouseDragEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				}
				
				//Mouse button up.
				if (Input.GetMouseButtonUp (0)) {
					OnMouseUpEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				}
				
			}
		}
	}
	
	/// <summary>
	/// Gets the position.
	/// </summary>
	/// <returns>The position.</returns>
	public Vector3 GetPosition () {
		//Returns the position of joystick.
		return (transform.position - oldPosition)/radius * 1.5f;
	}
	
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void OnMouseDownEvent(Vector2 touch)
	{
		//Calculate Planes 
		plane.SetNormalAndPosition(_camera.transform.forward, transform.position);
		
		//Reference from camera to list
		Ray _ray = _camera.ScreenPointToRay(touch);
		
		//Distance form camera
		float dista;
		
		//Plane.Cast
		plane.Raycast(_ray, out dista);
		
		//offset from the mouse
		v3Offset = transform.position - _ray.GetPoint(dista);
	}
	
	/// <summary>
	/// Raises the mouse drag event.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void OnMouseDragEvent(Vector2 touch)
	{
		//Clear the previous position of object
		Ray _ray = _camera.ScreenPointToRay(touch);
		
		float dist;
		plane.Raycast(_ray, out dist);
		Vector3 v3 = _ray.GetPoint(dist);
		Vector3 pos = v3 + v3Offset;
		
		Vector3 posNull = pos - oldPosition;
		// Limits the stick to within radius of its rest position.
		transform.position = oldPosition + Vector3.ClampMagnitude(posNull, radius);
		
		// Locks one local axis to zero when the stick is set to move vertically or horizontally
		// only.
		if(isVertical && !isHorizontal) {
			transform.localPosition = new Vector3(0f, transform.localPosition.y, transform.localPosition.z);
		} else if(isHorizontal && !isVertical) {
			transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void OnMouseUpEvent(Vector2 touch)
	{
		//Positional update the bar Or joystick.
		//Reset transform of gameObject
		transform.position = oldPosition;
	}
}
