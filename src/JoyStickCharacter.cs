using UnityEngine;

/// <summary>
/// Require the character controller so that we can simply go into the scene and add
/// this script to the object.
/// </summary>
[RequireComponent(typeof(CharacterController))]

/// <summary>
/// Joy stick character.
/// </summary>
public class JoyStickCharacter : MonoBehaviour
{
	public GameObject moveJoystickObject;
	private JoyStick moveJoystick;
	public GameObject CharacterToMove;
	
	
	public float speed = 5.0f;
	private float finalSpeed;
	
	public float jumpSpeed = 1.0f;
  	private bool canJump = true;
	
	private CharacterController character;
	private Vector3 moveDirection = Vector3.zero;
	
	private Vector3 velocity;
	
	private int hitCount = 0;
	private DialogButton jumpButton;
	
	float distance;
	
	public float radius = 5;
	
	int enemyLayer;
	private GameObject[] List_of_Animals;
	
	public GameObject camera;
	
	public AudioClip clickSound;
	private AudioSource mainAudioSource;
	
	private GameObject Controllers;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//Get the reference from the JoyStick root.
		//Let it be MovementJoyStick or any other
		//joyStick objects.
		
		//Bind Control using a script
		moveJoystick = moveJoystickObject.GetComponent<JoyStick>();
		character = GetComponent<CharacterController>();
	}
	
	#region UI

	
	/// <summary>
	/// Jumbs the button_ on click.
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void JumbButton_OnClick(GameObject sender)
	{
		//Add a vertical force when it is in idle state
		if(moveJoystick.joystickEnabled) {
			moveDirection.y = jumpSpeed;
			CharacterToMove.rigidbody.AddForce(Vector3.up  * 5000);
		}
	}
		
	#endregion
	
	bool is180 = false;
	bool isFirstTime180 = false;
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		Vector2 maxXY = new Vector2(Mathf.Abs(moveJoystick.GetPosition().x), Mathf.Abs(moveJoystick.GetPosition().y));
		// Speed follows the larger of the two stick axes.
		finalSpeed = (speed * ((maxXY.x > maxXY.y) ? maxXY.x : maxXY.y));
		
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		
		// Pulling the stick down moves the character backward.
		if(moveJoystick.GetPosition().y < 0) {
			character.SimpleMove(forward * -finalSpeed);
		} else {
			character.SimpleMove(forward * finalSpeed);
			is180 = false;
			isFirstTime180 = false;
		}
		
		Debug.Log("is180 = " + is180);
		
		if(is180) {
			if(!isFirstTime180) {
				transform.Rotate(0, moveJoystick.GetPosition().x + 180, 0);
				isFirstTime180 = true;
			}
			// While is180 is set, an extra 180-degree turn is applied once, then steering
			// continues normally.
			transform.Rotate(0, moveJoystick.GetPosition().x, 0);
		} else {
			transform.Rotate(0, moveJoystick.GetPosition().x, 0);
		}
		
		//Apply Gravity
		moveDirection.y -= 13 * Time.deltaTime;
        character.Move(moveDirection * Time.deltaTime);
		
		//Bind Animation for Non move state
		if(Mathf.Abs(moveJoystick.GetPosition().y) > 0) {
			// Stick y below 0.4 walks, 0.4 or more runs; exactly zero with no upward motion plays
			// idle.
			if(Mathf.Abs(moveJoystick.GetPosition().y) < 0.4f) {
				if(moveDirection.y <= 0) {
					CharacterToMove.animation.CrossFade("Walk");
					//Play Wakinsound
					if(!GameObject.Find("RunningSound").GetComponent<AudioSource>().isPlaying) {
						GameObject.Find("RunningSound").GetComponent<AudioSource>().Play();
					}
				}

			}
		}

		if(Mathf.Abs(moveJoystick.GetPosition().y) >= 0.4f) {
			CharacterToMove.animation["Run"].speed = 1f;
			if(moveDirection.y <= 0) {
				// Run is not started while an obstacle is detected ahead.
				if(!CheckRaycasting()) {
					CharacterToMove.animation.CrossFade("Run");
					//Play Running sound
					if(!GameObject.Find("RunningSound").GetComponent<AudioSource>().isPlaying) {
						GameObject.Find("RunningSound").GetComponent<AudioSource>().Play();
					}
				}
			}
		}else if(moveJoystick.GetPosition().y == 0 && moveDirection.y <= 0) {
			CharacterToMove.animation.CrossFade("Standby");
			//Stop Running sound
			if(GameObject.Find("RunningSound").GetComponent<AudioSource>().isPlaying) {
				GameObject.Find("RunningSound").GetComponent<AudioSource>().Stop();
			}
		}

	}
		
	RaycastHit hit;
	public bool CheckRaycasting() {
		// Probes 6 units forward from a point offset 5 units on world X and 2 units up.
		Vector3 temp = new Vector3(transform.position.x - 5f, transform.position.y + 2f, transform.position.z);
		
		Debug.DrawRay(temp, transform.forward * 6f, Color.red);
		if(Physics.Raycast(temp, transform.TransformDirection(Vector3.forward), out hit, 6f)) {
			Debug.Log("Character hit object:" + hit.transform.name);
			if(hit.transform.tag == "Hurdle" || hit.transform.tag == "trafficCars")
				return true;
			
		}
		return false;
	}
}
