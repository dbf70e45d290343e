/*
 * Turns on the child group that matches the saved Level and counts completed objectives.
 * isTargetAchieved is set once the count reaches that level's entry in levelTargetCount.
 * getNextObjective returns the first active child of the activated group, or null.
 */
using UnityEngine;

public class TargetObjectives : MonoBehaviour {

	private int count;
	public int[] levelTargetCount = new int[] {1,2,3,4,5,6,7,8,9,10,11,12,13,14,15};
	private int currentLevel;

	GameObject[] children;
	int childrenCount;
	public bool isTargetAchieved;
	void Awake () {
		count = 0;
		isTargetAchieved = false;
	}

	// Use this for initialization
	void Start () {
		currentLevel = PlayerPrefs.GetInt ("Level");
		Debug.Log ("Current Level "+currentLevel);
		// If the level is 0 or higher than the number of children, nothing is activated.
		// childrenCount then stays 0 and getNextObjective returns null.
		if (currentLevel > 0 && currentLevel <= transform.childCount) {
			GameObject target =	transform.GetChild (currentLevel-1).gameObject;
			target.SetActive(true);
			childrenCount = target.transform.childCount;
			children = new GameObject[childrenCount];
			for(int index = 0; index < childrenCount ;index++){
				children[index] = target.transform.GetChild(index).gameObject;
			}			
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Example: level 3 needs a count of 3 or more. A level past the end of the array never
		// counts as achieved.
		if(!isTargetAchieved && currentLevel > 0 && currentLevel <= levelTargetCount.Length && levelTargetCount[currentLevel-1] <= count  )
		{
			isTargetAchieved = true;
			Debug.Log("Target Achieved");
		}
	}
	public void updateCount(){
		count ++;
	}

	public Transform getNextObjective(){
		for(int index = 0; index < childrenCount ;index++){
			// Order follows the child order, so the earliest active objective is returned first.
			if(children[index].activeSelf){
				return children[index].transform;
			}
		}
		return null;
	}
}
