/*
 * The singleton social connection for the game's best-score leaderboard. On Awake it picks the
 * leaderboard id for the running platform, activates Google Play Games as Social.Active, and
 * requests authentication if the local user is not yet signed in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using Application = UnityEngine.Application;

public class LeaderboardsManager : BasicSocialConnections<LeaderboardsManager>
{
	public string         bestscoreIPhone      = "The_Firm_Best_Score";
	public string         bestscoreAndroid     = "YOUR_ANDROID_LEADERBOARD_ID";

  	private string        bestscoreLeaderboard = string.Empty;

  	public AchievementsContainer achivements = new AchievementsContainer();

	void Awake()
	{
		bestscoreLeaderboard = RetrievePlatformBestscoreLeaderboard();
		
		Init();

		// Init must run first, so this check and any authentication request go to the Play Games
		// platform it has just activated.
		if(Social.Active.localUser.authenticated == false)
			RequestAuthentication();
	}
	#region GOOGLE PLAY
	private void Init()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		// Activate the Google Play Games platform
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}
	#endregion
	string RetrievePlatformBestscoreLeaderboard()
	{
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				return bestscoreAndroid;
			
			case RuntimePlatform.IPhonePlayer:
				return bestscoreIPhone;
				
			default:
				// Any platform other than Android and iPhone, the editor included, gets an empty
				// leaderboard id.
				return string.Empty;
		}
	}
	
	public void PostBestScore(long score, Action<bool> callback)
	{
		// Like PostScoreTo, this sends nothing and never calls the callback while the user is not
		// authenticated.
		PostScoreTo(bestscoreLeaderboard, score, callback);
	}

}
