/*
 * Keeps Game.shouldRequestLeaderboardAutoConnection in step with the leaderboard login. The flag
 * is cleared on Awake when Game.connectedToGameCenter is false and set again when
 * LeaderboardsManager reports a successful authentication; a failed authentication leaves it
 * unchanged.
 */
using UnityEngine;

public class LeaderboardConnectionChecking : MonoBehaviour 
{
	void Awake()
	{
		CheckLeaderboardConnection();	
	}

	void OnEnable()
	{
		LeaderboardsManager.OnAuthenticationReturned += UpdateGameOptions;
	}

	void OnDisable()
	{
		LeaderboardsManager.OnAuthenticationReturned -= UpdateGameOptions;
	}

	void UpdateGameOptions(bool hasConnectionSucceeded)
	{
		if(hasConnectionSucceeded)
		{ 
			Game.shouldRequestLeaderboardAutoConnection = true;
		}
	}
	
	void CheckLeaderboardConnection()
	{
		if(Game.connectedToGameCenter == false)
		{
			Game.shouldRequestLeaderboardAutoConnection = false;
		}
	}
}
