/*
 * Maps achievement kinds to the ID string that the social platform expects on the current device.
 * Two standalone achievements are kept in their own fields. Six rank achievements are registered
 * in a dictionary under the keys "Rank_1" to "Rank_6" by InitData, which the constructor runs.
 * Every lookup reads UnityEngine.Application.platform at call time and picks the Android or the
 * iOS string. RetrieveAchivementId is the entry point that dispatches on the Achivements enum.
 */
using System.Collections.Generic;

public class AchievementsContainer
{
    /// <summary>
    /// Pairs the two per-platform IDs of one achievement; either stays null unless an initializer
    /// assigns it.
    /// </summary>
    class AchivementInfo
    {
        public string androidStr = null;
        public string iosStr = null;
    }

    /// <summary>
    /// Filled only by InitData, with "Rank_" followed by the rank number as the key, so rank 3
    /// resolves to juniorPartner.
    /// </summary>
    Dictionary<string, AchivementInfo> rankAchivements = new Dictionary<string, AchivementInfo>();

    AchivementInfo billionaireBoysClub = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_BBC",
        iosStr = "The_Firm_Achievement_BBC",
    };
    AchivementInfo sexyllionaire = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_DANDYLLIONAIRE",
        iosStr = "The_Firm_Achievement_Dandyllionaire",
    };

    AchivementInfo trader = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_RANK1",
        iosStr = "The_Firm_Achievement_Rank1",
    };
    AchivementInfo stockholder = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_RANK2",
        iosStr = "The_Firm_Achievement_Rank2",
    };
    AchivementInfo juniorPartner = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_RANK3",
        iosStr = "The_Firm_Achievement_Rank3",
    };
    AchivementInfo seniorPartner = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_RANK4",
        iosStr = "The_Firm_Achievement_Rank4",
    };
    AchivementInfo boardMember = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_RANK5",
        iosStr = "The_Firm_Achievement_Rank5",
    };
    AchivementInfo chairman = new AchivementInfo
    {
        androidStr = "YOUR_ANDROID_ACHIEVEMENT_ID_RANK6",
        iosStr = "The_Firm_Achievement_Rank6",
    };

    public AchievementsContainer()
    {
        InitData();
    }

    public void InitData()
    {
        // Clearing first lets InitData run again without Dictionary.Add throwing on the duplicate
        // keys.
        rankAchivements.Clear();

        rankAchivements.Add("Rank_1", trader);
        rankAchivements.Add("Rank_2", stockholder);
        rankAchivements.Add("Rank_3", juniorPartner);
        rankAchivements.Add("Rank_4", seniorPartner);
        rankAchivements.Add("Rank_5", boardMember);
        rankAchivements.Add("Rank_6", chairman);
    }

    public string BillionaireBoysClub
    {
        get
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return billionaireBoysClub.androidStr;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                return billionaireBoysClub.iosStr;
            }

            // Any platform other than Android or iPhone, the editor included, gets an empty
            // string.
            return string.Empty;
        }
    }

    public string Sexyllionaire
    {
        get
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return sexyllionaire.androidStr;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                return sexyllionaire.iosStr;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Ranks outside 1 to 6, such as 0, 7 or negatives, build a key that is not registered and
    /// return an empty string.
    /// </summary>
    public string RankAchivement(int rank)
    {
        string RankKey = "Rank_" + rank;

        if (rankAchivements.ContainsKey(RankKey) == false)
        {
            return string.Empty;
        }

        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            return rankAchivements[RankKey].iosStr;
        }

        // Unlike the two properties, every platform that is not iPhone, the editor included, falls
        // through to the Android ID here.
        return rankAchivements["Rank_" + rank].androidStr;
    }

    public string RetrieveAchivementId(Achivements achievement, params int[] args)
    {
        switch (achievement)
        {
            case Achivements.BillionaireBoysClub:
                return BillionaireBoysClub;
            case Achivements.Sexyllionaire:
                return Sexyllionaire;
            case Achivements.Rank:
                // For Rank the caller must pass the rank as the first extra argument; an empty
                // args array throws IndexOutOfRangeException.
                return RankAchivement(args[0]);
            default:
                break;
        }

        return "toto";
    }
}
