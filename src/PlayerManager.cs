/*
 * Chooses the gameplay path. Every child of pathManager is disabled, then the one picked by
 * levelNo is enabled and assigned to the player's hoMove, which starts moving.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	public GameObject pathManager,player;
	private GameObject[] paths;
	private int[] levelNumbers;

	// Use this for initialization
	void Start () {
		paths = new GameObject[pathManager.transform.childCount];
		for(int i=0;i<pathManager.transform.childCount;i++){
			paths[i] = pathManager.transform.GetChild(i).gameObject;
			paths[i].SetActive(false);
		}
		// levelNo 7 maps to path 2, so levels 5 to 9 replay paths 0 to 4.
		levelNumbers = new int[]{0,1,2,3,4,0,1,2,3,4};
		paths [levelNumbers [GameConstants.levelNo]].SetActive (true);
		player.GetComponent<hoMove> ().pathContainer = paths[levelNumbers[GameConstants.levelNo]].GetComponent<PathManager> ();
		player.GetComponent<hoMove> ().StartMove ();
	}
}
