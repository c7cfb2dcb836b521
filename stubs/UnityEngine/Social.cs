// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms and its Impl and GameCenter
// namespaces): by default a local platform, as the engine's own: the local user signs in at once; reported scores and
// achievement progress are kept in memory for the run and returned by the Load calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unity's IUserProfile also has userName, isFriend, state and image; this stub keeps only id.
	/// </summary>
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	/// <summary>
	/// Unity's IAchievement also has hidden and a ReportProgress method, and lets id and
	/// percentCompleted be set; here all four members are read-only.
	/// </summary>
	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
		DateTime lastReportedDate { get; }
	}

	/// <summary>
	/// Unity's IScore also has date, formattedValue, rank and a ReportScore method; only these
	/// three remain here.
	/// </summary>
	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
		string userID { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform also declares LoadUsers, LoadAchievementDescriptions,
	/// CreateAchievement and CreateLeaderboard, among others; this stub keeps only these seven
	/// members.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		readonly List<Achievement> achievements = new List<Achievement>();
		readonly List<Score> scores = new List<Score>();

		public ILocalUser localUser { get { return user; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			Achievement achievement = achievements.Find(a => a.id == achievementID);
			if (achievement == null)
				achievements.Add(achievement = new Achievement(achievementID));
			achievement.percentCompleted = progress;
			achievement.lastReportedDate = DateTime.Now;
			callback?.Invoke(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback?.Invoke(achievements.ToArray());
		}

		// A board keeps each player's best score.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			Score best = scores.Find(s => s.leaderboardID == board && s.userID == user.id);
			if (best == null)
				scores.Add(new Score(board, score, user.id));
			else if (score > best.value)
				best.value = score;
			callback?.Invoke(true);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			callback?.Invoke(scores.Where(s => s.leaderboardID == leaderboardID).OrderByDescending(s => s.value).ToArray());
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[social] achievements: " + string.Join(", ", achievements.Select(a => a.id + " " + a.percentCompleted + "%")));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("[social] leaderboards: " + string.Join(", ", scores.Select(s => s.leaderboardID + " " + s.value)));
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public string id { get { return "0"; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback?.Invoke(true);
		}
	}

	public class Achievement : IAchievement
	{
		public Achievement(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
		public DateTime lastReportedDate { get; set; }
	}

	public class Score : IScore
	{
		public Score(string leaderboardID, long value, string userID)
		{
			this.leaderboardID = leaderboardID;
			this.value = value;
			this.userID = userID;
		}

		public string leaderboardID { get; private set; }
		public long value { get; set; }
		public string userID { get; private set; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Game Center exists on Apple devices only; elsewhere it is the local platform.
	public class GameCenterPlatform : Local
	{
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Active.LoadScores(leaderboardID, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}
