using UnityEngine;




/// <summary>
/// This class takes in charge to control dynamics of trains
/// By adding any displacement in center of mass, any length train can be used.
/// </summary>
public class SetCenterOFMass : MonoBehaviour {
    public Vector3 com;

    // Use this for initialization
	void Start () {
      
	
	}
	// Update is called once per frame
	void Update () {
        // Applied every frame, so changes to com in the inspector take effect while the game runs.
        rigidbody.centerOfMass = com;
	}
  
}
