/*
 * Gives typed static access to player values stored in PlayerDataManager under the Player group,
 * each keyed by its enum name. While enabled, a coroutine adds one to the play time every second.
 * Each change of the end-game score may raise the high score and is added to the list of recent
 * scores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerExample : PlayerDataManager {
    public enum Group {
        Player
    }

    public enum Property {
        Name,
        Color,
        PlayTime,
        Score,
        EndGameScore,
        HighScore,
        LastScores,
    }

    #region Player Name
    /// <summary>
    /// Each region pairs two accessors: the capitalized one returns the property object, used to
    /// subscribe to its change event, and the lowercase one reads or writes its value.
    /// </summary>
    public static PlayerDataProperty Name { get { return Get(Property.Name); } }
    public static string name {
        get { return Get(Property.Name).stringValue; }
        set { Get(Property.Name).stringValue = value; }
    }
    #endregion

    #region Player Play Time
    public static PlayerDataProperty PlayTime { get { return Get(Property.PlayTime); } }
    public static int playTime {
        get { return Get(Property.PlayTime).intValue; }
        set { Get(Property.PlayTime).intValue = value; }
    }
    #endregion

    #region Player Color
    public static PlayerDataProperty Color { get { return Get(Property.Color); } }
    public static UnityEngine.Color color {
        get { return Get(Property.Color).colorValue; }
        set { Get(Property.Color).colorValue = value; }
    }
    #endregion

    #region Player Score
    public static PlayerDataProperty Score { get { return Get(Property.Score); } }
    public static int score {
        get { return Get(Property.Score).intValue; }
        set { Get(Property.Score).intValue = value; }
    }
    #endregion

    #region Player End Game Score
    public static PlayerDataProperty EndGameScore { get { return Get(Property.EndGameScore); } }
    public static int endGameScore {
        get { return Get(Property.EndGameScore).intValue; }
        set { Get(Property.EndGameScore).intValue = value; }
    }
    #endregion

    #region Player High Score
    public static PlayerDataProperty HighScore { get { return Get(Property.HighScore); } }
    public static int highScore {
        get { return Get(Property.HighScore).intValue; }
        set { Get(Property.HighScore).intValue = value; }
    }
    #endregion

    #region Player Last Scores
    public static PlayerDataProperty LastScores { get { return Get(Property.LastScores); } }
    public static int[] lastScores {
        get { return Get(Property.LastScores).intValues; }
        set { Get(Property.LastScores).intValues = value; }
    }
    #endregion

    /// <summary>
    /// The lookup keys are enum names as text, such as group "Player" and property "HighScore", so
    /// renaming an enum member changes the stored key.
    /// </summary>
    public static PlayerDataProperty Get(Property property) {
        return PlayerDataManager.GetProperty(Group.Player.ToString(), property.ToString());
    }

    void OnEnable() {
        // Both handlers are removed in OnDisable.
        PlayerData.onChangedSaveSlotEvent += OnChangedSlot;
        EndGameScore.onPropertyValueChangedEvent += OnEndGameScoreChanged;

        // On enable/disable we stop/start our coroutine in case we have Run Always And Forever disabled
        StopCoroutine("UpdatePlayTime");
        StartCoroutine("UpdatePlayTime");
    }

    void OnDisable() {
        PlayerData.onChangedSaveSlotEvent -= OnChangedSlot;
        EndGameScore.onPropertyValueChangedEvent -= OnEndGameScoreChanged;

        // On enable/disable we stop/start our coroutine in case we have Run Always And Forever disabled
        StopCoroutine("UpdatePlayTime");
    }

    // Update play time property. Every second this coroutine adds +1 to play time property.
    IEnumerator UpdatePlayTime() {
        // Never ends by itself; it stops only through StopCoroutine by name, which works because
        // it was started by name.
        while (true) {
            playTime++;
            // WaitForSeconds follows scaled time, so play time stops counting while the time scale
            // is zero.
            yield return new WaitForSeconds(1);
        }
    }

    void OnEndGameScoreChanged(PlayerDataProperty property) {
        // The high score only rises: with a high score of 120, an end-game score of 100 leaves it
        // unchanged.
        if (highScore < endGameScore)
            highScore = endGameScore;

        // Rebuilds the array through AddToArray with the new score and a limit of 5, then stores
        // it back through the setter.
        lastScores = AddToArray(lastScores, endGameScore, 5);
    }

    void OnChangedSlot(int saveSlotID) {
    }
}
