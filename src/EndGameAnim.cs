/*
 * Links the magazine animation to its menu: move-in end sets the close button state and reports
 * the menu open, move-out end fades to the title, and a cue plays the jingle.
 */
using UnityEngine;


public class EndGameAnim : MonoBehaviour {
	public EndGameMagazine magazine;
	public Animator magazineAnimator;
	public AudioClip magazineJingle;

	void OnMagazineMoveInFinished () {
		magazine.closeButton.SetInteger("State", 1);
		magazine.OnMenuHasOpened();
	}

	void OnMagazineMoveOutFinished () {
		magazine.FadeToTitleScreen();
	}

	void OnPlayJingle () {
		Singleton<SoundManager>.Instance.PlayVfx(magazineJingle);
	}
}
