using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using PlayerDataTypes;

/// <summary>
/// One saved value of a group. Nothing is cached: every getter reads PlayerPrefs (the current save
/// slot's key for per-slot groups, else the shared key) and falls back to the default of the settings
/// file. Ints and bools (1/0) are kept with SetInt, floats with SetFloat, the rest as strings
/// (see PlayerDataFormat).
/// </summary>
[Serializable]
public class PlayerDataProperty
{
	[XmlAttribute("id")]
	public string propertyID;
	
	// Default of a scalar value; for arrays, the items below.
	[XmlAttribute("default")]
	public string defaultValue = string.Empty;
	
	[XmlElement("item")]
	public List<string> defaultValues = new List<string>();
	
	[XmlIgnore]
	public string groupID;
	
	[XmlIgnore]
	public bool perSaveSlot;
	
	public event Action<PlayerDataProperty> onPropertyValueChangedEvent;
	
	/// <summary>
	/// "Group.Property" for shared groups, "Group.Property.SlotID" for per-slot groups.
	/// </summary>
	public string Key(int saveSlotID)
	{
		return perSaveSlot ? groupID + "." + propertyID + "." + saveSlotID : groupID + "." + propertyID;
	}
	
	private string key
	{
		get{ return Key(PlayerData.currentSaveSlotID); }
	}
	
	public bool IsInPlayerDataPrefs()
	{
		return PlayerPrefs.HasKey(key);
	}
	
	public int GetIntValue(int saveSlotID)
	{
		return PlayerPrefs.GetInt(Key(saveSlotID), PlayerDataFormat.StringToInt(defaultValue));
	}
	
	[XmlIgnore]
	public int intValue
	{
		get{ return GetIntValue(PlayerData.currentSaveSlotID); }
		set
		{
			bool changed = value != intValue;
			PlayerPrefs.SetInt(key, value);
			OnValueSet(changed);
		}
	}
	
	[XmlIgnore]
	public bool boolValue
	{
		get{ return intValue != 0; }
		set{ intValue = value ? 1 : 0; }
	}
	
	[XmlIgnore]
	public float floatValue
	{
		get{ return PlayerPrefs.GetFloat(key, PlayerDataFormat.StringToFloat(defaultValue)); }
		set
		{
			bool changed = value != floatValue;
			PlayerPrefs.SetFloat(key, value);
			OnValueSet(changed);
		}
	}
	
	[XmlIgnore]
	public string stringValue
	{
		get{ return PlayerPrefs.GetString(key, defaultValues.Count > 0 ? PlayerDataFormat.ArrayToString(defaultValues.ToArray()) : defaultValue); }
		set
		{
			value = value ?? string.Empty;
			bool changed = value != stringValue;
			PlayerPrefs.SetString(key, value);
			OnValueSet(changed);
		}
	}
	
	[XmlIgnore]
	public Color colorValue
	{
		get{ return PlayerDataFormat.StringToColor(stringValue); }
		set{ stringValue = PlayerDataFormat.ColorToString(value); }
	}
	
	// Items missing from a stored array (saved when it was shorter) take their default.
	[XmlIgnore]
	public string[] stringValues
	{
		get
		{
			string[] values = PlayerDataFormat.StringToArray(stringValue);
			return values.Length < defaultValues.Count ? values.Concat(defaultValues.Skip(values.Length)).ToArray() : values;
		}
		set{ stringValue = PlayerDataFormat.ArrayToString(value); }
	}
	
	[XmlIgnore]
	public int[] intValues
	{
		get{ return Array.ConvertAll(stringValues, PlayerDataFormat.StringToInt); }
		set{ stringValue = PlayerDataFormat.ArrayToString(value); }
	}
	
	[XmlIgnore]
	public float[] floatValues
	{
		get{ return Array.ConvertAll(stringValues, PlayerDataFormat.StringToFloat); }
		set{ stringValue = PlayerDataFormat.ArrayToString(value); }
	}
	
	private void OnValueSet(bool changed)
	{
		if(changed && onPropertyValueChangedEvent != null)
		{
			onPropertyValueChangedEvent(this);
		}
	}
}
