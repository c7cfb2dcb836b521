/*
 * Shows how far the best reached level exceeds 8 (11 gives +3, and 8 or less shows nothing),
 * refreshing on enable and whenever that stat changes.
 */
using UnityEngine;

public class DisplayLevelOffset : MonoBehaviour {
	public tk2dTextMesh offset;
	
	// Use this for initialization
	void OnEnable () {
		UpdateOffset(null);
		Stats.MaxReachedLevel.onPropertyValueChangedEvent+=UpdateOffset;
	}

	void OnDisable () {
		Stats.MaxReachedLevel.onPropertyValueChangedEvent-=UpdateOffset;
	}

	void UpdateOffset (PlayerDataProperty property) {
		if(Stats.maxReachedLevel > 8) {
			offset.text = "+" + (Stats.maxReachedLevel - 8);
		}
		else {
			offset.text = string.Empty;
		}
	}
}
