/*
 * Lets the player drag a HUD lever up and down with touch or mouse to zoom a scope camera. A ray
 * from the HUD camera must hit the lever's collider to grab it, and the grabbing finger (or a held
 * mouse button) is tracked until release. While dragging, the lever keeps the screen x cached in
 * Start, its local y is clamped to leverMinY..leverMaxY, and that clamped y sets the scope
 * camera's field of view. Start needs gManager, HudCamera and Lever assigned.
 */
using UnityEngine;

public class ScopeZoomHandler : MonoBehaviour {
	public GameObject weapon;
	public float zoomPercentage;
	private float zoomConstantPercentage;

	public Transform Lever;
	public Camera HudCamera;
	public Camera scopeCam;
	public GunsManager gManager;
	public float leverMinY;
	public float leverMaxY;


	
	private Vector3 LeverScreenPosition;
	private Ray ray;
	private RaycastHit hit;
	private int fingerIndex = -1;
	private bool leverHeld;

	void OnEnable(){
		if (Lever != null) {
			// Re-clamping on enable puts the lever back inside its range before the scope is used
			// again.
			float y = Mathf.Clamp (Lever.localPosition.y, leverMinY, leverMaxY);

			Lever.localPosition = new Vector3 (Lever.localPosition.x, y, Lever.localPosition.z);
		}
	}
	
	void Start()
	{
		// Computed once here; every drag reuses this screen x, so the lever slides only
		// vertically.
		LeverScreenPosition = HudCamera.WorldToScreenPoint(Lever.position);

		// Example: a scope power of 20 gives zoomPercentage 40, so the field of view later runs
		// from 60 at y = 0 down to 20 at y = 1.
		zoomPercentage = 60f - gManager.getScopePower ();

		zoomConstantPercentage = zoomPercentage / 100f;
	}

	public void SetActive(bool active, Transform weapon_){
		this.gameObject.SetActive (active);
	}
	
	void Update () 
	{
		// Handle native touch events
		int fingerCount = Input.touchCount;
		for (int i = 0; i < fingerCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			ray = HudCamera.ScreenPointToRay (new Vector3 (touch.position.x, touch.position.y, Lever.position.z));
			
			if (touch.phase == TouchPhase.Began)
			{
				if (Physics.Raycast (ray, out hit))
				{
					if (hit.collider.transform == Lever)
					{
						// Remembering the finger id means only moves from the finger that grabbed
						// the lever drive it; other touches are ignored until this one ends and
						// fingerIndex returns to -1.
						fingerIndex = touch.fingerId;
						OnTouchDown(touch.position);
					}
				}
			}
			
			if (touch.phase == TouchPhase.Moved)
			{
				if (fingerIndex == touch.fingerId)
				{
					OnTouchMoved(touch.position);
				}
			}
			
			// Check if the finger is removed from the screen
			if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				if (fingerIndex == touch.fingerId)
				{
					OnTouchUp(touch.position);
					fingerIndex = -1;
				}
			}

		}
		
		// Simulate touch events from mouse events
		if (Application.platform != RuntimePlatform.IPhonePlayer &&
			Application.platform != RuntimePlatform.Android)
		{
			// Outside iOS and Android the mouse stands in for one touch. leverHeld is set only on
			// the press frame, and only if the ray hits the lever, and it gates dragging for as
			// long as the button stays down.
			ray = HudCamera.ScreenPointToRay (Input.mousePosition);

			if (Input.GetMouseButtonDown(0))
			{
				leverHeld = Physics.Raycast (ray, out hit) && hit.collider.transform == Lever;
				OnTouchDown(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			}
			else if (Input.GetMouseButton(0) && leverHeld)
			{
				OnTouchMoved(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			}
			else
			{
				// This branch runs on every frame the button is not pressed.
				OnTouchUp(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			}
		}
	}
	
	
	void OnTouchDown (Vector2 touch)
	{
	}
	
	void OnTouchMoved (Vector2 touch)
	{
		// The point is built from the cached lever x, the finger's y and a depth of 1 in front of
		// the HUD camera. It is then clamped in local space, because the limits are local y
		// values.
		Lever.position = HudCamera.ScreenToWorldPoint(new Vector3(LeverScreenPosition.x, touch.y, 1.0f));

		float y = Mathf.Clamp (Lever.localPosition.y, leverMinY, leverMaxY);

		Lever.localPosition = new Vector3 (Lever.localPosition.x, y, Lever.localPosition.z);

		// Uses the clamped local y. With zoomPercentage 40 and y = 0.5 the field of view becomes
		// 60 - 20 = 40.
		scopeCam.fieldOfView = 60 - (zoomPercentage * y);

		if (y > 0) {
			
		}
	}

	bool isInBounds(Rect rect, Vector2 position)
	{
		// The y value is flipped because the input position counts from the bottom of the screen,
		// while the rect is measured from the top.
		Vector2 correctPosition = new Vector2 (position.x, Screen.height - position.y);
		return rect.Contains (correctPosition);
	}
	
	void OnTouchUp (Vector2 touch)
	{
	}
}
