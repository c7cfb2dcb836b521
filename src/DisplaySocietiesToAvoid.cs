/*
 * On start, writes the card generator's blue-card society names into two sets of text slots,
 * must-buy ones into the buy meshes and the rest into the skip meshes, in order; names beyond the
 * available meshes are dropped.
 */
using UnityEngine;


public class DisplaySocietiesToAvoid : MonoBehaviour {
	public tk2dTextMesh[] buyTextMeshes;
	public tk2dTextMesh[] skipTextMeshes;

	void Start () {
		CardsGenerator blueCardSelector = FindObjectOfType<CardsGenerator>();
		int buy = 0, skip = 0;
		foreach (Society society in blueCardSelector.blueCardSocieties) {
			if (society.mustBuy && buyTextMeshes.Length > buy) {
				buyTextMeshes[buy].text = society.name;
				buy++;
			} else if (!society.mustBuy && skipTextMeshes.Length > skip) {
				skipTextMeshes[skip].text = society.name;
				skip++;
			}
		}
	}
	
	void Update () {
	}
}
