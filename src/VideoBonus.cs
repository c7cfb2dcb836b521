/*
 * Offers a continue after a game over in exchange for a rewarded video ad, on top of the bribe
 * bonus. Tapping it disables both bonuses, halts the scene fade and shows the ad after a short
 * delay. The outcome then decides between giving the life or resuming the fade. While an ad is
 * pending, Update shows or hides a no-connection notice from network reachability.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoBonus : BribeBonus
{
	public Color baseColor;
	public Color failedColor;
	public tk2dTextMesh noConnection;
	public SpriteRenderer noConnectionIcon;
	public SpriteRenderer blackZone;
	private bool clickedOnBonus;
	public GameAds gameAds;
	public BribeBonus continueBonus;

	protected override void GameOver (int speedLevel, bool byUser)
	{
		if (!gameAds.displayContinueRewardAds)
			return;

			// Resets the notice and colours on every game over, before the offer conditions are
			// checked.
			RemoveNoConnection ();

		clickedOnBonus = false;
		// The offer shows only for a game over not caused by the user, with bonuses left and uses
		// under maxCount.
		if (count > 0 && bonusUsed < maxCount && !byUser) {
			base.GameOver (speedLevel, byUser);
			Invoke ("Enable", 0.05f);
		}
	}

	public override void UseBonus ()
	{
		clickedOnBonus = true;
		blackZone.gameObject.SetActive (true);
		animator.SetTrigger ("UseItem");
		Disable ();
		continueBonus.Disable ();
		// Stops the scene from moving on while the ad plays; the fade is restarted in OnAdsEnd if
		// no life is given.
		bonuses.gameScene.CancelFadeToNextScene ();
		continueBonus.countDown.enabled = false;
		countDown.enabled = false;

		// Subscribed on each use and removed first thing in OnAdsEnd, so the handler runs once per
		// ad.
		gameAds.onAdsEnd += OnAdsEnd;
		Invoke ("ShowRewardedVideo", 0.5f);
	}

	private void ShowRewardedVideo ()
	{
		gameAds.Display ("rewardedVideo");
	}
	private void OnAdsEnd (ShowResult result, bool active)
	{
		gameAds.onAdsEnd -= OnAdsEnd;
		blackZone.gameObject.SetActive (false);
		Enable ();
		// Reduces to !active or Finished: with ads inactive the life is given without watching.
		if (!active || (active && result == ShowResult.Finished)) {
			//Give back live
			base.UseBonus ();
		} else {
			// A skipped ad ends the game without the notice; only a failed one shows it.
			if (result == ShowResult.Failed) {
				clickedOnBonus = false;
				DisplayNoConnection ();
			}
			bonuses.gameScene.FadeToNextScene (0, false);
			continueBonus.countDown.enabled = true;
			continueBonus.Enable ();
			countDown.enabled = true;
		}
	}

	private void DisplayNoConnection ()
	{
		noConnection.gameObject.SetActive (true);
		noConnectionIcon.gameObject.SetActive (true);
		noConnectionIcon.color = failedColor;
	}
	private void RemoveNoConnection ()
	{
		noConnection.gameObject.SetActive (false);
		noConnectionIcon.gameObject.SetActive (false);
		countTextMesh.color = baseColor;
		text.color = baseColor;
		countDown.textMesh.color = baseColor;
		icon.color = UnityEngine.Color.white;
	}

	public override void Update ()
	{
		base.Update ();

		if (!clickedOnBonus)
			return;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			DisplayNoConnection ();
		} else {
			RemoveNoConnection ();

		}
	}
}
