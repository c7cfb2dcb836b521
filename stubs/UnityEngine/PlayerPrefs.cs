// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): typed values kept in the text file $UNITY_DATA_DIR/playerprefs.txt,
// one "type<TAB>key<TAB>value" line each (i, f or s; tabs, newlines and backslashes escaped).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				values[key] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
					: parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
		}

		/// <summary>
		/// Values reach playerprefs.txt only through this call; Unity also writes its PlayerPrefs
		/// on its own when the application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(pair => (pair.Value is int ? "i" : pair.Value is float ? "f" : "s") + "\t"
				+ Escape(pair.Key) + "\t" + Escape(System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			return Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}
}
