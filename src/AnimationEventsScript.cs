using System;
using UnityEngine;

/// <summary>
/// Receives the event at the end of the progress bar's "ShowProgress" clip and passes it on.
/// </summary>
public class AnimationEventsScript : MonoBehaviour {

	public event Action<GameObject> progressBarFinished_Event;

	public void progressBarFinished () {
		if (progressBarFinished_Event != null)
			progressBarFinished_Event (gameObject);
	}
}
