/*
 * Gives typed access to the Profile group's values and keeps its derived values in step. Setting
 * moneyEarned or moneySpent rewrites the stored availableMoney. Setting rank rewrites the stored
 * next promotion limit from Presets.promotionLimits. Each getter goes through Get, which finds the
 * property by the enum's name and reads PlayerPrefs again, so nothing is cached here. Members that
 * return a PlayerDataProperty let callers subscribe to that value's changed event.
 */
using UnityEngine;

public class Profile : PlayerDataManager
{
	public enum Group
	{
		Profile
	}
	
	public enum Property
	{
		Rank,
		MoneyEarned,
		MoneySpent,
		AvailableMoney,
		NextPromotionLimit,
		HighScore,
		LastScore,
		LastScores,
		Plays,
		PlayTime,
		Bonuses,
		Tips,
		Theme,
		AutomaticTheme,
		TieIndex,
		FirstTimeInShop,
		JustFinishedGame
	}
	
	public static PlayerDataProperty Get(Profile.Property property)
	{
		return GetProperty(Profile.Group.Profile.ToString(), property.ToString());
	}
	
	public static int rank
	{
		get{ return Get(Property.Rank).intValue; }
		set
		{
			Get(Property.Rank).intValue = value;
			// This must follow the write above, because nextPromotionLimit reads the new rank.
			UpdateNextPromotionLimit();
		}
	}
	
	public static PlayerDataProperty Rank
	{
		get{ return Get(Property.Rank); }
	}
	
	public static int moneyEarned
	{
		get{ return Get(Property.MoneyEarned).intValue; }
		set
		{
			Get(Property.MoneyEarned).intValue = value;
			// Recomputed after each write to earned or spent, so the stored value stays earned
			// minus spent. For example, 500 earned and 120 spent stores 380.
			UpdateAvailableMoney();
		}
	}
	
	public static int moneySpent
	{
		get{ return Get(Property.MoneySpent).intValue; }
		set
		{
			Get(Property.MoneySpent).intValue = value;
			UpdateAvailableMoney();
		}
	}
	
	public static int availableMoney
	{
		get{ return Get(Property.AvailableMoney).intValue; }
	}
	
	public static PlayerDataProperty AvailableMoney
	{
		get{ return Get(Property.AvailableMoney); }
	}
	
	// The money earned needed for the next rank (Presets.promotionLimits, one per rank).
	public static int nextPromotionLimit
	{
		get
		{
			int[] limits = Presets.promotionLimits;
			// Rank 1 reads the first limit. Ranks outside the table clamp to its ends, so with
			// five limits rank 7 reads limits[4]. An empty table throws.
			return limits[Mathf.Clamp(rank - 1, 0, limits.Length - 1)];
		}
	}
	
	public static int highScore
	{
		get{ return Get(Property.HighScore).intValue; }
		set{ Get(Property.HighScore).intValue = value; }
	}
	
	public static PlayerDataProperty HighScore
	{
		get{ return Get(Property.HighScore); }
	}
	
	public static int lastScore
	{
		get{ return Get(Property.LastScore).intValue; }
		set{ Get(Property.LastScore).intValue = value; }
	}
	
	public static int[] lastScores
	{
		get{ return Get(Property.LastScores).intValues; }
		set{ Get(Property.LastScores).intValues = value; }
	}
	
	public static int plays
	{
		get{ return Get(Property.Plays).intValue; }
		set{ Get(Property.Plays).intValue = value; }
	}
	
	public static float playTime
	{
		get{ return Get(Property.PlayTime).floatValue; }
		set{ Get(Property.PlayTime).floatValue = value; }
	}
	
	public static int[] bonuses
	{
		get{ return Get(Property.Bonuses).intValues; }
		set{ Get(Property.Bonuses).intValues = value; }
	}
	
	public static int[] tips
	{
		get{ return Get(Property.Tips).intValues; }
		set{ Get(Property.Tips).intValues = value; }
	}
	
	public static int theme
	{
		get{ return Get(Property.Theme).intValue; }
		set{ Get(Property.Theme).intValue = value; }
	}
	
	public static PlayerDataProperty Theme
	{
		get{ return Get(Property.Theme); }
	}
	
	public static bool automaticTheme
	{
		get{ return Get(Property.AutomaticTheme).boolValue; }
		set{ Get(Property.AutomaticTheme).boolValue = value; }
	}
	
	public static int tieIndex
	{
		get{ return Get(Property.TieIndex).intValue; }
		set{ Get(Property.TieIndex).intValue = value; }
	}
	
	public static bool firstTimeInShop
	{
		get{ return Get(Property.FirstTimeInShop).boolValue; }
		set{ Get(Property.FirstTimeInShop).boolValue = value; }
	}
	
	public static bool justFinishedGame
	{
		get{ return Get(Property.JustFinishedGame).boolValue; }
		set{ Get(Property.JustFinishedGame).boolValue = value; }
	}
	
	public static PlayerDataProperty JustFinishedGame
	{
		get{ return Get(Property.JustFinishedGame); }
	}
	
	/// <summary>
	/// Adds a save slot for a new profile (not selected) and returns its ID.
	/// </summary>
	public static int CreateNewProfile()
	{
		return PlayerData.AddSaveSlot();
	}
	
	public static void AddToBonus(Bonus bonus, int count)
	{
		int[] values = bonuses;
		// The bonus's index must be inside the array (stored items plus defaults), or this throws.
		// The whole array is then written back as one change.
		values[(int)bonus] += count;
		bonuses = values;
	}
	
	public static void UpdateNextPromotionLimit()
	{
		// Stores the derived limit and raises the property's changed event when it differs from
		// the stored value.
		Get(Property.NextPromotionLimit).intValue = nextPromotionLimit;
	}
	
	private static void UpdateAvailableMoney()
	{
		Get(Property.AvailableMoney).intValue = moneyEarned - moneySpent;
	}
}
