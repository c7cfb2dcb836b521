/*
 * Holds the persisted Game group of player data, with each entry fetched by Get, which keys
 * GetProperty by the group and enum names. Lower-case static properties wrap the typed value, and
 * capitalized ones return the PlayerDataProperty itself so callers can subscribe to
 * onPropertyValueChangedEvent. Awake records the platform. OnEnable first brings profile counts,
 * the Christmas flag, the notification time, any pending leaderboard score, the save slot and the
 * language up to date, then subscribes to the events that keep them current; OnDisable removes
 * those handlers. Timestamps are kept as DateTime.ToBinary strings and parsed back to count whole
 * days.
 */
using UnityEngine;
using System;
using I2.Loc;

public class Game : PlayerDataManager
{
	public enum Group
	{
		Game
	}
	
	public enum Music
	{
		None,
		TheFirm,
		AHappyTrader,
		Christmas,
		HyperCaffeine
	}

	public enum Property
	{
		Version,
		LastSaveSlotID,
		CurrentSaveSlotID,
		LastNotificationTime, 
		NumberOfNotifications, 
		LastUpdatePullTime,
		CurrentUpdate,
		CurrentNews,
		CurrentNewsColor,
		UnreadNews,
		
		Plays,
		PlayTime,
		CurrentScore,
		CurrentStreak,
		HasNewHighScore,
		NumberOfProfiles,
		
		DebugMode,
		Rating,
		ConnectedToGameCenter,
		InProfileSelectionScreen,
		CurrentLanguage,
		OfferedCoffees,
		TotalCards,
		ScoreForLeaderBoard,
		RuntimePlatform,
		shouldRequestLeaderboardAutoConnection,
		Christmas,
		LocalLanguage,
		RemainingLevelTime,
		Feedback,
		GamesSinceLastAd,
		NoAds
	}

	public static string version
	{
		get{ return Get(Property.Version).stringValue; }
		set{ Get(Property.Version).stringValue = value; }
	}
	
	public static bool debugMode
	{
		get{ return Get(Property.DebugMode).boolValue; }
		set{ Get(Property.DebugMode).boolValue = value; }
	}
	
	public static bool noAds
	{
		get{ return Get(Property.NoAds).boolValue; }
		set{ Get(Property.NoAds).boolValue = value; }
	}
	
	public static PlayerDataProperty NoAds
	{
		get{ return Get(Property.NoAds);}
	}
	
	public static PlayerDataProperty Version
	{
		get{ return Get(Property.Version);}
	}
	
	public static bool unreadNews
	{
		get{ return Get(Property.UnreadNews).boolValue; }
		set{ Get(Property.UnreadNews).boolValue = value; }
	}
	
	public static bool christmas
	{
		get{ return Get(Property.Christmas).boolValue; }
		set{ Get(Property.Christmas).boolValue = value; }
	}
	
	public static PlayerDataProperty LastSaveSlotID
	{
		get{ return Get(Property.LastSaveSlotID); }
	}
	
	public static int lastSaveSlotID
	{
		get{ return Get(Property.LastSaveSlotID).intValue; }
		set{ Get(Property.LastSaveSlotID).intValue = value; }
	}
	
	public static int currentSaveSlotID
	{
		get{ return Get(Property.CurrentSaveSlotID).intValue; }
		set{ Get(Property.CurrentSaveSlotID).intValue = value; }
	}
	
	public static int scoreForLeaderBoard
	{
		get{ return Get(Property.ScoreForLeaderBoard).intValue; }
		set{ Get(Property.ScoreForLeaderBoard).intValue = value; }
	}
	
	public static PlayerDataProperty ScoreForLeaderBoard
	{
		get{ return Get(Property.ScoreForLeaderBoard); }
	}
	
	public static string lastNotificationTime
	{
		get{ return Get(Property.LastNotificationTime).stringValue; }
		set{ Get(Property.LastNotificationTime).stringValue = value; }
	}
	
	public static string feedback
	{
		get{ return Get(Property.Feedback).stringValue; }
		set{ Get(Property.Feedback).stringValue = value; }
	}
	
	public static string lastUpdatePullTime
	{
		get{ return Get(Property.LastUpdatePullTime).stringValue; }
		set{ Get(Property.LastUpdatePullTime).stringValue = value; }
	}
	
	public static PlayerDataProperty LastUpdatePullTime
	{
		get{ return Get(Property.LastUpdatePullTime); }
	}
	
	public static string[] currentUpdate
	{
		get{ return Get(Property.CurrentUpdate).stringValues; }
		set{ Get(Property.CurrentUpdate).stringValues = value; }
	}
	
	public static PlayerDataProperty CurrentUpdate
	{
		get{ return Get(Property.CurrentUpdate); }
	}
	
