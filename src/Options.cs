/// <summary>
/// Exposes saved options as typed static properties. Each one asks PlayerDataManager.GetProperty
/// for the group named Options and the property named after its enum value, then reads or writes
/// that property's int or bool value.
/// </summary>
public class Options : PlayerDataManager
{
	public enum Group
	{
		Options
	}
	
	public enum Property
	{
		Music,
		Language,
		DisplayTutorial,
		ColorBlindMode,
		DisableFX,
		HappierGameOver
	}
	
	/// <summary>
	/// Enum values become lookup names through ToString, so renaming one changes the name passed to
	/// GetProperty.
	/// </summary>
	public static PlayerDataProperty Get(Options.Property property)
	{
		return GetProperty(Options.Group.Options.ToString(), property.ToString());
	}
	
	public static int music
	{
		get{ return Get(Property.Music).intValue; }
		set{ Get(Property.Music).intValue = value; }
	}
	
	/// <summary>
	/// Returns the property object itself, for code that needs more than its value.
	/// </summary>
	public static PlayerDataProperty Music
	{
		get{ return Get(Property.Music); }
	}
	
	// Index in Presets.languages; 0 follows the system language.
	public static int language
	{
		get{ return Get(Property.Language).intValue; }
	}
	
	public static PlayerDataProperty Language
	{
		get{ return Get(Property.Language); }
	}
	
	public static bool displayTutorial
	{
		get{ return Get(Property.DisplayTutorial).boolValue; }
		set{ Get(Property.DisplayTutorial).boolValue = value; }
	}
	
	public static bool colorBlindMode
	{
		get{ return Get(Property.ColorBlindMode).boolValue; }
		set{ Get(Property.ColorBlindMode).boolValue = value; }
	}
	
	public static bool disableFX
	{
		get{ return Get(Property.DisableFX).boolValue; }
	}
	
	public static bool happierGameOver
	{
		get{ return Get(Property.HappierGameOver).boolValue; }
		set{ Get(Property.HappierGameOver).boolValue = value; }
	}
}
