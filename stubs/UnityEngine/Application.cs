// Stand-in for the Unity engine's Application, Screen, SystemInfo, Time and Debug (UnityEngine), as on an Android phone.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
		Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum ScreenOrientation { Portrait }

	public static class Application
	{
		/// <summary>
		/// Always answers Android here, whatever machine runs it, while Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		// From the machine's network state.
		public static NetworkReachability internetReachability
		{
			get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		/// <summary>
		/// Stored only in this stub, since frames here advance by EngineHost.frameTime; in Unity
		/// this value caps the frame rate.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		// The folder named by UNITY_DATA_DIR (default: "unity-data" in the temp folder), created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "unity-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// From the process's UI culture: the English name of its language (Chinese by script or region).
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				string code = culture.TwoLetterISOLanguageName;
				if (code == "zh")
					return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				if (code == "iv" || code.Length != 2)
					return SystemLanguage.Unknown;
				string name = CultureInfo.GetCultureInfo(code).EnglishName.Split(' ')[0];
				return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(int index)
		{
			string name = EngineHost.SceneName(index);
			if (name == null)
			{
				Debug.LogError("Scene " + index + " couldn't be loaded");
				return;
			}
			Console.WriteLine("[scene] " + name);
			EngineHost.RequestScene(index);
		}

		public static void LoadLevel(string name)
		{
			if (EngineHost.SceneIndex(name) < 0)
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
			else
				LoadLevel(EngineHost.SceneIndex(name));
		}

		/// <summary>
		/// Only prints the address here, while Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		public static void Quit()
		{
			EngineHost.Broadcast("OnApplicationQuit", false);
			PlayerPrefs.Save();
			EngineHost.quitRequested = true;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		// UNITY_SCREEN: "WIDTHxHEIGHT" in pixels (default 640x1136).
		public static int width { get { return Size(0); } }
		public static int height { get { return Size(1); } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

		static int Size(int index)
		{
			return int.Parse((Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? "640x1136").Split('x')[index]);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return "Stand-in device (" + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + ")"; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Written to standard output just as Log is in this stub, with no error level; Unity marks
		/// it as an error in its log.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception); }
	}
}
