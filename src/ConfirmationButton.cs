using UnityEngine;

/// <summary>
/// The yes or no button of a menu's confirmation.
/// </summary>
public class ConfirmationButton : TouchButtonLogic
{
	public Menu menu;
	public bool answer;

	protected override void TouchAction()
	{
		menu.AnswerConfirmation(answer);
	}
}
