/*
 * Forwards each touch to another touch handler, if one is assigned, by forcing its action.
 */
using UnityEngine;

public class FullScreenTouchHandler : TouchButtonLogic {
	public TouchButtonLogic touchHandler;
	
	protected override void TouchAction () {
		if (touchHandler != null) {
			touchHandler.ForceTouchAction();
		}
	}
}
