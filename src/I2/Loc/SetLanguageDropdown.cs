/*
 * Fills a UI Dropdown on the same object with every localization language, selects the current
 * one, and switches the current language when the user picks another.
 */
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
public class SetLanguageDropdown : MonoBehaviour
{

        #region MonoBehaviour
        void OnEnable ()
	{
		UnityEngine.UI.Dropdown dropdown  = GetComponent<UnityEngine.UI.Dropdown>();
		if (dropdown==null)
			return;

		string currLang = LocalizationManager.CurrentLanguage;

		// Loads sources first when none are loaded, so there are languages to list.
		if (LocalizationManager.Sources.Count==0)
			LocalizationManager.UpdateSources();

		List<string> languages = LocalizationManager.GetAllLanguages(true);
                dropdown.ClearOptions();
                dropdown.AddOptions(languages);

		// IndexOf gives -1 when the current language is not in the list.
		dropdown.value = languages.IndexOf(currLang);
		
		// Removing before adding keeps a single registration across repeated enables.
		dropdown.onValueChanged.RemoveListener (OnValueChanged);
		dropdown.onValueChanged.AddListener (OnValueChanged);
	}

	void OnValueChanged (int index)
	{
		UnityEngine.UI.Dropdown dropdown  = GetComponent<UnityEngine.UI.Dropdown>();
		// A negative index is clamped to the first entry.
		if (index<0)
		{
			index = 0;
			dropdown.value = index;
		}

		LocalizationManager.CurrentLanguage = dropdown.options[index].text;
	}

        #endregion
}
}
