/*
 * Hides this object's sprite while the game is paused and shows it again on resume, listening to
 * those events only while enabled.
 */
using UnityEngine;

public class BonusScreenEffectHandler : MonoBehaviour {

	void OnEnable() {
		EventManager.onGamePauseEvent+=OnPause;
		EventManager.onGameResumeEvent+=OnResume;
	}

	void OnDisable() {
		EventManager.onGamePauseEvent-=OnPause;
		EventManager.onGameResumeEvent-=OnResume;
	}

	void OnPause() {
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
	}

	void OnResume() {
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
	}
}
