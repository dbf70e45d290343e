/*
 * Tweens the object's scale to a quarter size over two seconds with an overshooting ease, then
 * collapses it to zero and deactivates it.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {

	public void OnEnable()
	{
		iTween.ScaleTo (this.transform.gameObject, iTween.Hash ("scale", new Vector3 (0.25f, 0.25f, 0.25f), "time", 2.0f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "delAfterAnimation", "oncompletetarget", transform.gameObject));
	}

	void delAfterAnimation()
	{
		transform.localScale = new Vector3 (0f, 0f, 0f);
		transform.gameObject.SetActive (false);
	}
}
