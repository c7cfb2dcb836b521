/*
 * On touch, hides the rank page's paper. An open button then shows the reset page and toggles the
 * statistics, and a yes button reloads through the shop's scene loader and moves the shop out.
 * Both flags may be set at once.
 */
using UnityEngine;

public class ResetButton : TouchButtonLogic {
	
	public NewRankTutorial newRankPage;
	public ShowStatisticsButton statsButton;
	public Shop shop;
	public bool isYesButton;
	public bool isOpenButton;
	
	public void ResetGame() {
		shop.GetComponent<LoadSceneTouchButton>().LoadScene(true);
		shop.GetComponent<SimpleMovement>().MoveOut();
	}
	
	protected override void TouchAction() {
		newRankPage.MoveOutPaper();
		
		if (isOpenButton) {
			newRankPage.ShowResetPage();
			statsButton.toggleDisplay();
		}
		
		if (isYesButton) {
			ResetGame();
		}
	}
	
}
