/*
 * Migrates saved data from earlier versions up to Presets.version at startup, then decides the
 * no-ads flag from an achievement date. PreviousVersion infers a stored version when Game.version
 * is absent, using a key from the old PlayerPrefs layout or the last save slot key. MakeUpdate
 * then runs UpdateTo1_1, UpdateTo1_2_1 and UpdateTo1_2_2 one step at a time until the version
 * matches. CheckIfNoAds loads achievements asynchronously. Its callback sets Game.noAds when the
 * rank achievement was reported before achievementDateLimitForAds, a limit RemoteSettings can
 * replace.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class UpdateManager : MonoBehaviour
{
  public bool updateFrom1_0 = false;
  public bool updateFrom1_2 = true;
  /// <summary>
  /// This is only a default. UpdateWithRemoteDate overwrites it in Start and again before each
  /// achievement check.
  /// </summary>
  public DateTime achievementDateLimitForAds = new DateTime (2017, 12, 30);

  // Older PlayerPrefs
  private enum Prefs1_0
  {
    AutoBonusCount,
    CardsBonusCount,
    ContinueBonusCount,
    MultiplicatorBonusCount,
    SpeedBonusCount,
    BestChairmanScore,
    BestPlayTime,
    BestScore,
    BestSpeedLevel,
    CurrentPlayTime,
    DisplayTutorialNextTime,
    FirstTimeInShop,
    JustBecameChairman,
    NumberOfDeath,
    PlayerRank,
    TotalCorrectCardsRates,
    TotalMoneyEarned,
    TotalMoneySpent,
    TotalNumberOfDeath,
    TotalPlayTime
  }


  void Start ()
  {
    if (HasToBeUpdated())
    {
      Debug.Log("Has To Be Updated");
      MakeUpdate ();
    }
    UpdateWithRemoteDate();
    if (updateFrom1_2)
    {
      CheckIfNoAds();
    }
  }

  void UpdateWithRemoteDate()
  {
    string date = RemoteSettings.GetString("AchievementDateLimitForAds", "2017.12.30");
    // The remote string must match "yyyy.MM.dd" exactly, or ParseExact throws a FormatException.
    achievementDateLimitForAds = DateTime.ParseExact(date, "yyyy.MM.dd", System.Globalization.CultureInfo.InvariantCulture);
  }

  bool HasToBeUpdated ()
  {
    string previousVersion = PreviousVersion();
    // Any difference counts, including a stored version newer than Presets.version.
    return previousVersion.CompareTo (Presets.version) != 0;
  }

  string PreviousVersion ()
  {
    // Before version 1.2, Game.version could not be found in PlayerData
    if (Game.Version.IsInPlayerDataPrefs() == false)
    {
      // If v1.0 or v1.1
      if (PlayerPrefs.HasKey(Prefs1_0.DisplayTutorialNextTime.ToString()) == true)
      {
        // That key exists only in the old PlayerPrefs layout, so both 1.0 and 1.1 are migrated
        // from "1.0".
        Game.version = "1.0";
      }
      else
      {
        // If v1.2
        if (Game.LastSaveSlotID.IsInPlayerDataPrefs())
        {
          Debug.Log("Force Game.Version to 1.2");
          Game.version = "1.2";
        }
        // If v1.0 or v1.1 without profile (oh well...)
        else
        {
          // With no old or new data found, the stored version is set to the current one, so no
          // migration runs.
          Game.version = Presets.version;
        }
      }
    }
    return Game.version;
  }

  void MakeUpdate ()
  {
    int i = 0;
    // Each pass advances at most one version. From "1.0" it goes 1.1, then 1.2.1, then 1.2.2, then
    // Presets.version in four passes. A step that returns early because its flag is off leaves the
    // version unchanged, and the loop stops after ten passes.
    while (HasToBeUpdated() && i < 10)
    {
      i++;
      switch (PreviousVersion())
      {
      case "1.0":
        UpdateTo1_1();
        break;
      case "1.1":
      case "1.1.1":
      case "1.1.2":
      case "1.1.3":
      case "1.2":
        UpdateTo1_2_1();
        break;
      case "1.2.1":
        UpdateTo1_2_2();
        break;
      case "1.2.2":
        Game.version = Presets.version;
        break;
      default:
        // An unrecognized version ends migration and leaves Game.version as it is.
        return;
      }
    }
  }

  void UpdateTo1_2_1 ()
  {
    Game.version = "1.2.1";
  }

  void UpdateTo1_2_2 ()
  {
    if (updateFrom1_2 == false)
    {
      return;
    }
    CheckIfNoAds();
    Game.version = "1.2.2";
  }

  void CheckIfNoAds ()
  {
    Debug.Log("Check if No Ads");
    Singleton<LeaderboardsManager>.Instance.LoadAchievements(CheckInAchievementsIfNoAds);
  }

  void CheckInAchievementsIfNoAds (IAchievement[] loadedAchievements)
  {
    UpdateWithRemoteDate();
    // Looks up the Rank achievement at level 1. If it is not among the loaded achievements,
    // Game.noAds is set to false.
    string traderId = Singleton<LeaderboardsManager>.Instance.achivements.RetrieveAchivementId (Achivements.Rank, 1);
    IAchievement traderAchievement = Singleton<LeaderboardsManager>.Instance.GetAchievementWithId (traderId);
    if (traderAchievement != null)
    {
      Debug.Log ("Trader achievement date = " + traderAchievement.lastReportedDate + " < " + achievementDateLimitForAds.ToString ());
      // Only an earlier report date grants noAds. A date equal to the limit or later clears it.
      if (traderAchievement.lastReportedDate.CompareTo (achievementDateLimitForAds) < 0)
      {
        Game.noAds = true;
        Debug.Log ("Trader achievement data was before free release.");
      }
      else
      {
        Game.noAds = false;
      }
      Debug.Log ("Game.noAds = " + Game.noAds);
    }
    else
    {
      Game.noAds = false;
    }
  }

  void UpdateTo1_1 ()
  {
    if (updateFrom1_0 == false)
    {
      return;
    }
    if (Game.numberOfProfiles == 0)
    {
      Profile.CreateNewProfile();
    }
    // Selects the first save slot before the Profile and Stats values below are assigned.
    PlayerData.currentSaveSlotID = PlayerData.saveSlotsIDs[0];
    UpdateBonusesTo1_1();
    UpdateEverythingElseTo1_1();
    Game.version = "1.1";
  }

  void UpdateBonusesTo1_1()
  {
    // The order here (speed, multiplicator, cards, auto, continue) is the slot order of
    // Profile.bonuses, not the enum order.
    Profile.bonuses = new int[] {
        PlayerPrefs.GetInt (Prefs1_0.SpeedBonusCount.ToString ()),
        PlayerPrefs.GetInt (Prefs1_0.MultiplicatorBonusCount.ToString ()),
        PlayerPrefs.GetInt (Prefs1_0.CardsBonusCount.ToString ()),
        PlayerPrefs.GetInt (Prefs1_0.AutoBonusCount.ToString ()),
        PlayerPrefs.GetInt (Prefs1_0.ContinueBonusCount.ToString ())
    };
  }
  void UpdateEverythingElseTo1_1 ()
  {
    Best.plays = PlayerPrefs.GetInt (Prefs1_0.BestChairmanScore.ToString ());
    Best.playTime = PlayerPrefs.GetFloat (Prefs1_0.BestPlayTime.ToString ());
    Profile.playTime = PlayerPrefs.GetFloat (Prefs1_0.CurrentPlayTime.ToString ());
    Profile.plays = PlayerPrefs.GetInt (Prefs1_0.NumberOfDeath.ToString ());
    Profile.rank = PlayerPrefs.GetInt (Prefs1_0.PlayerRank.ToString ());
    Profile.moneyEarned = PlayerPrefs.GetInt (Prefs1_0.TotalMoneyEarned.ToString ());
    Profile.moneySpent = PlayerPrefs.GetInt (Prefs1_0.TotalMoneySpent.ToString ());
    // The tutorial preference carries over only for profiles with fewer than 3 plays.
    if (Profile.plays < 3) // For retro compat
    {
      Options.displayTutorial = PlayerPrefs.GetInt (Prefs1_0.DisplayTutorialNextTime.ToString (), 0) == 1 ? true : false;
    }
    Profile.firstTimeInShop = PlayerPrefs.GetInt (Prefs1_0.FirstTimeInShop.ToString (), 0) == 1 ? true : false;
    // The just-finished flag carries over only if it was 1 and the rank is 6 or more, which is
    // what the title screen needs to play the credits.
    Profile.justFinishedGame = PlayerPrefs.GetInt (Prefs1_0.JustBecameChairman.ToString (), 0) == 1
        && Profile.rank >= 6 ? true : false;
    Stats.totalPlays = PlayerPrefs.GetInt (Prefs1_0.TotalNumberOfDeath.ToString ());
    Stats.totalPlayTime = PlayerPrefs.GetFloat (Prefs1_0.TotalPlayTime.ToString ());
    Stats.maxReachedLevel = PlayerPrefs.GetInt (Prefs1_0.BestSpeedLevel.ToString ());
    if (Stats.totalPlays > 0)
    {
      // Averages the summed rates over plays; 45 over 60 plays gives 0.75. The guard above avoids
      // dividing by zero.
      float efficiency = PlayerPrefs.GetFloat (Prefs1_0.TotalCorrectCardsRates.ToString ()) / Stats.totalPlays;
      Stats.Efficiency.floatValues = new float[] {efficiency};
    }
  }
}
