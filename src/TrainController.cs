/*
 * Places the train for the current level and feeds speed to three waypoint followers every frame.
 * Awake runs setLevelParameters, which uses GameConstants.levelNo to choose the stop points, start
 * node and start transform and to place the player. Awake then starts all three followers at that
 * node and keeps the inspector speed as maxSpeed. Update sets speed to zero or back to maxSpeed
 * from isStoped and copies it, with turnSpeed, to the engine and both bogies. It calls timesUp on
 * the joystick controller once the engine's node reaches the level's end index.
 */
using UnityEngine;
using System.Collections;
/// <summary>
///  This scripts virtually represent train with camera attached on to it -> For this case, we have used only one camera. 
///  Train is is virtualy 1km long and used for 3 different ways to traverse using doppler effect
///  Class also handles wayPoints for different trains too ..
/// </summary>
public class TrainController : MonoBehaviour {
    /// <summary>
    /// The engine and both bogies share speed, turnSpeed and start node, so they move together.
    /// </summary>
    public Way_Points engineWayPoint;
    public Way_Points bogie1WayPoint;
    public Way_Points bogie2WayPoint;
    public float speed;
    public float turnSpeed;
    /// <summary>
    /// Holds the inspector value of speed, captured in Awake. Update overwrites speed, so this
    /// field keeps the running speed.
    /// </summary>
    private float maxSpeed;
    public bool isStoped;
    /// <summary>
    /// Mirrors the engine's current node every frame.
    /// </summary>
    public int nodeIndex;
    /// <summary>
    /// Comes from startIndexes in setLevelParameters. Awake overwrites it, so an inspector value
    /// has no effect.
    /// </summary>
    public int startNodeIndex;
    private WayPointsStop[] stopPoints;
    public JoyStickFPSController joyStickFpsController;
    public GameObject playerPosition;
    public GameObject lastBogie;
    private bool isWaiting;
    /// <summary>
    /// One start transform per level, indexed by GameConstants.levelNo.
    /// </summary>
    public Transform[] startLocations;
    private int[] startIndexes;
    /// <summary>
    /// Start and end node indices of the engine path for each level, filled in setLevelParameters.
    /// </summary>
    private int[] stopIndexes;
    /// <summary>
    /// Index into stopPoints that checkNodeStatus reads. It starts at 0.
    /// </summary>
    private int currentWayPointArrayIndex;
    
    void Start ()
    {
    }
	
    /// <summary>
    /// Runs in Awake so the train placement and follower start nodes are in place before any Start
    /// runs.
    /// </summary>
    private void Awake()
    {
        currentWayPointArrayIndex = 0;
        // Must come before the three assignments below, which read the startNodeIndex it sets.
        setLevelParameters();
        engineWayPoint.currentNodeIndex = startNodeIndex;
        bogie1WayPoint.currentNodeIndex = startNodeIndex;
       bogie2WayPoint.currentNodeIndex =startNodeIndex;
       maxSpeed = speed;
    }
    /// <summary>
    /// A planned stop: node index, seconds to wait, visited and last flags, and a speed.
    /// </summary>
    private struct WayPointsStop
    {
        public int index;
        public float waitTime;
        public bool isVisited;
        public bool isLast;
        public int speed;

    }
   // Update is called once per frame
   void Update () {
       if (isStoped)
       {
           speed = 0;            
       }
       else
       {
           speed = maxSpeed;
       }
       engineWayPoint.speed = speed;
       engineWayPoint.turnSpeed = turnSpeed;
       bogie1WayPoint.speed = speed;
       bogie1WayPoint.turnSpeed = turnSpeed;
       bogie2WayPoint.speed = speed;
       bogie2WayPoint.turnSpeed = turnSpeed;
       nodeIndex = engineWayPoint.currentNodeIndex;
       // For example, level 2 starts at node 41 and ends at 82. From node 82 onward, timesUp is
       // called on every frame, not just once.
       if (nodeIndex >= stopIndexes[GameConstants.levelNo])
       {
           joyStickFpsController.timesUp();
       }

   }
   
    /// <summary>
    /// Coroutine that clears isWaiting after the given number of seconds.
    /// </summary>
    IEnumerator trainShouldWait(float time)
    {
       yield return new WaitForSeconds(time);
       isWaiting = false;
    }
    /// <summary>
    /// Returns true only when node equals the current stop point's index and that stop has not been
    /// visited.
    /// </summary>
    bool checkNodeStatus(int node)
    {
        if (stopPoints[currentWayPointArrayIndex].index != node)
        {
            return false;
        }
        if(stopPoints[currentWayPointArrayIndex].isVisited)
        {
            return false;
        }
  
        return true;
    }
    void setLevelParameters()
    {
        // Both arrays hold ten entries indexed by level number. For example, level 4 runs from
        // node 44 to node 82, so the engine covers 38 nodes.
        startIndexes = new int[10] { 0, 0, 41, 41, 44, 124, 162, 271, 0, 41 };
        stopIndexes = new int[10] { 40, 40, 82, 82, 82, 162, 220, 360, 41, 82 };
        switch (GameConstants.levelNo)
        {
            case 0:
                // Level 0 stops at nodes 8 and 38 for 10 seconds each. The second stop is marked
                // last.
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 8;
                stopPoints[0].waitTime = 10;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 38;
                stopPoints[1].waitTime = 10;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                 break;
            case 1:
                //Number of WayPoints
                stopPoints = new WayPointsStop[2];
                //First index of waypoints
                stopPoints[0].index = 0;
                // time to wait when he is in the first waypoint
                stopPoints[0].waitTime = 60;
                //  Is this waypoint is last One..We have to jump back to that ... for the looping purpose
                stopPoints[0].isLast = false;
                //  Is this waypoint is visited,,
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 2:
               
                stopPoints = new WayPointsStop[2];
                // Level 2 stops at nodes 100 and 200 for 10 seconds each.
                stopPoints[0].index = 100;
                stopPoints[0].waitTime = 10;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 200;
                stopPoints[1].waitTime = 10;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
           
        
                break;
            case 3:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
           
                break;
            case 4:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 5:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 6:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 7:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 8:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 9:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            case 10:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;
            // Levels 1 and 3 to 10, and any other number, get the same pair: both stops at node 0
            // with 60 seconds each.
            default:
                stopPoints = new WayPointsStop[2];
                stopPoints[0].index = 0;
                stopPoints[0].waitTime = 60;
                stopPoints[0].isLast = false;
                stopPoints[0].isVisited = false;
                stopPoints[1].index = 0;
                stopPoints[1].waitTime = 60;
                stopPoints[1].isLast = true;
                stopPoints[1].isVisited = false;
                break;

        }
        // Read after the switch. Awake then copies it to the three followers.
        startNodeIndex = startIndexes[GameConstants.levelNo];
        //alter starting position for..each coach
        gameObject.transform.position = startLocations[GameConstants.levelNo].position;
        gameObject.transform.rotation = startLocations[GameConstants.levelNo].rotation;
        // On level 4 the player rides on the last bogie. It is reparented there, raised 3.8 units
        // and turned 180 degrees to face backward.
        if (GameConstants.levelNo == 4)
        {
            playerPosition.transform.parent = lastBogie.transform;
            Vector3 position = new Vector3(0, 3.8f, 0);
            Vector3 euler = new Vector3(0, 180, 0);
            playerPosition.transform.localPosition = position;
            playerPosition.transform.localRotation = Quaternion.Euler(euler);
           
        }
        else
        {
            // Other levels keep the player's current parent and reset its local position and
            // rotation to zero.
            playerPosition.transform.localPosition = Vector3.zero;
            playerPosition.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
