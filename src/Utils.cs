using UnityEngine;

/// <summary>
/// Turns sizes laid out at the design resolution of 960 x 640 into sizes at the screen's resolution.
/// </summary>
public static class Utils {

	public static float getX (float w) {
		return w * Screen.width / 960f;
	}

	public static float getY (float h) {
		return h * Screen.height / 640f;
	}
}
