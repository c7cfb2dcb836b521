/*
 * On enable, hides the children except the background, plays a 0.2 s squash and fade, then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class CardDestroy : MonoBehaviour {

	public tk2dSprite background;

	void OnEnable() {
		StartCoroutine(Animate());
	}

	void DestroyCard() {
		Destroy(gameObject);
	}

	void HideAll() {
		for(int i = 0; i < transform.childCount; ++i) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	IEnumerator Animate() {
		HideAll();

		background.gameObject.SetActive(true);

		float elapsedTime = 0;
		float duration = 0.2f;
		float scale = 0;
		Color transparency = new Color(1f, 1f, 1f, 0f);

		// scale runs from 0 to 1: at 0.1 s it is 0.5, which gives a colour lerp of 0.75 toward
		// transparent and a local scale of (1.25, 0.5); the last frame can overshoot 1.
		do {
			elapsedTime += Time.deltaTime;

			scale = elapsedTime / duration;

			background.color = Color.Lerp(Color.white, transparency, 0.5f + scale/2);

			transform.localScale = new Vector3(1f + scale / 2, 1f - scale, 1f);
			
			yield return new WaitForEndOfFrame();

		} while (scale < 1);

		DestroyCard();
	}
}
