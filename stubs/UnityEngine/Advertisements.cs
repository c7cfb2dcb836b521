// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service here; Show shows nothing and its result callback
// reports Finished at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			Debug.Log("[ad] " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
