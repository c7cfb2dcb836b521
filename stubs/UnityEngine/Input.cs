// Stand-in for the Unity engine's Input (UnityEngine): touches, keys and typed text fed by the host, seen during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0], pendingTouches;
		static List<KeyCode> keysUp = new List<KeyCode>(), pendingKeys = new List<KeyCode>();
		static string text = "", pendingText = "";
		static Vector3 mouse;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static string inputString { get { return text; } }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		// The mouse follows the first touch; button 0 is held while it is down.
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
		}

		// Feeding by the host, for the next Step only.
		public static void SetTouches(params Touch[] touches) { pendingTouches = touches; }
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		public static void TypeText(string text) { pendingText += text; }

		internal static void NextFrame()
		{
			current = pendingTouches ?? new Touch[0];
			if (current.Length > 0)
				mouse = current[0].position;
			keysUp = pendingKeys;
			text = pendingText;
			pendingTouches = null;
			pendingKeys = new List<KeyCode>();
			pendingText = "";
		}

		internal static void Reset()
		{
			pendingTouches = null;
			pendingKeys.Clear();
			pendingText = "";
			NextFrame();
			mouse = Vector3.zero;
		}
	}
}
