/*
 * Closes the agenda on touch, then leaves the profile selection screen if a new profile was just
 * created, or loads the game scene otherwise.
 */
using UnityEngine;

public class StartFirstDayButton : TouchButtonLogic {
	public GameMenu agenda;
	public LoadSceneTouchButton gameScene;
	public TitleSceneInit titleScene;

	protected override void TouchAction() {			
		if(titleScene.createdNewProfile)
			agenda.CloseMenu(OnAgendaClosed);
		else
			agenda.CloseMenu(LoadGameScene);
	}

	private void OnAgendaClosed() {
		agenda.LeaveProfileSelectionScreen();
	}

	private void LoadGameScene() {
		gameScene.LoadScene(true);
	}
}
