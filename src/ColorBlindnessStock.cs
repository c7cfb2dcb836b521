/*
 * In colour-blind mode, swaps in the alternate card sprite at startup and blackens the optional
 * graph renderer.
 */
using UnityEngine;

public class ColorBlindnessStock : MonoBehaviour {

	public Sprite colorblindnessCard;
	public SpriteRenderer graph;
	
	void Awake () {
		if(Options.colorBlindMode) {
			if(graph!=null) {
				graph.color = Color.black;
			}
			GetComponent<SpriteRenderer>().sprite = colorblindnessCard;
		}
	}
}
