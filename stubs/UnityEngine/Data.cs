// Stand-in for the Unity engine's data helpers (UnityEngine): JsonUtility.ToJson, TextAsset, Resources.Load, RemoteSettings.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class JsonUtility
	{
		// The public fields, in order: strings, ints and [Serializable] classes (a null one written with its defaults, as
		// Unity does).
		public static string ToJson(object obj)
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				sb.Append(sb.Length > 1 ? "," : "");
				WriteString(sb, f.Name);
				sb.Append(':');
				object value = f.GetValue(obj);
				if (f.FieldType == typeof(string))
					WriteString(sb, (string)value ?? "");
				else if (f.FieldType == typeof(int))
					sb.Append(((int)value).ToString(CultureInfo.InvariantCulture));
				else
					sb.Append(ToJson(value ?? RuntimeHelpers.GetUninitializedObject(f.FieldType)));
			}
			return sb.Append('}').ToString();
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		// Assets under Resources are files in the folder "Resources" beside the running program: PATH.anything.
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (file == "" || !Directory.Exists(folder))
				return null;
			foreach (string candidate in Directory.GetFiles(folder, file + ".*"))
				return new TextAsset(File.ReadAllBytes(candidate)) { name = file };
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	// No remote settings service here: every key answers the given default.
	public static class RemoteSettings
	{
		public static string GetString(string key, string defaultValue = "")
		{
			return defaultValue;
		}
	}
}
