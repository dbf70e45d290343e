/*
 * A shootable target whose parent holds a TargetManager. It moves every frame according to
 * movementType, and it records hits either on one zone or on eight rings. hitTarget scores a
 * raycast hit and spawns a score popup under the struck collider (plus a shot effect for ring
 * targets). It returns true only on the first bullseye hit. setTargets sizes the hit flags in
 * Start, so hitTarget, calculateScore and checkIfSpecificTargetHit need Start to have run first.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	TargetManager tManager;
	bool isAlreadyHit;
	int score;
	GameObject targetShotEffect;
	public bool haveMutipleTarget;
	public Mesh hitMesh;

	/// <summary>
	/// Points for each ring; index 0 is the bullseye and higher indexes are rings farther out.
	/// </summary>
	int[] multiTargetScores;
	bool[] multiTargetHits;
	public float oneSideDistance = 200;

	//Target movement

	public float movementSpeed;
	int currentDirection = 0;
	Vector3 lastPosition;
	public MovementType movementType = MovementType.Static;

	public enum MovementType
	{
		Static,
		SideWays,
		ForwardBackward,
		SquareMovement,
		frisbeeMovement
	}

	enum pathMovement
	{
		right,
		left,
		forward,
		backward

	}
	
	void Start () {
		// Start fails unless the direct parent has a TargetManager.
		tManager = transform.parent.gameObject.GetComponent<TargetManager>();
		targetShotEffect = tManager.targetShotEffect;
		lastPosition = this.transform.position;
		currentDirection = 0;
		setTargets();
	}
	
	void Update () {
		moveTarget ();
	}

	public virtual void targetHit(){
		Debug.Log("Target");
	}


	//Target Movements

	public void moveTarget(){
		switch(movementType){
			case MovementType.Static:
				return;
			case MovementType.SideWays:
				moveSideWays();
				break;
			case MovementType.ForwardBackward:
				moveForwardBackward();
				break;
			case MovementType.SquareMovement:
				moveInSquare();
				break;
			case MovementType.frisbeeMovement:
				moveFrisbeeSideWays();
				break;
			default:
				break;
		}
	}

	void moveSideWays(){
		// Once the target has moved more than oneSideDistance (200 by default) from where it last
		// turned, that spot becomes the new start and the direction toggles between 0 and 1.
		if (Vector3.Distance (lastPosition, this.transform.position) > oneSideDistance) {
			lastPosition = this.transform.position;
			currentDirection = (currentDirection+1)%2;
		}
		Vector3 moveDirection = Vector3.right;
		switch(currentDirection){
			case 0:
				moveDirection = Vector3.right;
				break;
			case 1:
				moveDirection = Vector3.left;
				break;
		}

		transform.Translate(moveDirection * Time.deltaTime * movementSpeed, Space.World);
	}


	void moveForwardBackward(){
		if (Vector3.Distance (lastPosition, this.transform.position) > oneSideDistance) {
			lastPosition = this.transform.position;
			// Direction starts at 0, which has no case, so the first leg goes forward. After that
			// (0+1)%2+2 = 3 (back), then (3+1)%2+2 = 2 (forward), and so on.
			currentDirection = (currentDirection+1)%2+2;
		}
		Vector3 moveDirection = Vector3.forward;
		switch(currentDirection){
			case 2:
				moveDirection = Vector3.forward;
				break;
			case 3:
				moveDirection = Vector3.back;
				break;
		}
		
		transform.Translate(moveDirection * Time.deltaTime * movementSpeed, Space.World);
	}

	void moveInSquare(){

		// The steps 0..3 map through path to right, back, left and forward, which closes a square
		// loop.
		int[] path = new int[] {0,3,1,2};
		if (Vector3.Distance (lastPosition, this.transform.position) > oneSideDistance) {
			lastPosition = this.transform.position;
			currentDirection = (currentDirection+1)%4;
		}
		Vector3 moveDirection = Vector3.forward;
		switch(path[currentDirection]){
			case 0:
				moveDirection = Vector3.right;
				break;
			case 1:
				moveDirection = Vector3.left;
				break;
			case 2:
				moveDirection = Vector3.forward;
				break;
			case 3:
				moveDirection = Vector3.back;
				break;
		}
		
		transform.Translate(moveDirection * Time.deltaTime * movementSpeed, Space.World);
	}

	void moveFrisbeeSideWays(){
	}


	// Target Collider handler

	void setTargets(){

		if(haveMutipleTarget){
			// With rings, a first hit on a ring earns 100 for the centre and 5 down to 1 going
			// outward.
			multiTargetScores = new int[8]{100,5,4,3,2,2,1,1};

			multiTargetHits = new bool[8];
		}else{
			multiTargetScores = new int[1]{100};
			multiTargetHits = new bool[1];
		}
		for(int index =0; index < multiTargetHits.Length ; index ++){
			multiTargetHits[index] = false;
		}
	}

	/// <summary>
	/// isAlreadyHit is set only when every entry in multiTargetHits is true.
	/// </summary>
	void checkTargetHit(){
		int count = 0;
		for(int index =0; index < multiTargetHits.Length ; index ++){
			if(multiTargetHits[index]){
				count ++;
			}
		}
		if(count >= multiTargetHits.Length){
			isAlreadyHit = true;
		}
	}

	public bool hitTarget(RaycastHit hit){
		// Once the target is marked hit, every later shot returns false and spawns nothing.
		if (isAlreadyHit)
			return false;
		if (!haveMutipleTarget) {

			if(multiTargetHits[0])
			{
				return false;
			}else{
				tManager.targetShot2dText.SetActive(true);
				// A single-zone target swaps its first child's mesh to hitMesh and always scores a
				// fixed 150, not the value stored in multiTargetScores.
				transform.GetChild (0).GetComponent<MeshFilter>().mesh = hitMesh;
				multiTargetHits[0] = true;
				score += 150;
				isAlreadyHit = true;
				GameObject scoreObject = (GameObject)GameObject.Instantiate(tManager.scoreText);
				scoreObject.transform.position = hit.point;
				scoreObject.transform.parent = hit.collider.transform;
				scoreObject.GetComponent<TextAnimation>().showScore(150);
				return true;
			}
		} else {


			bool isHit = false;
			int scoreValue = 0;
			// Distance is measured from the hit point to the first child of the struck collider,
			// which serves as the ring centre.
			GameObject firstCircle = hit.collider.transform.GetChild(0).gameObject;
			float distance = Vector3.Distance(hit.point, firstCircle.transform.position); 
			GameObject newSHotEffect = (GameObject)GameObject.Instantiate(targetShotEffect);
			newSHotEffect.transform.position = hit.point;
			newSHotEffect.transform.parent = hit.collider.transform;

			if(distance < 1.88  )
			{
				if(!multiTargetHits[0])
				{
					tManager.targetShot2dText.SetActive(true);
					isHit = true;
					// The first bullseye stops the target, tips it to -90 degrees on x over 0.8
					// seconds and untags its first child.
					movementType = MovementType.Static;
					iTween.RotateTo(this.gameObject,iTween.Hash("x",-90f, "time",(0.8f) ));
					transform.GetChild(0).tag = "Untagged";
				}
				// Later bullseye hits still score through calculateScore, which gives 1 for a
				// repeat, but they return false.
				scoreValue = calculateScore(0);
			}
			else if(distance < 3.8 ){
				// Example: a hit 4.0 units from the centre falls in ring 2 and scores 4 the first
				// time, then 1 after that.
				scoreValue = calculateScore(1);
			}
			else if(distance < 5.4 ){
				scoreValue = calculateScore(2);
			}
			else if(distance < 7.4 ){
				scoreValue = calculateScore(3);
			}else if(distance < 9.18 ){
				scoreValue = calculateScore(4);
			}else if(distance < 11f ){
				scoreValue = calculateScore(5);
			}else if(distance < 12.7 ){
				scoreValue = calculateScore(6);
			}else if(distance < 14.4 ){
				scoreValue = calculateScore(7);
			}
			
			// A hit 14.4 or more from the centre leaves scoreValue at 0, yet a popup still shows
			// 0.
			score += scoreValue;
			GameObject scoreObject = (GameObject)GameObject.Instantiate(tManager.scoreText);
			scoreObject.transform.position = hit.point;
			scoreObject.transform.parent = hit.collider.transform;
			scoreObject.GetComponent<TextAnimation>().showScore(scoreValue);
			if(isHit)
				return true;
			return false;
		}
	}

	void putShotEffectOnTarget(Vector3 position, Transform parent){

	}

	int calculateScore(int index){
		int returnScore = 0;
		
		// A repeat hit on a ring that was already hit scores 1; a first hit sets its flag and
		// scores the table value.
		if (multiTargetHits [index]) {
			returnScore = 1;
		} else {
			multiTargetHits[index] = true;
			returnScore = multiTargetScores[index];		
		}
		return returnScore;
	}


	public bool checkIfSpecificTargetHit(){
		if (multiTargetHits[0]) {
			return true;
		}
		return false;
	}

	public int getScore(){
		return score;
	}

}