	public static string[] currentNews
	{
		get{ return Get(Property.CurrentNews).stringValues; }
		set{ Get(Property.CurrentNews).stringValues = value; }
	}
	
	public static PlayerDataProperty CurrentNews
	{
		get{ return Get(Property.CurrentNews); }
	}
	
	public static Color currentNewsColor
	{
		get{ return Get(Property.CurrentNewsColor).colorValue; }
		set{ Get(Property.CurrentNewsColor).colorValue = value; }
	}
	
	public static int currentScore
	{
		get{ return Get(Property.CurrentScore).intValue; }
		set{ Get(Property.CurrentScore).intValue = value; }
	}
	
	public static int currentStreak
	{
		get{ return Get(Property.CurrentStreak).intValue; }
		set{ Get(Property.CurrentStreak).intValue = value; }
	}
	
	public static int plays
	{
		get{ return Get(Property.Plays).intValue; }
		// Writes go through SetPlays, so any nonzero assignment also updates the stats and profile
		// counters.
		set{ SetPlays(value); }
	}
	
	public static float playTime
	{
		get{ return Get(Property.PlayTime).floatValue; }
		set{ Get(Property.PlayTime).floatValue = value; }
	}
	
	public static int totalCards
	{
		get{ return Get(Property.TotalCards).intValue; }
		set{ Get(Property.TotalCards).intValue = value; }
	}
	
	public static bool hasNewHighScore
	{
		get{ return Get(Property.HasNewHighScore).boolValue; }
		set{ Get(Property.HasNewHighScore).boolValue = value; }
	}
	
	public static int offeredCoffees
	{
		get{ return Get(Property.OfferedCoffees).intValue; }
		set{ Get(Property.OfferedCoffees).intValue = value; }
	}
	
	public static int numberOfProfiles
	{
		get{ return Get(Property.NumberOfProfiles).intValue; }
		set{ Get(Property.NumberOfProfiles).intValue = value; }
	}
	
	public static int numberOfNotifications
	{
		get{ return Get(Property.NumberOfNotifications).intValue; }
		set{ Get(Property.NumberOfNotifications).intValue = value; }
	}
	
	public static PlayerDataProperty NumberOfProfiles
	{
		get{ return Get(Property.NumberOfProfiles);}
	}
	
	public static int rating
	{
		get{ return Get(Property.Rating).intValue; }
		set{ Get(Property.Rating).intValue = value; }
	}
	
	public static int gamesSinceLastAd
	{
		get{ return Get(Property.GamesSinceLastAd).intValue; }
		set{ Get(Property.GamesSinceLastAd).intValue = value; }
	}
	
	public static PlayerDataProperty GamesSinceLastAd
	{
		get{ return Get(Property.GamesSinceLastAd);}
	}
	
	public static bool connectedToGameCenter
	{
		get{ return Get(Property.ConnectedToGameCenter).boolValue; }
		set{ Get(Property.ConnectedToGameCenter).boolValue = value; }
	}
	
	public static bool inProfileSelectionScreen
	{
		get{ return Get(Property.InProfileSelectionScreen).boolValue; }
		set{ Get(Property.InProfileSelectionScreen).boolValue = value; }
	}
	
	public static float remainingLevelTime
	{
		get{ return Get(Property.RemainingLevelTime).floatValue;}
		set{ Get(Property.RemainingLevelTime).floatValue = value; }
	}
	
	public static float iOSVersion
	{
		get
		{ 
			// TryParse overwrites this initial -1 and leaves 0 when the text is not a number, so a
			// non-iOS system string yields 0.
			float retValue = -1f;
			string systemInfo = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			// Only the major part is kept: "iPhone OS 9.3.1" becomes "9.3.1", is split at the
			// dots, and gives 9.
			float.TryParse(systemInfo.Split('.')[0], out retValue);
			
			return retValue;
		}
	}
	
	public static string runtimePlatform
	{
		get{ return Get(Property.RuntimePlatform).stringValue; }
		set{ Get(Property.RuntimePlatform).stringValue = value; }
	}
	
	public static PlayerDataProperty CurrentLanguage
	{
		get{ return Get(Property.CurrentLanguage); }
	}
	
	public static string currentLanguage
	{
		get{ return Get(Property.CurrentLanguage).stringValue; }
		set{ Get(Property.CurrentLanguage).stringValue = value; }
	}
	
	public static string localLanguage
	{
		get{ return Get(Property.LocalLanguage).stringValue; }
		set{ Get(Property.LocalLanguage).stringValue = value; }
	}
	
	public static PlayerDataProperty Get(Game.Property property)
	{
		// The enum member name is the storage key, so renaming a Property member changes which
		// stored value is read.
		return GetProperty(Game.Group.Game.ToString(), property.ToString());
	}
	
