/*
 * Shrinks the object to 90% at startup when screen height over width lies in [1.2667, 1.4), as
 * with 768×1024 (1.33) but not 1080×1920 (1.78).
 */
using UnityEngine;

public class CardsPileScale : MonoBehaviour {
	
	bool IsIpad() {
		float width = Screen.currentResolution.width;
		float height = Screen.currentResolution.height;
		float ratio = height / width;
		
		return ratio >= 1.2666666666666666 && ratio < 1.4;
	}


	void Awake() {
		if(IsIpad()) {
			transform.localScale *= 0.9f;
		}
	}
}
