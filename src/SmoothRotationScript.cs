/*
 * Turns the object from touch drags. Each touch's movement since the last frame is added to the
 * target angles, and SmoothDamp eases the local rotation toward them. A single touch while the
 * selected UI object is named "Slider" is ignored, so the slider can be dragged without turning
 * the view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SmoothRotationScript : MonoBehaviour {


	public float rotx;
	private float roty;
	public float speed = 0.18f;
	public float speed_zoomed = 0.06f;
	public float smoothTime = 0.3f;

	public float minRotY = -30;
	public float maxRoty = 30;
	public float minRotx = -30;
	public float maxRotx = 30;

	private float xSmooth;
	private float ySmooth;
	private float xVelocity;
	private float yVelocity;
	public Camera FrontViewCamera;
	private bool isZoomed;
	private Ray ray;
	private RaycastHit hit;

	// Use this for initialization
	void Start () {



	}
	
	// Update is called once per frame
	void Update () {

		print ("Smooth Rot");

		if (Input.touchCount > 0) {

			EventSystem es = EventSystem.current;

			if((Input.touchCount == 1) && (es!= null) && (es.currentSelectedGameObject != null) && (es.currentSelectedGameObject.name == "Slider")){
				
				print("name is " + es.currentSelectedGameObject.name);
				
			}else{
				
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch(i);
					
					ray = FrontViewCamera.ScreenPointToRay (touch.position);

					// The deltas of all current touches are added up, so two fingers moving
					// together turn the view twice as fast. rotx has no clamp, so horizontal
					// turning has no limit.
					rotx -= touch.deltaPosition.x * speed;
					roty -= touch.deltaPosition.y * speed;
					
					// Only the vertical angle is held within minRotY..maxRoty.
					roty = Mathf.Clamp (roty, minRotY, maxRoty);
				}
				
				print ("rotx " + rotx);		
				// Easing only advances on frames that have touches, so the motion freezes where it
				// is when the fingers lift.
				xSmooth = Mathf.SmoothDamp (xSmooth, rotx, ref xVelocity, smoothTime);
				ySmooth = Mathf.SmoothDamp (ySmooth, roty, ref yVelocity, smoothTime);
				// ySmooth drives pitch about x, and the negated xSmooth drives yaw about y.
				transform.localEulerAngles = new Vector3 (ySmooth, -(xSmooth), 0);

			}


		}
	}
}
