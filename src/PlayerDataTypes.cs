/*
 * Converts values to and from the strings PlayerDataProperty stores. Numbers use the invariant
 * culture, so a value saved on one device reads back the same under any locale.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace PlayerDataTypes
{
	/// <summary>
	/// The string forms PlayerDataProperty keeps in PlayerPrefs: colours as "rrggbbaa" hex, arrays as
	/// their items joined by the unit separator (U+001F), numbers in the invariant culture.
	/// </summary>
	public static class PlayerDataFormat
	{
		/// <summary>
		/// Items are split on this character when read, so an item that contains it comes back as
		/// two items.
		/// </summary>
		public const char separator = '\u001F';

		public static Color StringToColor(string value)
		{
			if(string.IsNullOrEmpty(value))
			{
				// An empty or missing colour reads as fully transparent black.
				return new Color(0f, 0f, 0f, 0f);
			}
			
			float[] channels = new float[4];
			for(int i = 0; i < 4; i++)
			{
				// Each channel is two hex digits starting at i*2. For example, "ff0000ff" gives
				// opaque red. A string shorter than eight characters throws.
				channels[i] = int.Parse(value.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
			}
			return new Color(channels[0], channels[1], channels[2], channels[3]);
		}
		
		public static string ColorToString(Color color)
		{
			float[] channels = { color.r, color.g, color.b, color.a };
			// Each channel is clamped to 0..1 before scaling, so every channel writes exactly two
			// digits: 0 gives "00" and 1 gives "ff".
			return string.Concat(Array.ConvertAll(channels, c => Mathf.RoundToInt(Mathf.Clamp01(c) * 255f).ToString("x2")));
		}
		
		public static string ArrayToString<T>(T[] values)
		{
			// A null array, an empty array and an array of one empty item all store as "".
			// StringToArray reads each of them back as an empty array.
			return values == null ? string.Empty : string.Join(separator.ToString(), Array.ConvertAll(values, v => Convert.ToString(v, CultureInfo.InvariantCulture)));
		}
		
		public static string[] StringToArray(string value)
		{
			return string.IsNullOrEmpty(value) ? new string[0] : value.Split(separator);
		}
		
		public static int StringToInt(string value)
		{
			// Empty means 0, so a property with no default in the settings file reads as zero.
			// Other non-numeric text throws.
			return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
		}
		
		public static float StringToFloat(string value)
		{
			return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
