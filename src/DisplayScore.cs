/*
 * Holds references to a best-score text mesh and an animated money display.
 */
using UnityEngine;


public class DisplayScore : MonoBehaviour {
	public tk2dTextMesh bestScoreTextMesh;
	public MoneyAnimate currentMoney;

	public void DisplayPlayerScore () {
	}
}
