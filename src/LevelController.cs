/*
 * Runs one delivery level. Start treats each direct child of this object as a level and hides them
 * all. It then shows the one picked by the 1-based "Level" pref and gathers that level's active
 * children, except StartPosition, as an ordered list of waypoints. Only the first waypoint is
 * shown at first, and enableNextObjective reveals each later one. Update raises isComplete once
 * waypointIndex reaches the waypoint count. Separately, initTexts fills the objective strings for
 * the level, and getNextText steps through them using currentTextIndex.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {


	public  bool   isFuelComplete = false;
	public  bool   isRepairDone = false;
	public  bool   isSleepDone = false;
	public  bool   isStartDone = false;
	public  bool   isEndDone = false;
	private string[] texts;
	int textArrayLength;
	public bool isComplete;

	int waypointsLength;
	public int  waypointIndex;
	private GameObject[] wayPoints;
	public bool [] loadingLevels;
	public Transform[] truckLocations;
	public GameObject [] levels;
	public GameObject [][] levelDetails;
	public string[][] levelTexts;
	public GameObject [] trucks;
	/// <summary>
	/// -1 means no text has been handed out yet; getNextText pre-increments it, so the first call
	/// yields index 0.
	/// </summary>
	private int currentTextIndex = -1 ;

	public GameObject hudCamera;
	private HudCameraScript hudCameraScript;
	/// <summary>
	/// 1-based, as stored in the "Level" pref; every array lookup uses currentLevel-1.
	/// </summary>
	public int currentLevel;

	private Transform endStop;
	private bool firstTimeSet = false;

	void Awake()
	{
		currentLevel = PlayerPrefs.GetInt ("Level");
	
	}


	// Use this for initialization
	void Start () {

	
		// Levels are indexed in hierarchy order, so child 0 is level 1.
		levels = new GameObject[this.transform.childCount];

		for (int i = 0; i < this.transform.childCount; i++) {
		
			levels[i] = this.transform.GetChild(i).gameObject;
			// Hiding every level here leaves only the one initLevels activates visible.
			levels[i].SetActive (false);

		}

		firstTimeSet = false;

		// Read again even though Awake already set it, just before initLevels uses it.
		currentLevel = PlayerPrefs.GetInt ("Level");

		// Fetched by type name and cast.
		hudCameraScript = (HudCameraScript)hudCamera.transform.gameObject.GetComponent ("HudCameraScript");
		
		initLevels ();

		Transform startPoint = levels[currentLevel-1].transform.FindChild ("StartPosition");
	
	}
	
	// Update is called once per frame
	void Update () {

		activateEndStop ();

		// Within this class enableNextObjective stops at the last index, so this flag is reached
		// only when waypointIndex is set past it from outside through its public field.
		if(waypointIndex>=waypointsLength)
		{
			isComplete = true;
		}
	
	}

	public void initLevels()
	{
		
		levels[currentLevel-1].SetActive(true);
		
		// Sized as childCount-1 to leave out one StartPosition child; for example, 5 children give
		// 4 slots. Inactive children are skipped, so trailing slots can stay null, and
		// waypointsLength counts only the filled ones.
		wayPoints = new GameObject[levels[currentLevel-1].transform.childCount-1];
		
		for (int k=0; k<levels[currentLevel-1].transform.childCount; k++)
		{
			
			
			if(levels[currentLevel-1].transform.GetChild(k).name != "StartPosition" && levels[currentLevel-1].transform.GetChild(k).gameObject.activeSelf)
			{
				// waypointsLength is both the write cursor and the final count; it is
				// post-incremented on the next line after the slot is filled.
				wayPoints[waypointsLength] = levels[currentLevel-1].transform.GetChild (k).gameObject;
				// Each waypoint is hidden so they can be revealed one at a time.
				wayPoints[waypointsLength++].SetActive(false);
				
			}
			
			
		}
		
		Debug.Log ("Way Point Length = " + waypointsLength);
		
		waypointIndex = 0;
		
		// Only the first waypoint is shown. This needs at least one waypoint to have been
		// gathered.
		wayPoints [waypointIndex].SetActive (true);


	}

	public void activateEndStop()
	{

	}

	public void activateNextLevel()
	{
	}

	public void enableNextObjective()
	{
		Debug.Log (" Way Point Index  " + waypointIndex);

		// With 3 waypoints the index goes 0→1→2 and then stays at 2, while each newly reached
		// waypoint is activated.
		if(waypointIndex < waypointsLength-1)
		{
			
			wayPoints[++waypointIndex].SetActive(true);
		}

		Debug.Log (" Way Point Index AfterWards  " + waypointIndex);
	}

	public GameObject getCurrentWaypoint()
	{
		// Returns null once the index reaches the count.
		if (waypointIndex < waypointsLength) {
			return wayPoints [waypointIndex];
		} else {
			return null;
		}
	}

	public string getCurrentText()
	{
		// Returns empty at Length; getNextText never moves the index past Length-1.
		if (currentTextIndex == texts.Length) {
			return string.Empty;
		} else {
			return texts [currentTextIndex];
		}
	}

	public string getNextText()
	{
		// With 2 texts, successive calls return texts[0], then texts[1], then empty from then on.
		if(currentTextIndex < texts.Length-1)
		{
			return texts[++currentTextIndex];
		}
		return string.Empty;
	}

	public void initTexts()
	{
		// The pref is 1-based like levels[], so level N takes case N-1. A level outside 1–15 leaves
		// texts unset.
		switch (currentLevel - 1) {
		case 0:
			texts = new string[1];
			texts[0] = "Drive to Fuel Depot to Get Fuel";
			break;
		case 1:
			texts = new string[1];
			texts[0] = "Drive to Fuel Station to Deliver Fuel";
			break;
		case 2:
			texts = new string[2];
			texts[0] = "Drive to Fuel Depot to Get Fuel";
			texts[1] = "Get Some Sleep";

			break;
		case 3:
			texts = new string[2];
			texts[0] = "Repair Your Truck From Repair Shop";
			texts[1] = "Drive to Fuel Station to Deliver Fuel";
		
			break;
		case 4:
			texts = new string[2];
			texts[0] = "Drive to Fuel Depot to Get Fuel";
			texts[1] = "Drive to Fuel Station to Deliver Fuel";
			
			break;
		case 5:
			texts = new string[2];
			texts[0] = "Repair Your Truck From Repair Shop";
			texts[1] = "Drive to Fuel Depot to Get Fuel";
			break;
		case 6:
			texts = new string[2];
			texts[0] = "Get Some Sleep";
			texts[1] = "Drive to Fuel Station to Deliver Fuel";
			
			break;
		case 7:
			texts = new string[2];
			texts[0] = "Drive to Fuel Depot to Get Fuel";
			texts[1] = "Drive to Fuel Station to Deliver Fuel";
		
			break;
		case 8:				
			texts = new string[3];
			texts[0] = "Repair Your Truck From Repair Shop";
			texts[1] = "Drive to Fuel Depot to Get Fuel";
			texts[2] = "Drive to Fuel Station to Deliver Fuel";
			
			break;
		case 9:
			texts = new string[3];
			texts[0] = "Drive to Fuel Depot to Get Fuel";
			texts[1] = "Get Some Sleep";
			texts[2] = "Drive to Fuel Station to Deliver Fuel";

			break;
		case 10:
			texts = new string[3];
			texts[0] = "Drive to Fuel Depot to Get Fuel";
			texts[1] = "Get Some Sleep";
			texts[2] = "Drive to Fuel Station to Deliver Fuel";
		
			break;
		case 11:
			texts = new string[3];
			texts[0] = "Repair Your Truck From Repair Shop";
			texts[1] = "Drive to Fuel Depot to Get Fuel";
			texts[2] = "Drive to Fuel Station to Deliver Fuel";
		
			break;
		case 12:
			texts = new string[3];
			texts[0] = "Get Some Sleep";
			texts[1] = "Drive to Fuel Depot to Get Fuel";
			texts[2] = "Drive to Fuel Station to Deliver Fuel";
		
			break;
		case 13:
			texts = new string[4];
			texts[0] = "Repair Your Truck From Repair Shop";
			texts[1] = "Get Some Sleep";
			texts[2] = "Drive to Fuel Depot to Get Fuel";
			texts[3] = "Drive to Fuel Station to Deliver Fuel";

			break;
		case 14:
			texts = new string[4];
			texts[0] = "Repair Your Truck From Repair Shop";
			texts[1] = "Get Some Sleep";
			texts[2] = "Drive to Fuel Depot to Get Fuel";
			texts[3] = "Drive to Fuel Station to Deliver Fuel";
	
			break;
		}

	}

}
