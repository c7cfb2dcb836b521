using UnityEngine;

/// <summary>
/// An option button of a menu page: a touch calls OnOptionButtonClicked with the menu.
/// </summary>
public abstract class PageOption : TouchButtonLogic
{
	public Menu menu;

	protected override void TouchAction()
	{
		OnOptionButtonClicked(menu);
	}

	public abstract void OnOptionButtonClicked(Menu menu);
}
