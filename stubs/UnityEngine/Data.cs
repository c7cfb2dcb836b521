// Stand-in for the Unity engine's data helpers (UnityEngine): JsonUtility.ToJson, TextAsset, Resources.Load, RemoteSettings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			if (obj == null)
				return "";
			StringBuilder sb = new StringBuilder();
			WriteObject(sb, obj);
			return sb.ToString();
		}

		// Public fields and [SerializeField] ones, base class first, as Unity's serializer writes them.
		static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				List<FieldInfo> own = new List<FieldInfo>();
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
						own.Add(f);
				list.InsertRange(0, own);
			}
			return list;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsDefined(typeof(SerializableAttribute), false)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static void WriteObject(StringBuilder sb, object obj)
		{
			sb.Append('{');
			bool first = true;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				sb.Append(first ? "" : ",");
				WriteString(sb, f.Name);
				sb.Append(':');
				WriteValue(sb, f.GetValue(obj), f.FieldType);
				first = false;
			}
			sb.Append('}');
		}

		static void WriteValue(StringBuilder sb, object value, Type type)
		{
			if (type == typeof(string))
				WriteString(sb, (string)value ?? "");
			else if (type == typeof(bool))
				sb.Append((bool)value ? "true" : "false");
			else if (type.IsEnum)
				sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
			else if (type == typeof(float))
				sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (type == typeof(double))
				sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			else if (type.IsPrimitive)
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else if (type.IsArray || typeof(IList).IsAssignableFrom(type))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				sb.Append('[');
				int i = 0;
				foreach (object item in (IEnumerable)value ?? new object[0])
				{
					sb.Append(i++ > 0 ? "," : "");
					WriteValue(sb, item, element);
				}
				sb.Append(']');
			}
			else // Unity never writes null for a serializable class: a missing one is written with its default values.
				WriteObject(sb, value ?? RuntimeHelpers.GetUninitializedObject(type));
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
