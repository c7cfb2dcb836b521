// Stand-in for the I2 Localization plug-in (I2.Loc): LocalizationManager reads its terms from the data file
// Resources/I2Languages.tsv (header "Term<TAB>English (en)<TAB>French (fr)", then one row per term; "\n" in a cell is a line break).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class LanguageData
	{
		public string Name;
		public string Code;

		// Every language of the terms file is enabled.
		public bool IsEnabled()
		{
			return true;
		}
	}

	public class LanguageSource
	{
		public List<LanguageData> mLanguages = new List<LanguageData>();
		internal Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
	}

	public static class LocalizationManager
	{
		public static List<LanguageSource> Sources = new List<LanguageSource>();
		static string mCurrentLanguage = "";
		static string mLanguageCode = "";

		public static void UpdateSources()
		{
			if (Sources.Count > 0)
				return;
			TextAsset asset = Resources.Load<TextAsset>("I2Languages");
			if (asset == null)
				return;
			LanguageSource source = new LanguageSource();
			string[] lines = asset.text.Replace("\r", "").Split('\n');
			string[] header = lines[0].Split('\t');
			for (int i = 1; i < header.Length; i++)
			{
				int open = header[i].LastIndexOf(" (", StringComparison.Ordinal);
				source.mLanguages.Add(new LanguageData
				{
					Name = open < 0 ? header[i] : header[i].Substring(0, open),
					Code = open < 0 ? "" : header[i].Substring(open + 2).TrimEnd(')')
				});
			}
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].Replace("\\n", "\n").Split('\t');
				if (cells[0] != "")
					source.terms[cells[0]] = cells[1..];
			}
			Sources.Add(source);
		}

		// Loads the sources and, before any choice, starts in the first enabled language.
		static void InitializeIfNeeded()
		{
			UpdateSources();
			if (mCurrentLanguage == "" && GetAllLanguages(true).Count > 0)
				CurrentLanguage = GetAllLanguages(true)[0];
		}

		public static string CurrentLanguage
		{
			get { InitializeIfNeeded(); return mCurrentLanguage; }
			set
			{
				string name = GetSupportedLanguage(value);
				if (name != "")
					SetLanguageAndCode(name, GetLanguageCode(name));
			}
		}

		public static string CurrentLanguageCode
		{
			get { InitializeIfNeeded(); return mLanguageCode; }
			set
			{
				foreach (LanguageData language in AllLanguages())
					if (language.Code == value)
					{
						SetLanguageAndCode(language.Name, language.Code);
						return;
					}
			}
		}

		public static void SetLanguageAndCode(string LanguageName, string LanguageCode, bool RememberLanguage = true, bool Force = false)
		{
			mCurrentLanguage = LanguageName;
			mLanguageCode = LanguageCode;
		}

		static IEnumerable<LanguageData> AllLanguages()
		{
			UpdateSources();
			foreach (LanguageSource source in Sources)
				foreach (LanguageData language in source.mLanguages)
					yield return language;
		}

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			List<string> names = new List<string>();
			foreach (LanguageData language in AllLanguages())
				if (!names.Contains(language.Name))
					names.Add(language.Name);
			return names;
		}

		// The name of the language that matches, or "" when none does.
		public static string GetSupportedLanguage(string Language)
		{
			foreach (LanguageData language in AllLanguages())
				if (string.Equals(language.Name, Language, StringComparison.OrdinalIgnoreCase))
					return language.Name;
			return "";
		}

		public static string GetLanguageCode(string Language)
		{
			foreach (LanguageData language in AllLanguages())
				if (language.Name == Language)
					return language.Code;
			return "";
		}

		// The term's text in the current language; null when the term or its text is missing.
		public static string GetTermTranslation(string Term)
		{
			InitializeIfNeeded();
			string language = mCurrentLanguage;
			foreach (LanguageSource source in Sources)
			{
				int index = source.mLanguages.FindIndex(l => l.Name == language);
				if (Term != null && index >= 0 && source.terms.TryGetValue(Term, out string[] texts) && index < texts.Length && texts[index] != "")
					return texts[index];
			}
			return null;
		}
	}
}
