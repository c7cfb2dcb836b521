/*
 * Counts down from seconds on each enable, updating the text once per accumulated second and
 * raising the static onCountDownEndedEvent once when it reaches zero.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
	public int seconds;
	public tk2dTextMesh textMesh;

	public delegate void CountDownEndedEvent();
	public static event CountDownEndedEvent onCountDownEndedEvent;

	int remainingSeconds;
	float elapsedTime;

	void Awake() {
		textMesh = GetComponent<tk2dTextMesh>();
	}

	void OnEnable() {
		StartCountDown();
	}

	void StartCountDown() {
		remainingSeconds = seconds;
		textMesh.text = remainingSeconds.ToString();
	}

	void Update() {
		if(remainingSeconds > 0) {
			elapsedTime += Time.deltaTime;

			if(elapsedTime >= 1) {
				remainingSeconds--;
				// Time past one second is dropped, so each step lasts at least a second; with
				// seconds 5 the text goes from 5 down to 0.
				elapsedTime = 0;
				textMesh.text = remainingSeconds.ToString();

				if(remainingSeconds <= 0) {
					SendCountDownEndedEvent();
				}
			}
		}
	}

	void SendCountDownEndedEvent() {
		if(onCountDownEndedEvent != null) {
			onCountDownEndedEvent();
		}
	}
}
