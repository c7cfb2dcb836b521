/*
 * Fires the scene animator's FadeOutToNextScene trigger on touch.
 */
using UnityEngine;

public class ReplayButtonHandler : TouchButtonLogic {
	public Animator sceneAnimator;
	
	protected override void TouchAction() {
		sceneAnimator.SetTrigger("FadeOutToNextScene");
	}
}
