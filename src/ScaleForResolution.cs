/*
 * Once in Awake, multiplies the scale of the listed objects by a factor when the screen's
 * height-to-width ratio is at most 4:3.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleForResolution : MonoBehaviour {
	public float scale;

	public List<Transform> objectsToScale;

	void ScaleObjects(){ 
		foreach (Transform obj in objectsToScale) {
			// Multiplies rather than sets the scale, so each call compounds; only Awake calls
			// this.
			obj.localScale = obj.localScale * scale;
		}
	}

	bool IsIPad(){ 
		float width = Screen.currentResolution.width;
		float height = Screen.currentResolution.height;
		
		float ratio = height / width;

		// For example, a width of 1536 and a height of 2048 give 1.333, which scales; a width of
		// 1080 and a height of 1920 give about 1.78, which does not.
		return ratio <= 1.3333334f;
	}

	// Use this for initialization
	void Awake () {
		if (IsIPad ())
			ScaleObjects ();
	}
}
