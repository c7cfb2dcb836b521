/*
 * Touching loads the scene whose build index is one below the current one.
 */
using UnityEngine;


public class EndScreen : TouchButtonLogic {
	protected override void TouchAction () {
		Application.LoadLevel(Application.loadedLevel - 1);
	}
}
