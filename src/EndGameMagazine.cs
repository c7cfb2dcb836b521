/*
 * Runs the end-game magazine as a menu. Opening plays a victory jingle, slides the magazine in and
 * holds the close button at state 0 until the move-in ends. Closing from the first page stops the
 * music, sets an 8-second black fade, hides the buttons and slides the magazine out, after which
 * the title-screen fade follows.
 */
using UnityEngine;


public class EndGameMagazine : Menu {
	public PanelFading panelFading;
	public Animator magazineAnimator;
	public AudioClip victoryJingle;

	public override void ShowMenu (GameObject pageToShow, System.Action callback = null, bool hideButtons = false) {
		panelFading.impactObjects = false;
		base.ShowMenu(pageToShow, callback, hideButtons);
	}

	public override void OpenMenu () {
		Singleton<SoundManager>.Instance.PlayVfx(victoryJingle);
		magazineAnimator.SetTrigger("MagazineMoveIn");
		closeButton.SetInteger("State", 0);
	}

	protected override void OnFirstPageSelectedToClose () {
		Singleton<SoundManager>.Instance.StopMusic();
		panelFading.fadeOutColor = Color.black;
		panelFading.fadingDuration = 8f;

		HideAllButtons();
		magazineAnimator.SetTrigger("MagazineMoveOut");
	}
}
