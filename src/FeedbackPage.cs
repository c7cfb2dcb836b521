/*
 * A feedback page in the game menu: its text area shows the stored feedback text and writes every
 * user edit back to it.
 */
using UnityEngine;
using System.Collections;


public class FeedbackPage : PageTurn {
	public GameMenu gameMenu;
	public TextArea textarea;
	public MeshRenderer textRenderer;

	protected override void OnEnable () {
		base.OnEnable();

		textarea.enabled = false;
		textarea.onUserChangeText += OnUserChangeText;
	}

	void OnDisable () {
		textarea.onUserChangeText -= OnUserChangeText;
	}

	protected override void OnChangeDisplay () {
		base.OnChangeDisplay();

		if (!displayed) {
			textarea.enabled = false;
		} else {
			// Records the page the menu came from, so leaving feedback returns there.
			previousPage = gameMenu.fromPage;
			gameMenu.previousPage = previousPage;
			StartCoroutine(DisplayWithDelay());
		}
		// The static text renders only while the page is hidden; while it is displayed, the text
		// area stands in its place.
		textRenderer.enabled = !displayed;
	}

	IEnumerator DisplayWithDelay () {
		// Empty feedback is prefilled with the comment matching the rating; the text area is only
		// enabled after 0.2 seconds.
		Game.feedback = Game.feedback == string.Empty ? gameMenu.GetComment() : Game.feedback;
		textarea.content = Game.feedback;
		yield return new WaitForSeconds(0.2f);
		textarea.enabled = true;
	}

	void OnUserChangeText (string text) {
		Game.feedback = text;
	}
}
