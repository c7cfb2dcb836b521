/*
 * Drives the end scene: it plays theme music, lets a touch fast-forward the animation, records the
 * finished game's score into the profile and can open the rating page. Music restarts whenever the
 * theme changes while enabled. The back button fades out and targets the title scene.
 */
using UnityEngine;
using System.Collections.Generic;


public class EndSceneAnimatorHandler : LoadSceneTouchButton {
	public GameMenu agenda;
	public GameObject ratingPage;
	public Shop shop;

	public GameObject frank;
	public List<AudioClip> musics;
	
	private Animator animator;
	private bool hasSkippedAnimation = false;

	public GlobalTint replay;

	void Awake () {
		Singleton<BackButtonManager>.Instance.PushCallback(OnBackButtonPressed);
	}

	void OnEnable () {
		Profile.Theme.onPropertyValueChangedEvent += OnThemeChanged;
	}

	void OnDisable () {
		Profile.Theme.onPropertyValueChangedEvent -= OnThemeChanged;
	}

	void Start () {
		animator = gameObject.GetComponent<Animator>();
		if (Options.happierGameOver) {
			frank.SetActive(false);
		}

		UpdateMusic();
	}

	void OnThemeChanged (PlayerDataProperty property) {
		UpdateMusic();
	}

	void UpdateMusic () {
		Singleton<SoundManager>.Instance.StopMusic();

		if (Options.music != 0) {
			// Profile.theme indexes musics directly, so there must be one clip per theme; a music
			// option of 0 leaves the music stopped.
			Singleton<SoundManager>.Instance.musicClip = musics[Profile.theme];
			Singleton<SoundManager>.Instance.PlayMusic();
		}
	}

	protected override void TouchAction () {
		if (!hasSkippedAnimation) {
			// The first touch runs the rest of the animation at 100x speed; later touches do
			// nothing.
			animator.speed = 100;
			hasSkippedAnimation = true;
		}
	}

	void OnNotificationCheck () {
		// The rating page opens 2 seconds later only when a notification is due, the player has at
		// least 7 plays and has not rated; the notification time and count are saved before that.
		if (Game.DaysRemainingBeforeNotification() <= 0 && Profile.plays >= 7 && Game.rating == 0) {
			Game.SetLastNotificationTimeToNow();
			Game.numberOfNotifications++;
			agenda.boxCollider.enabled = true;
			Invoke("ShowRatingPage", 2f);
			PlayerDataPrefs.Save();
		}
	}

	void ShowRatingPage () {
		agenda.ShowMenu(ratingPage);
	}

	public void OnDisplayPlayerScore () {
		// Keeps the three most recent scores, newest first: [50, 40, 30] with a score of 70
		// becomes [70, 50, 40]. The current score is reset to 0, so a second call adds nothing.
		if (Game.currentScore > 0) {
			List<int> scores = new List<int>(Profile.lastScores);

			Profile.lastScore = Game.currentScore;
			Profile.moneyEarned += Game.currentScore;
			scores.Insert(0, Game.currentScore);
			if (scores.Count > 3) {
				scores.RemoveAt(scores.Count - 1);
			}

			Profile.lastScores = scores.ToArray();
			Game.currentScore = 0;
			Profile.UpdateNextPromotionLimit();
			PlayerDataPrefs.Save();
		}
	}

	public void OnDisplayAllButtons () {
	}

	void OnBackButtonPressed () {
		animator.SetTrigger("FadeOutToNextScene");
		sceneToLoadName = "TitleScene";
	}
}
