/*
 * Wraps Unity's Social API for sign-in, leaderboards and achievements, and caches what it loads.
 * Initialize starts authentication. On success, ProcessAuthentication requests the scores of
 * leaderboardID and the achievement list into the two arrays, then raises onFinishedAuthentication
 * whatever the outcome. Achievement and score queries read only those cached arrays, so they
 * return false, null or the default until the asynchronous loads have called back. Each public
 * call that talks to the platform first checks that the local user is authenticated and otherwise
 * does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterManager : Singleton<GameCenterManager>
{
    /// <summary>
    /// Only leaderboardID is used to load scores; the other three IDs are available for callers to
    /// pass to ReportScore.
    /// </summary>
    public string leaderboardID;
    public string efficiencyLeaderboardID;
    public string totalProfitsLeaderboardID;
    public string chairmanLeaderboardID;

    public delegate void FinishedAuthentication(bool success);
    /// <summary>
    /// Static, so listeners can subscribe without holding the instance; it is raised once per
    /// authentication attempt with that attempt's result.
    /// </summary>
    public static event FinishedAuthentication onFinishedAuthentication;

    IScore[] scores = null;
    IAchievement[] achievements = null;

    void Awake()
    {
    }

    public void Initialize()
    {
        // Keeps this object alive across scene loads, so the cached arrays and pending callbacks
        // survive a scene change.
        DontDestroyOnLoad(this);

        // Sign in (Authenticate)
        if (!IsUserAuthenticated())
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
    }

    public bool IsUserAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public void ShowAchievementUI()
    {
        if(IsUserAuthenticated())
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboardUI()
    {
        if (IsUserAuthenticated())
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ReportScore(long score, string leaderBoardID, Action<bool> callback)
    {
        if (IsUserAuthenticated())
        {
            // The callback is passed straight through, and it is never invoked when the user is
            // not authenticated.
            Social.ReportScore(score, leaderBoardID, callback);
        }
    }

    /// <summary>
    /// Turns an increment into the absolute percentage the platform expects: with 40 percent
    /// cached, adding 10 reports 50. An achievement missing from the cache, for example before
    /// loading has finished, is reported with the increment alone.
    /// </summary>
    public bool AddAchievementProgress(string achievementID, float percentageToAdd)
    {
        IAchievement achievement = GetAchievement(achievementID);

        if (achievement != null)
        {
            return ReportAchievementProgress(achievementID, (float)achievement.percentCompleted + percentageToAdd);
        }
        else
        {
            return ReportAchievementProgress(achievementID, percentageToAdd);
        }
        
    }

    public bool ReportAchievementProgress(string achievementID, float progressCompleted)
    {
        if (IsUserAuthenticated())
        {
            // An achievement already cached as completed is not reported again and counts as
            // success.
            if (IsAchievementComplete(achievementID) == false)
            {
                bool success = false;
                Social.ReportProgress(achievementID, progressCompleted, (bool result) =>
                {
                    if (result)
                    {
                        success = true;

                        // Reloading after a successful report refreshes the cache, so later
                        // AddAchievementProgress calls start from the new percentage.
                        LoadAchievements();
                    }
                    else
                    {
                        success = false;
                    }

                });
                return success;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    public void ResetAchievements()
    {
    }

    void LoadAchievements()
    {
        // Asynchronous, so the achievements array keeps its old value until
        // ProcessLoadedAchievements runs.
        Social.LoadAchievements(ProcessLoadedAchievements);
    }


    void LoadScores()
    {
        Social.LoadScores(leaderboardID, ProcessLoadedScores);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");

            // Request achievements
            LoadScores();
            LoadAchievements();
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }

        // Checks if anyone is listening to the event and invoke if its the case
        if (onFinishedAuthentication != null)
        {
            // Fired right after the load requests start, so their results may not be cached yet.
            onFinishedAuthentication(success);
        }
    }

    void ProcessLoadedScores(IScore[] scores)
    {
        if (this.scores != null)
        {
            this.scores = null;
        }

        this.scores = scores;
    }
    
    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (this.achievements != null)
        {
            this.achievements = null;
        }

        this.achievements = achievements;
    }

    bool IsAchievementComplete(string achievementID)
    {
        if (achievements != null)
        {
            foreach (IAchievement achievement in achievements)
            {
                // Matches on ID and completion together, so an achievement that is cached but
                // incomplete, or not cached at all, returns false.
                if (achievement.id == achievementID && achievement.completed)
                {
                    return true;
                }
            }
        }

        return false;
    }

    IAchievement GetAchievement(string achievementID)
    {
        if (achievements != null)
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.id == achievementID)
                {
                    return achievement;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// On a true status the cache is dropped and reloaded from the platform.
    /// </summary>
    void ResetAchievementsHandler(bool status)
    {
        if (status)
        {
            if (achievements != null)
            {
                achievements = null;
            }

            LoadAchievements();
        }
    }

    /// <summary>
    /// Searches only the scores loaded for leaderboardID at sign-in and returns the local user's
    /// value. Any other leaderboard ID, or no loaded scores, yields defaultValue.
    /// </summary>
    public long RetrieveScore(string leaderboardID, long defaultValue)
    {
        if (scores == null || scores.Length == 0)
        {
            return defaultValue;
        }

        foreach (IScore score in scores)
        {
            if (score.leaderboardID == leaderboardID && score.userID == Social.localUser.id)
            {
                return score.value;
            }
        }

        return defaultValue;
    }

}
