/// <summary>
/// Gives typed access to the Stats group. Each member finds its property by the enum names and
/// reads or writes PlayerPrefs through it, with no caching. MaxReachedLevel and Efficiency return
/// the property objects, so callers can watch their changed events or read other forms of the
/// value.
/// </summary>
public class Stats : PlayerDataManager
{
	public enum Group
	{
		Stats
	}
	
	public enum Property
	{
		TotalPlays,
		TotalPlayTime,
		MaxReachedLevel,
		Efficiency
	}
	
	public static PlayerDataProperty Get(Stats.Property property)
	{
		return GetProperty(Stats.Group.Stats.ToString(), property.ToString());
	}
	
	public static int totalPlays
	{
		get{ return Get(Property.TotalPlays).intValue; }
		set{ Get(Property.TotalPlays).intValue = value; }
	}
	
	public static float totalPlayTime
	{
		get{ return Get(Property.TotalPlayTime).floatValue; }
		set{ Get(Property.TotalPlayTime).floatValue = value; }
	}
	
	public static int maxReachedLevel
	{
		get{ return Get(Property.MaxReachedLevel).intValue; }
		set{ Get(Property.MaxReachedLevel).intValue = value; }
	}
	
	public static PlayerDataProperty MaxReachedLevel
	{
		get{ return Get(Property.MaxReachedLevel); }
	}
	
	public static PlayerDataProperty Efficiency
	{
		get{ return Get(Property.Efficiency); }
	}
}
