/// <summary>
/// Keeps the persisted Best group of player data: score, plays, play time and reached level. Each
/// value is read and written through GetProperty, keyed by the group and property enum names. While
/// enabled, it listens to Profile.HighScore, Profile.JustFinishedGame and Stats.MaxReachedLevel,
/// and OnDisable removes the same handlers. On each change it copies the newer figure in when the
/// stored one is lower, so score, play time and reached level only rise here.
/// </summary>
public class Best : PlayerDataManager
{
	public enum Group
	{
		Best
	}
	
	public enum Property
	{
		Score,
		Plays,
		PlayTime,
		ReachedLevel
	}
	
	public static PlayerDataProperty Get(Best.Property property)
	{
		return GetProperty(Best.Group.Best.ToString(), property.ToString());
	}
	
	public static int score
	{
		get{ return Get(Property.Score).intValue; }
		set{ Get(Property.Score).intValue = value; }
	}
	
	public static int plays
	{
		get{ return Get(Property.Plays).intValue; }
		set{ Get(Property.Plays).intValue = value; }
	}
	
	public static PlayerDataProperty Plays
	{
		get{ return Get(Property.Plays);}
	}
	
	public static float playTime
	{
		get{ return Get(Property.PlayTime).floatValue; }
		set{ Get(Property.PlayTime).floatValue = value; }
	}
	
	public static int reachedLevel
	{
		get{ return Get(Property.ReachedLevel).intValue; }
		set{ Get(Property.ReachedLevel).intValue = value; }
	}
	
	
	
	
	private void OnEnable()
	{
		Profile.HighScore.onPropertyValueChangedEvent += OnHighScoreChanged;
		Profile.JustFinishedGame.onPropertyValueChangedEvent += OnJustFinishedGame;
		Stats.MaxReachedLevel.onPropertyValueChangedEvent += OnReachedNewLevel;
	}
	
	private void OnDisable()
	{
		Profile.HighScore.onPropertyValueChangedEvent -= OnHighScoreChanged;
		Profile.JustFinishedGame.onPropertyValueChangedEvent -= OnJustFinishedGame;
		Stats.MaxReachedLevel.onPropertyValueChangedEvent -= OnReachedNewLevel;
	}
	
	private void OnHighScoreChanged(PlayerDataProperty property)
	{
		if(score < Profile.highScore)
		{
			score = Profile.highScore;
		}
	}
	
	private void OnJustFinishedGame(PlayerDataProperty property)
	{
		if(Profile.justFinishedGame)
		{
			// Plays goes the other way: it is copied when nothing is stored yet or when the stored
			// count is higher, so it keeps the smallest count seen (stored 12, Profile.plays 9
			// gives 9).
			if(!Plays.IsInPlayerDataPrefs() || plays > Profile.plays)
			{
				plays = Profile.plays;
			}
			
			if(playTime < Profile.playTime)
			{
				playTime = Profile.playTime;
			}
		}
	}
	
	private void OnReachedNewLevel(PlayerDataProperty property)
	{
		if(reachedLevel < Stats.maxReachedLevel)
		{
			reachedLevel = Stats.maxReachedLevel;
		}
	}
}