	public static void SetPlays(int value)
	{
		// The value is stored first in every case; only the counter side effects below depend on
		// it.
		Get(Game.Property.Plays).intValue = value;
		if(value == 0)
		{
			return; // a reset of the count (title screen, analytics) is no play
		}
		
		// Each nonzero call adds exactly one play whatever the value, so setting plays to 3 raises
		// Stats.totalPlays by 1, not 3. Profile.plays rises only while Profile.rank is 5 or less.
		Stats.totalPlays++;
		if(Profile.rank <= 5)
		{
			Profile.plays ++;
		}
	}
	
	public static int DaysRemainingBeforeNotification()
	{
		int[] days = Presets.daysBetweenNotifications;
		// The gap grows with the number of notifications already sent and sticks at the last
		// entry. With days {1, 3, 7} and five notifications, the index clamps to 2 and gives 7. An
		// empty array falls back to 30.
		int daysBetweenNotifications = (days.Length > 0) ? days[Mathf.Clamp(numberOfNotifications, 0, days.Length - 1)] : 30;
		// The result is negative once the gap has passed. For example, 7 days minus 9 elapsed
		// gives -2.
		return daysBetweenNotifications - GetDaysSinceLastNotification();
	}

	public static void SetLastNotificationTimeToNow()
	{
		// ToBinary keeps the DateTime Kind along with the ticks, and LastNotificationAsDateTime
		// reverses it with FromBinary.
		lastNotificationTime = DateTime.Now.ToBinary().ToString();
	}
	
	public static void SetLastUpdatePullTimeToNow()
	{
		lastUpdatePullTime = DateTime.Now.ToBinary().ToString();
	}
	
	static public int GetDaysSinceLastUpdatePull()
	{
		TimeSpan timeSpan = DateTime.Now.Subtract(LastUpdatePullAsDateTime());
		return timeSpan.Days;
	}
	
	static public int GetDaysSinceLastNotification()
	{
		TimeSpan timeSpan = DateTime.Now.Subtract(LastNotificationAsDateTime());
		// TimeSpan.Days counts whole days only, so 47 hours since the last notification gives 1.
		return timeSpan.Days;
	}
	
	public static DateTime LastNotificationAsDateTime()
	{
		// Expects the number written by SetLastNotificationTimeToNow; CheckNotificationTime seeds
		// it on enable when it is empty.
		long lastUpdatedAtBinary = System.Convert.ToInt64(lastNotificationTime);
		return DateTime.FromBinary(lastUpdatedAtBinary);
	}
	
	public static DateTime LastUpdatePullAsDateTime()
	{
		// Before any pull has been recorded, the notification time is used instead, so the first
		// pull interval is measured from that moment.
		string storedTime = string.IsNullOrEmpty(lastUpdatePullTime) ? lastNotificationTime : lastUpdatePullTime;
		long lastUpdatedAtBinary = System.Convert.ToInt64(storedTime);
		return DateTime.FromBinary(lastUpdatedAtBinary);
	}
	
	public static bool shouldRequestLeaderboardAutoConnection
	{
		get{ return Get(Property.shouldRequestLeaderboardAutoConnection).boolValue; }
		set{ Get(Property.shouldRequestLeaderboardAutoConnection).boolValue = value; }
	}
	
	private void Awake()
	{
		// Stores the platform enum's name as text, such as "IPhonePlayer", alongside the other
		// Game data.
		runtimePlatform = Application.platform.ToString();
	}
	
	private void OnEnable()
	{
		// Slot ID 0 stands for no selected slot, both here and in OnChangedSaveSlot, so the
		// profile screen shows when there are no slots or none is chosen.
		inProfileSelectionScreen = (PlayerData.NumberOfSaveSlots() == 0 || PlayerData.currentSaveSlotID == 0);
		UpdateNumberOfProfiles();
		
		UpdateChristmas();
		
		CheckNotificationTime();
		
		CheckScoreForLeaderBoard();
		
		// Applied once with the current slot before subscribing, so lastSaveSlotID and
		// currentSaveSlotID are right even if no change event follows.
		OnChangedSaveSlot(PlayerData.currentSaveSlotID);
		
		Options.Music.onPropertyValueChangedEvent += OnMusicChanged;
		PlayerData.onChangedSaveSlotEvent += OnChangedSaveSlot;
		PlayerData.onNumberOfSaveSlotsChangedEvent += OnNumberOfSaveSlotsChanged;
		BasicSocialConnections<LeaderboardsManager>.OnAuthenticationReturned 	+= OnGameCenterFinishedAuthentication;
		ScoreForLeaderBoard.onPropertyValueChangedEvent += OnScoreForLeaderBoardChanged;
		
		currentSaveSlotID = PlayerData.currentSaveSlotID;

		// The language is resolved before either language subscription is added. Afterwards, a
		// change to either CurrentLanguage or Options.Language recomputes it.
		UpdateLanguage();
		CurrentLanguage.onPropertyValueChangedEvent += OnGameLanguageChanged;
		Options.Language.onPropertyValueChangedEvent += OnGameLanguageChanged;
		
		// This runs after CheckScoreForLeaderBoard, so the posting check above used the connection
		// flag stored from before; OnGameCenterFinishedAuthentication updates it later.
		connectedToGameCenter = Singleton<LeaderboardsManager>.Instance.IsUserAuthenticated;
	}
	
