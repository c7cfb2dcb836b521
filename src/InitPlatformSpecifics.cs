/*
 * Runs in a startup scene. It sets the screen orientation and frame rate, selects a save slot and
 * activates the Google Play Games platform. OnEnable picks the UI language from the device
 * language and stores its code in Game.localLanguage. Awake then schedules NextScene 0.1 seconds
 * later, which loads the scene that follows the current one in build order.
 */
using UnityEngine;
using I2.Loc;

public class InitPlatformSpecifics : MonoBehaviour
{
    public ScreenOrientation screenOrientation;
    public string i2LanguageKey = "I2 Language";

	void Awake ()
	{
        InitialiseRetinaResolution();
        InitialisePlayerData();

        InitGooglePlay();

        // Invoke finds the method by its name string, so renaming NextScene silently breaks this
        // call.
        Invoke("NextScene", 0.1f);
	}

    void OnEnable()
    {
        InitLocalLanguage();
        Game.localLanguage = LocalizationManager.CurrentLanguageCode; 
    }

    private void InitGooglePlay()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    void InitLocalLanguage()
    {
        string systemLanguageStr = Application.systemLanguage.ToString();

        // The two Chinese enum names are rewritten to the parenthesised form before the lookup;
        // every other name is passed exactly as Unity spells it.
        if (systemLanguageStr == "ChineseSimplified")
        {
            systemLanguageStr = "Chinese (Simplified)";
        }

        if (systemLanguageStr == "ChineseTraditional")
        {
            systemLanguageStr = "Chinese (Traditional)";
        }

        string languageCode = LocalizationManager.GetSupportedLanguage(systemLanguageStr);

        if (!string.IsNullOrEmpty(languageCode))
        {
            LocalizationManager.SetLanguageAndCode(languageCode, LocalizationManager.GetLanguageCode(languageCode));
        }
        else
        {
            // When the device language is unsupported, the first enabled language in the first
            // source that has one becomes current. If no language is enabled, the current language
            // is left unchanged.
            for (int sourceID = 0, len = LocalizationManager.Sources.Count; sourceID < len; sourceID++)
            {
                if (LocalizationManager.Sources[sourceID].mLanguages.Count > 0)
                {
                    for (int i = 0; i < LocalizationManager.Sources[sourceID].mLanguages.Count; i++)
                    {
                        if (LocalizationManager.Sources[sourceID].mLanguages[i].IsEnabled())
                        {
                            LocalizationManager.SetLanguageAndCode(LocalizationManager.Sources[sourceID].mLanguages[i].Name, LocalizationManager.Sources[sourceID].mLanguages[i].Code);
                            return;
                        }
                    }
                }
            }
        }
    }

    void InitialiseRetinaResolution()
    {
        Screen.orientation = screenOrientation;
        Application.targetFrameRate = 60;
    }

    void NextScene()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    void InitialisePlayerData()
    {
        // Reuses the last slot only if its ID is still among the save slots; otherwise slot 0 is
        // selected.
        if (PlayerData.saveSlotsIDs.Contains(Game.lastSaveSlotID))
        {
            PlayerData.SelectSlot(Game.lastSaveSlotID);
        }
        else
        {
            PlayerData.SelectSlot(0);
        }
    }
}
