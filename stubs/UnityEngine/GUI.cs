// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUIStyle, GUISkin, Font): nothing is drawn; a
// TextField takes the text typed this frame (Input.inputString, '\b' erases a character).
namespace UnityEngine
{
	public class Font : Object
	{
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState(),
			focused = new GUIStyleState(), onHover = new GUIStyleState(), onFocused = new GUIStyleState();
		public Font font;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			font = other.font;
			normal.textColor = other.normal.textColor;
		}
	}

	public class GUISettings
	{
		public Color cursorColor = Color.white;
	}

	public class GUISkin
	{
		public GUISettings settings = new GUISettings();
		public GUIStyle textArea = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; } = new GUISkin();
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// One keyboard and one field in the game: control names and focus change nothing here.
		public static void SetNextControlName(string name)
		{
		}

		public static void FocusControl(string name)
		{
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			text = text ?? "";
			foreach (char c in Input.inputString)
			{
				if (c == '\b')
					text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
				else if (c != '\n' && c != '\r')
					text += c;
			}
			return text;
		}
	}
}
