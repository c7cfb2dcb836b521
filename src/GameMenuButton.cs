/*
 * On touch, a comment button sends feedback, a rate button opens the store link, and any other
 * type turns the open menu to targetPage.
 */
using UnityEngine;


public class GameMenuButton : TouchButtonLogic {
	public GameObject targetPage;
	public GameMenu menu;
	public ButtonType type;

	public enum ButtonType {
		commentButton,
		rateButton,
	}
	
	protected override void TouchAction () {
		switch (type) {
			case ButtonType.commentButton:
				menu.SendComments();
				break;
			case ButtonType.rateButton:
				menu.RateGame();
				break;
			default:
				if (menu.isOpen) {
					menu.SelectPage(targetPage);
				}
				break;
		}
	}
}
