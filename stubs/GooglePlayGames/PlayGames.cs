// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): no sign-in service here; the
// platform behaves as the engine's local social platform (a local player signs in, reports are kept for the run).
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		// As the plug-in does, a second call keeps the platform already made.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = Instance;
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
	}
}
