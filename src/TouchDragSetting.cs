/*
 * Rotates this object with touch drags that do not land on the fire or out buttons. It clamps the
 * resulting angles and drives the player's arm animation from the yaw.
 */
using UnityEngine;


public class TouchDragSetting : MonoBehaviour {
    public float speed = 10f;
    /// <summary>
    /// -1 means no finger is tracked. It is set on Began and cleared on Ended.
    /// </summary>
    private int fingerId = -1;
    public PlayerAnimationController playerAnimationController;
    public Camera hudCamera;
    public GameObject fireButton;
    public GameObject outButton;
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Ray ray = hudCamera.ScreenPointToRay(touch.position);
            RaycastHit hit;
            // Touches that hit either HUD button are skipped, so they do not turn the view.
            if ((Physics.Raycast(ray, out hit)) && ((hit.collider.gameObject == fireButton)|| (hit.collider.gameObject== outButton)))
            {

            }
            else
            {
                if (touch.phase == TouchPhase.Began)
                {
                    fingerId = touch.fingerId;
                }
                if (touch.phase == TouchPhase.Moved && fingerId == touch.fingerId)
                {
                   
                    cameraRotation(touch.deltaPosition);

                }
                if (touch.phase == TouchPhase.Ended)
                {
                    fingerId = -1;
                }
            }
        }
	}
    void cameraRotation(Vector2 deltaPosition)
    {
        Debug.Log("Delta Position x: " + deltaPosition.x + "  Y: " + deltaPosition.y);
        // A horizontal drag turns the object about world Y, and a vertical drag turns it about
        // world X, both scaled by speed and frame time.
        transform.Rotate(new Vector3(-deltaPosition.y, deltaPosition.x, 0) * speed * Time.deltaTime, Space.World);
        {
            Vector3 temp = transform.localEulerAngles;
            temp.y = Mathf.Clamp(temp.y, 140.0f, 220.0f);
            // Pitch between 240 and 355 snaps to 355.1, and pitch between 16 and 139 snaps to
            // 15.9. This holds the view between roughly -5 and 16 degrees.
            if (temp.x < 355 && temp.x > 240)
            {
                temp.x = 355.1f;
            }
            if (temp.x > 16 && temp.x < 139)
            {
                temp.x = 15.9f;
            }
            temp.z = 0;
            Debug.Log(deltaPosition);

            float currentLimit = 220.0f - temp.y;
            // Maps yaw 140..220 onto 0..1. For example, yaw 180 gives a limit of 40 and a value of
            // 0.5.
            float mapValue = 1 - currentLimit / 80;
            Debug.Log("Animation Time: " + mapValue);
            playerAnimationController.setArmAnimation(mapValue);
            // Written back after the animation value is computed. Zeroing z removes any roll.
            transform.localEulerAngles = temp;
        }
    }
}
