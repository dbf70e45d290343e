/*
 * Spawns the current level's targets and tracks when all of them have been hit. Start calls
 * setObjectives, which fills the target count, prefab indices, movement kinds and local positions
 * for GameConstants.levelNo, then instantiates one child target per entry. Shots enter through
 * targetHit, which updates the hits-on-target text and rechecks completion, raising the static
 * isObjectiveCompleted flag once every target reports hit. getTotalScore sums each spawned
 * target's own score. The arrays that setObjectives fills must each hold totalTargets entries,
 * because Start indexes them together in one loop.
 */
using UnityEngine;

///
/// Target Manager ensures that all targets are finished and level is also controlled by it
/// 
public class TargetManager : MonoBehaviour {
    /// <summary>
    /// Number of targets for the level. setObjectives sets it, and it is the loop bound in Start
    /// and the denominator of the hit text.
    /// </summary>
    private int totalTargets;
    /// <summary>
    /// Target prefabs. setObjectives picks them by index through targetTypes, and indices 0 to 3
    /// are in use, so this array needs at least four entries.
    /// </summary>
    public GameObject[] targets;
    public SoundManager sManager;
    public GameObject targetShotEffect;
   /// <summary>
   /// Static, so it is shared across scene loads; Start sets it back to false when a level starts.
   /// </summary>
   public static bool isObjectiveCompleted = false;
    /// <summary>
    /// Movement kind for each target. Entries that setObjectives does not assign keep the enum's
    /// default value of zero.
    /// </summary>
    Target.MovementType[] movementArray;
    int[] targetTypes;
    /// <summary>
    /// One row of local x, y, z per target, relative to this object. Every row uses y = -100.5.
    /// </summary>
    float[,] positions;
    private int totalHits;
    int[] objectives;
    /// <summary>
    /// Spawned targets in the same order as the level arrays. The score and completion checks
    /// iterate over it.
    /// </summary>
    GameObject[] generatedTargets;
    public GameObject targetHitText;
    public GameObject targetShot2dText;
    public GameObject scoreText;
    /// <summary>
    /// Counts shots for which Target.hitTarget returned true. Start resets it.
    /// </summary>
    private int shotHitsOnTarget;
    // Use this for initialization
    void Start () {
        // Reset first because the flag is static and can still be true from an earlier level.
        isObjectiveCompleted = false;
        // Must run before the allocation and loop below, which read totalTargets and the arrays it
        // fills.
        setObjectives();
        generatedTargets = new GameObject[totalTargets];
        for (int i = 0; i < totalTargets; i++)
        {
            // targetTypes[i] selects the prefab. For example, level 1 uses {0,1,2,0}, so its
            // fourth target reuses prefab 0.
            GameObject newTarget = (GameObject)Instantiate(targets[targetTypes[i]]);
            // Parenting comes first so that the position and rotation set next are local to this
            // manager.
            newTarget.transform.parent = this.transform;
            newTarget.transform.localPosition = new Vector3(positions[i, 0], positions[i, 1], positions[i, 2]);
            newTarget.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            newTarget.SetActive(true);
            generatedTargets[i] = newTarget;
            // Every target gets speed 20 on every level. Only the movement kind comes from the
            // level table.
            generatedTargets[i].GetComponent<Target>().movementSpeed = 20;
            generatedTargets[i].GetComponent<Target>().movementType = movementArray[i];
        }
        shotHitsOnTarget = 0;
        // Shows hits over total, for example 0/4 at the start of level 1.
        targetHitText.GetComponent<TextMesh>().text = shotHitsOnTarget + "/" + totalTargets;
    }
    /// <summary>
    /// Fills totalTargets, targetTypes, movementArray and positions from a hard-coded table keyed
    /// by GameConstants.levelNo (cases 0 to 11). In each case the arrays and position rows have
    /// totalTargets entries. It always returns 0, and Start ignores the value.
    /// </summary>
    private int setObjectives()
    {
        switch (GameConstants.levelNo)
        {
            case 0:
                 totalTargets=3;
                 targetTypes=new int[]{0,1, 2};
                 //Movement is static, so movement arrays are hardcoded...Default is static...
                 movementArray = new Target.MovementType[3];
                 positions = new float[,] {{-120f,-100.5f, 1715f}, {160f,-100.5f,1840f}, {65f,-100.5f,1800f}};
                break;
            case 1:
                  totalTargets = 4;
                 targetTypes=new int[]{0,1, 2, 0};
                 movementArray = new Target.MovementType[4];
                 // Only the fourth target (index 3) moves. Indices 0 to 2 keep the default
                 // movement.
                 movementArray[3]=Target.MovementType.SideWays;
                 positions = new float[,] {{156f,-100.5f, 1715f}, {-182f,-100.5f,1770f}, {-224f,-100.5f,1835f},{-60,-100.5f,1920f}};
                break;
            case 2:
                 totalTargets = 5;
                 targetTypes=new int[]{0,1, 2, 1, 2};
                 movementArray = new Target.MovementType[5];
                 movementArray[3]=Target.MovementType.SideWays;
                 movementArray[4]=Target.MovementType.SideWays;
                 positions = new float[,] {{156f,-100.5f, 1715f}, {-182f,-100.5f,1770f}, {-224f,-100.5f,1835f}, 
                     { -120f,-100.5f,1800},{50f, -100.5f, 1920f}};
                break;
            case 3:
                 totalTargets = 2;
                targetTypes=new int[]{3, 3};
                  movementArray = new Target.MovementType[2];
                  positions = new float[,] {{140, -100.5f,1451}, { -50f, -100.5f, 1690f}};
                break;
            case 4:
                 totalTargets = 4;
                 targetTypes=new int[]{ 3, 3, 3, 1};
                  movementArray = new Target.MovementType[4];
                  positions = new float[,]  {{200f, -100.5f, 1400f}, {-100, -100.5f, 1650f}, { 10f,-100.5f, 1250f}, {-200f,-100.5f,1325f}};
                break;
            case 5:
                 totalTargets = 5;
                 targetTypes=new int[]{  3, 3, 3, 2, 1};
                 movementArray = new Target.MovementType[5];
                 movementArray[3]=Target.MovementType.SideWays;
                 movementArray[4]=Target.MovementType.ForwardBackward;
                 positions = new float[,]  {{180, -100.5f, 1300f}, {250, -100.5f, 1325f}, { -100, -100.5f,1550f}, {-150f,-100.5f,1400f}, {75f, -100.5f, 1500f}};
                break;
            case 6:
                 totalTargets = 5;
                 targetTypes=new int[]{3, 3, 1, 0, 2};
                 movementArray = new Target.MovementType[5];
                 movementArray[2]=Target.MovementType.ForwardBackward;
				 movementArray[3]=Target.MovementType.SquareMovement;
                 positions = new float[,]  {{70,-100.5f, 500f}, {-182 ,-100.5f, 1000f}, { 120 ,-100.5f, 1100f}, {-75f,-100.5f, 660f},{50f,-100.5f, 500f}};
                break;
            case 7:
                 totalTargets = 6;
                 targetTypes=new int[]{3, 3, 3, 3, 1, 2};
                 movementArray = new Target.MovementType[6];
                 movementArray[4]=Target.MovementType.ForwardBackward;
				 movementArray[5]=Target.MovementType.SideWays;
                 positions = new float[,]  {{130,-100.5f, 500f}, {-152 ,-100.5f, 1000f}, { 150 ,-100.5f, 1100f}, {-100f,-100.5f, 660f},{20f,  -100.5f, 600f},{100f, -100.5f, 500f}};
                break;
            case 8:
                totalTargets = 8;
                // Eight targets. The last three each get a different movement kind, and the first
                // five keep the default.
                targetTypes = new int[] { 3, 3, 0, 1, 2, 0, 1, 2 };
                movementArray = new Target.MovementType[8];
                movementArray[5] = Target.MovementType.SideWays;
                movementArray[6] = Target.MovementType.ForwardBackward;
                movementArray[7] = Target.MovementType.SquareMovement;
                positions = new float[,] {{ 500, -100.5f, -250 }, { -350.0f, -100.5f, -150 }, { 250.0f, -100.5f, -100 },
                                             { 150.0f, -100.5f, 0 }, { 50.0f, -100.5f, 100}, { -182, -100.5f, 200 },
                                             { 70.0f, -100.5f, 150 }, { -130.0f, -100.5f, 500 }};
                break;
            case 9:
                totalTargets = 6;
                targetTypes = new int[] { 3, 3, 0, 1, 2, 2 };
                movementArray = new Target.MovementType[6];
                movementArray[2] = Target.MovementType.SideWays;
                movementArray[3] = Target.MovementType.SquareMovement;
                movementArray[4] = Target.MovementType.ForwardBackward;
                movementArray[5] = Target.MovementType.SquareMovement;
                positions = new float[,] {{ 200, -100.5f, -250 }, { -250.0f, -100.5f, -150 }, { -150.0f, -100.5f, -100 },
                                             { 0.0f, -100.5f, 100}, { 50, -100.5f, 300 },
                                             { -100.0f, -100.5f, 500 }};
                break;
            case 10:
                // Twelve targets, of which four move (indices 8 to 11).
                totalTargets = 12;
                targetTypes = new int[] { 3, 3, 3, 3,2, 0, 1, 2,  2, 0, 1, 2 };
                movementArray = new Target.MovementType[12];
                movementArray[8] = Target.MovementType.SideWays;
                movementArray[9] = Target.MovementType.SideWays;
                movementArray[10] = Target.MovementType.ForwardBackward;
                movementArray[11] = Target.MovementType.SquareMovement;
                positions = new float[,] {{ 640.0f, -100.5f, -900 }, { -350.0f, -100.5f, 400 }, { 200.0f, -100.5f, -600 },
                                           {150.0f, -100.5f, -250},{75.0f, -100.5f, -100 },{ 0.0f, -100.5f, 0},
                                           {-60f, -100.5f, 75}, {-120.0f, -100.5f, 150}, {120.0f, -100.5f, 250},{ -182, -100.5f, -800 },
                                            { 260.0f, -100.5f, 500 }, { -130.0f, -100.5f, 600 }};
                break;
            case 11:
                totalTargets = 12;
                targetTypes = new int[] { 3, 3, 3, 3, 3, 0, 1, 2, 2, 0, 1, 2 };
                movementArray = new Target.MovementType[12];
                movementArray[9] = Target.MovementType.SideWays;
                movementArray[10] = Target.MovementType.ForwardBackward;
                movementArray[11] = Target.MovementType.SquareMovement;
                positions = new float[,] {{ 640.0f, -100.5f, -1500 }, { -350.0f, -100.5f, -100 }, { 200.0f, -100.5f, -1200 },
                                           {150.0f, -100.5f, -250},{75.0f, -100.5f, -1000 },{ 0.0f, -100.5f, -200},
                                           {-60f, -100.5f, 0}, {-120.0f, -100.5f, 100}, {130.0f, -100.5f, 500},{ -182, -100.5f, -1100 },
                                            { 260.0f, -100.5f, 300 }, { -130.0f, -100.5f, 1800 }};
                break;     
        }
        return 0;
    }
    /// <summary>
    /// Receives a raycast hit on a target collider. The Target component is read from the
    /// collider's parent, so the collider must sit on a direct child of the target object.
    /// </summary>
    public void targetHit(RaycastHit hit)
    {
        // hitTarget decides whether the shot counts. Only a true result increments the counter.
        bool targetHitPerfectly=  hit.collider.transform.parent.gameObject.GetComponent<Target>().hitTarget(hit);
        if (targetHitPerfectly)
        {
            shotHitsOnTarget++;
        }
        
        // The text is refreshed on every hit, whether or not it counted.
        targetHitText.GetComponent<TextMesh>().text = shotHitsOnTarget + "/" + totalTargets;
         
        // Completion is rechecked after each hit, not every frame.
        checkLevelComplete();
    }
    /// <summary>
    /// Adds getScore from each spawned target. Start must have run first, or generatedTargets is
    /// still null.
    /// </summary>
    public int getTotalScore()
    {
        int score = 0;
        for (int i = 0; i < generatedTargets.Length; i++)
        {
            score = score + generatedTargets[i].GetComponent<Target>().getScore();
        }
        return score;
    }
    /// <summary>
    /// Counts the targets whose checkIfSpecificTargetHit is true. When that count reaches the
    /// number spawned, it sets isObjectiveCompleted. Nothing here sets the flag back to false.
    /// </summary>
    void checkLevelComplete()
    {
        int isComplete = 0;
        for (int i = 0; i < generatedTargets.Length; i++)
        {
            if(generatedTargets[i].GetComponent<Target>().checkIfSpecificTargetHit())
            {
                isComplete++;
            }
        }
        if (isComplete >= generatedTargets.Length)
        {
            Debug.Log("Level Completed");
            isObjectiveCompleted = true;
        }
    }
}
