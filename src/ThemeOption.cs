/*
 * Applies the base option's touch, then turns off automatic theme selection.
 */
using UnityEngine;
using I2.Loc;

public class ThemeOption : GameOption
{
	protected override void TouchAction()
	{
		base.TouchAction();

		Profile.automaticTheme = false;
	}
}
