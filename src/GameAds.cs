using UnityEngine;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an ad through the ad service and tells onAdsEnd the result and whether ads were active.
/// </summary>
public class GameAds : MonoBehaviour
{
	public bool displayAds = true;
	public int gamesBetweenAds = 3;
	public bool displayContinueRewardAds = true;

	public event Action<ShowResult, bool> onAdsEnd;

	public void Display(string placement)
	{
		if(!displayAds)
		{
			onAdsEnd(ShowResult.Skipped, false);
			return;
		}
		Advertisement.Show(placement, new ShowOptions { resultCallback = result => onAdsEnd(result, true) });
	}
}
