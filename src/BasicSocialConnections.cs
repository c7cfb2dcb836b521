/*
 * Wraps Unity's Social.Active platform for a singleton T. It handles authentication, opens the
 * native achievement and leaderboard screens, reports achievement progress and scores, and caches
 * loaded achievements and per-leaderboard scores. Every asynchronous completion does the same two
 * things in order: it raises the matching static event, then calls the optional per-call callback.
 * Reporting progress and posting a score return at once when the local user is not authenticated,
 * so neither the event nor the callback fires. A successful progress report reloads the
 * achievements, refreshing the cached array that IncrementAchievement, IsAchievementComplete and
 * GetAchievement read.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;

public class BasicSocialConnections<T> : Singleton<T> where T : MonoBehaviour
{
	#region Events
	/// <summary>
	/// Each backing delegate starts as a no-op lambda, so it can be raised with no subscribers.
	/// Because these fields are static in a generic class, each closed type T gets its own set,
	/// shared by every instance of that T.
	/// </summary>
	private static Action<bool>          onAuthenticationReturned  = (a) => {};
	public static event Action<bool>     OnAuthenticationReturned  { add { onAuthenticationReturned  += value; } remove { onAuthenticationReturned  -= value; } }

	private static Action<bool>          onPostScoreReturned = (a) => {};
	public static event Action<bool>     OnPostScoreReturned { add { onPostScoreReturned += value; } remove { onPostScoreReturned -= value; } }

	private static Action<IAchievement[]> onAchievementsLoaded = (a) => {};
	public static event Action<IAchievement[]> OnAchievementsLoaded { add { onAchievementsLoaded += value; } remove { onAchievementsLoaded -= value; } }

	private static Action<IScore[]>       onScoresLoaded = (a) => {};
	public static event Action<IScore[]>  OnScoresLoaded { add { onScoresLoaded += value; } remove { onScoresLoaded -= value; } }

	private static Action<bool>      onAchievementReported   = (a) => {};
	public static event Action<bool> OnAchievementReported   { add { onAchievementReported   += value; } remove { onAchievementReported   -= value; } }
	#endregion

	public bool IsUserAuthenticated
	{
		get
		{
			return Social.Active.localUser.authenticated;
		}
	}

	public void RequestAuthentication(Action<bool> callback = null)
	{
		// The platform's success flag goes first to OnAuthenticationReturned and then to the
		// caller's callback.
		Social.Active.localUser.Authenticate(delegate(bool hasAuthenticationSucceded)
		{	
			if (onAuthenticationReturned != null)
				onAuthenticationReturned(hasAuthenticationSucceded);
			
			if (callback != null)
				callback(hasAuthenticationSucceded);
		});
	}

	public void ShowAchievementUI(bool shouldRequestAutoAuthentication = true)
	{
		if (IsUserAuthenticated)
		{
			Social.Active.ShowAchievementsUI();
		} else {
			// The authentication result comes back in as shouldRequestAutoAuthentication. On
			// success (true) the user is now authenticated and the UI opens; on failure (false)
			// the retry skips authentication, so this never loops.
			if (shouldRequestAutoAuthentication)
				RequestAuthentication(ShowAchievementUI);
		}
	}

	public void ShowLeaderboardUI(bool shouldRequestAutoAuthentication = true)
	{
		if (IsUserAuthenticated)
		{
			Social.Active.ShowLeaderboardUI();
		} else {
			// Uses the same one-retry pattern as ShowAchievementUI.
			if (shouldRequestAutoAuthentication)
				RequestAuthentication(ShowLeaderboardUI);
		}
	}

	#region Achievements

	/// <summary>
	/// achievements and achievementsID are parallel: entry i of the ID list is the id of
	/// achievements[i]. LoadAchievements rebuilds both together, and GetAchievementWithId depends
	/// on this to map an id to its index.
	/// </summary>
	public IAchievement[] achievements;
	public List<string>   achievementsID = new List<string>();
	public IAchievement GetAchievementWithId(string id)
	{
		if(achievementsID.Contains(id))
		{
			return achievements[achievementsID.IndexOf(id)];
		}
		return null;
	}
	
	public void LoadAchievements(Action<IAchievement[]> callback = null)
	{
		Social.Active.LoadAchievements(delegate(IAchievement[] loadedAchievements)
		{	
			// The ID list is cleared first, so a null or empty load leaves both caches empty and
			// GetAchievementWithId returns null.
			achievementsID.Clear();
			if (loadedAchievements != null && loadedAchievements.Length > 0)
			{
				achievements = loadedAchievements;
				
				//Generate ID list with new achievements
				for(int i = 0; i < achievements.Length; i++)
				{
					achievementsID.Add( achievements[i].id );
				}
			}
			else
			{
				achievements = null;
			}
			
			Debug.Log("Achievements : " + achievementsID.ToString());
			
			if (onAchievementsLoaded != null)
				onAchievementsLoaded(achievements);
			
			if (callback != null)
				callback(achievements);
		});
	}
	
	// Not really report the progress, set it
	public void ReportAchievementProgress(string achievementId, float progress, Action<bool> callback = null)
	{
		// When the user is not authenticated, the call returns here; neither the callback nor
		// OnAchievementReported is invoked.
		if(!IsUserAuthenticated)
			return;
		
		Social.Active.ReportProgress(achievementId, progress, delegate(bool isReportSuccessful)
		{
			// Reloading after a successful report refreshes the cached percentCompleted that
			// IncrementAchievement adds to.
			if (isReportSuccessful)
				LoadAchievements();
			
			if (onAchievementReported != null)
				onAchievementReported(isReportSuccessful);
			
			if (callback != null)
				callback(isReportSuccessful);
		});
	}
	
	// To increment progress
	public void IncrementAchievement(string achievementID, float percentageToAdd, Action<bool> callback = null)
	{
		IAchievement achievement = GetAchievement(achievementID);
		if(achievement != null)
		{
			// Example: a cached percentCompleted of 40 with percentageToAdd 25 reports 65. If the
			// achievement is not cached (never loaded, or an unknown id), the else branch reports
			// just 25.
			ReportAchievementProgress(achievementID, (float)achievement.percentCompleted + percentageToAdd, callback);
		}
		else
		{
			ReportAchievementProgress(achievementID, percentageToAdd, callback);
		}
	}
	
	/// <summary>
	/// Reads only the cached array, so it returns false until LoadAchievements has filled it.
	/// </summary>
	public bool IsAchievementComplete(string achievementID)
	{
		if(achievements != null)
		{
			foreach (IAchievement ach in achievements)
			{
				if (ach.id == achievementID && ach.completed)
					return true;
			}
		}
		return false;
	}
	
	public IAchievement GetAchievement(string achievementID)
	{
		if(achievements != null)
		{
			foreach (IAchievement ach in achievements)
			{
				if (ach.id == achievementID)
					return ach;
			}
		}
		return null;
	}
	#endregion
	
	#region Scores
	public void PostScoreTo(string leaderboardId, long score, Action<bool> callback = null)
	{
		// When the user is not authenticated, nothing is sent and neither the event nor the
		// callback fires.
		if(IsUserAuthenticated)
			Social.Active.ReportScore(score, leaderboardId, delegate(bool wasScoreReportedSuccessfuly)
			{
				if (onPostScoreReturned != null)
					onPostScoreReturned(wasScoreReportedSuccessfuly);
				
				if (callback != null)
					callback(wasScoreReportedSuccessfuly);	
			});
	}


	public Dictionary<string, IScore[]> scores = new Dictionary<string, IScore[]>();
	
	public void LoadScores(string leaderboardId, Action<IScore[]> callback = null)
	{
		Social.Active.LoadScores(leaderboardId, delegate(IScore[] loadedScores)
		{	
			// Each load replaces the cached array for that leaderboard id, so the dictionary keeps
			// one entry per id.
			if(scores.ContainsKey(leaderboardId))
				scores[leaderboardId] = loadedScores;
			else
				scores.Add(leaderboardId, loadedScores);
			
			if (onScoresLoaded != null)
				onScoresLoaded(scores[leaderboardId]);
			
			if (callback != null)
				callback(scores[leaderboardId]);
		});
	}
	
	public long RetrieveScore(string leaderboardID, long defaultValue)
	{
		// Looks only at scores cached by LoadScores. Returns defaultValue when that leaderboard
		// was never loaded or holds no entry for the local user.
		if(scores.Count == 0 || scores.ContainsKey(leaderboardID) == false)
			return defaultValue;
		
		foreach (IScore score in scores[leaderboardID])
		{
			if (score.leaderboardID == leaderboardID && score.userID == Social.localUser.id)
			{
				return score.value;
			}
		}
		return defaultValue;
	}
	
	#endregion	
}
