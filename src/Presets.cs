// The game's tables, from the settings file; only updateUrl is ever changed (by the news update file).
public class Presets : PlayerDataManager
{
	public enum Group
	{
		Presets
	}
	
	public enum Property
	{
		Version,
		UpdateUrl,
		Languages,
		NumberOfTies,
		BonusesPrice,
		PromotionLimits,
		DaysBetweenNotifications
	}
	
	/// <summary>
	/// Every accessor below goes through this lookup, which loads the settings on first use. The
	/// enum names must match the group and property IDs.
	/// </summary>
	public static PlayerDataProperty Get(Presets.Property property)
	{
		return GetProperty(Presets.Group.Presets.ToString(), property.ToString());
	}
	
	public static string version
	{
		get{ return Get(Property.Version).stringValue; }
	}
	
	public static string updateUrl
	{
		get{ return Get(Property.UpdateUrl).stringValue; }
		// This is the only setter here. It turns null into "", writes PlayerPrefs, and raises the
		// property's changed event only when the text differs.
		set{ Get(Property.UpdateUrl).stringValue = value; }
	}
	
	public static string[] languages
	{
		get{ return Get(Property.Languages).stringValues; }
	}
	
	public static int numberOfTies
	{
		get{ return Get(Property.NumberOfTies).intValue; }
	}
	
	/// <summary>
	/// Array presets come from the item lists in the settings file and are parsed again on each
	/// read.
	/// </summary>
	public static int[] bonusesPrice
	{
		get{ return Get(Property.BonusesPrice).intValues; }
	}
	
	public static int[] promotionLimits
	{
		get{ return Get(Property.PromotionLimits).intValues; }
	}
	
	public static int[] daysBetweenNotifications
	{
		get{ return Get(Property.DaysBetweenNotifications).intValues; }
	}
}