	private void OnMusicChanged(PlayerDataProperty property)
	{
		// Recomputes the Christmas flag whenever the Music option changes.
		UpdateChristmas();
	}
	
	private void UpdateChristmas()
	{
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		// True only with theme 2 from 16 to 26 December inclusive, by the device's local clock: 15
		// December gives false, 26 December gives true.
		christmas = Profile.theme == 2 && month == 12 && day > 15 && day <= 26;
	}
	
	private void OnDisable()
	{
		Options.Music.onPropertyValueChangedEvent -= OnMusicChanged;
		
		PlayerData.onNumberOfSaveSlotsChangedEvent -= this.OnNumberOfSaveSlotsChanged;
		PlayerData.onChangedSaveSlotEvent -= OnChangedSaveSlot;
		
		BasicSocialConnections<LeaderboardsManager>.OnAuthenticationReturned 	-= OnGameCenterFinishedAuthentication;
		ScoreForLeaderBoard.onPropertyValueChangedEvent -= OnScoreForLeaderBoardChanged;
		
		CurrentLanguage.onPropertyValueChangedEvent -= OnGameLanguageChanged;
		Options.Language.onPropertyValueChangedEvent -= OnGameLanguageChanged;
	}
	
	private void OnGameLanguageChanged(PlayerDataProperty property)
	{
		UpdateLanguage();
	}
	
	private void UpdateLanguage()
	{
		// Option 0 follows the stored local language; any other option is an index into
		// Presets.languages, whose entry is the code handed to I2 Localization.
		if(Options.language == 0)
		{
			currentLanguage = localLanguage;
		}
		else
		{
			currentLanguage = Presets.languages[Options.language];
		}

		LocalizationManager.CurrentLanguageCode = currentLanguage;
	}
	
	private void CheckNotificationTime()
	{
		if(lastNotificationTime == string.Empty)
		{
			// Seeds the timestamp on first use, so notification day counts start from this launch.
			SetLastNotificationTimeToNow();
		}
	}
	
	private void OnScoreForLeaderBoardChanged(PlayerDataProperty property)
	{
		CheckScoreForLeaderBoard();
	}
	
	private void CheckScoreForLeaderBoard()
	{
		// A score of 0 means nothing is pending. A failed report leaves the score stored, so the
		// next change or enable tries again.
		if(connectedToGameCenter && scoreForLeaderBoard > 0)
		{
			Singleton<LeaderboardsManager>.Instance.PostBestScore(scoreForLeaderBoard, OnScoreWasReported);
		}
	}
	
	private void OnScoreWasReported(bool success)
	{
		if(success)
		{
			// The pending score is cleared only after the leaderboard confirms it was posted.
			scoreForLeaderBoard = 0;
		}
	}
	
	private void OnChangedSaveSlot(int saveSlotID)
	{
		// Leaving to slot 0 does not overwrite lastSaveSlotID, so the last real profile is still
		// remembered.
		if(saveSlotID != 0)
		{
			lastSaveSlotID = saveSlotID;
		}
		
		currentSaveSlotID = saveSlotID;
	}
	
	private void OnNumberOfSaveSlotsChanged()
	{
		UpdateNumberOfProfiles();
	}
	
	private void UpdateNumberOfProfiles()
	{
		numberOfProfiles = PlayerData.NumberOfSaveSlots();
	}
	
	private void SendGameAnalyticsData()
	{
		if(plays > 0)
		{
			// The reset goes through SetPlays, which returns early for 0, so clearing the count
			// adds no play to the stats.
			plays = 0;
		}
	}
	
	private void OnGameCenterFinishedAuthentication(bool success)
	{
		// Player with Game Center disabled - by default, all options are set to false, so there is no need to handle this. 
		connectedToGameCenter = success;
	}
	
	private void OnApplicationPause()
	{
		// Outside GameScene, pausing the app also resets the plays count; quitting does so in
		// every scene.
		if(Application.loadedLevelName != "GameScene")
		{
			SendGameAnalyticsData();
		}
	}
	
	private void OnApplicationQuit()
	{
		SendGameAnalyticsData();
	}
}
