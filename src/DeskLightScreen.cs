using UnityEngine;

/// <summary>
/// The desk light: lights up in gold when the gold bonus starts, then fades out.
/// </summary>
public class DeskLightScreen : ColorTransitionManager
{
	public Color goldColor = new Color(1f, 0.84f, 0f, 0.6f);
	public AnimationCurve goldCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float goldFadeInDuration = 0.3f;
	public float goldFadeOutDuration = 2f;

	public void PlayGoldBonusColor()
	{
		RemoveAllColorTransitions();
		AddColorTransition(goldColor, goldFadeInDuration, goldCurve);
		AddColorTransition(GetTransparentColor(goldColor), goldFadeOutDuration, goldCurve);
	}
}
