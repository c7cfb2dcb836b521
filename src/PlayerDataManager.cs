using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Base of the typed accessors (Game, Best, Profile...). Each subclass names its group in its Group enum
/// and its properties in its Property enum; the settings file (Resources/PlayerDataSettings.xml) says
/// which groups are per save slot and gives the defaults that are not the type's empty value.
/// There is one PlayerDataProperty object per group and property for the whole run.
/// </summary>
public class PlayerDataManager : MonoBehaviour
{
	[XmlRoot("PlayerDataSettings")]
	public class Settings
	{
		[XmlElement("group")]
		public List<PlayerDataGroup> groups = new List<PlayerDataGroup>();
	}
	
	private static Dictionary<string, PlayerDataGroup> groups;
	
	public static IEnumerable<PlayerDataGroup> Groups
	{
		get
		{
			if(groups == null)
			{
				LoadGroups();
			}
			return groups.Values;
		}
	}
	
	public static PlayerDataGroup GetGroup(string groupID)
	{
		if(groups == null)
		{
			LoadGroups();
		}
		return groups[groupID];
	}
	
	public static PlayerDataProperty GetProperty(string group, string property)
	{
		return GetGroup(group).GetPropertyByID(property);
	}
	
	/// <summary>
	/// A copy of array with value first, at most maxLength long.
	/// </summary>
	public static int[] AddToArray(int[] array, int value, int maxLength)
	{
		List<int> values = new List<int>(array);
		values.Insert(0, value);
		return values.GetRange(0, Mathf.Min(values.Count, maxLength)).ToArray();
	}
	
	private static void LoadGroups()
	{
		Dictionary<string, PlayerDataGroup> loaded = new Dictionary<string, PlayerDataGroup>();
		string text = ((TextAsset)Resources.Load("PlayerDataSettings")).text;
		foreach(PlayerDataGroup group in XmlLoader<Settings>.LoadFromText(text).groups)
		{
			loaded[group.groupID] = group;
		}
		
		// Every property named by a subclass's Property enum gets its object, so that all keys of a slot are known.
		foreach(Type type in typeof(PlayerDataManager).Assembly.GetTypes())
		{
			Type groupEnum = type.GetNestedType("Group");
			Type propertyEnum = type.GetNestedType("Property");
			if(!type.IsSubclassOf(typeof(PlayerDataManager)) || groupEnum == null || propertyEnum == null)
			{
				continue;
			}
			
			string groupID = Enum.GetNames(groupEnum)[0];
			if(!loaded.ContainsKey(groupID))
			{
				loaded[groupID] = new PlayerDataGroup { groupID = groupID };
			}
			foreach(string propertyID in Enum.GetNames(propertyEnum))
			{
				if(loaded[groupID].GetPropertyByID(propertyID) == null)
				{
					loaded[groupID].properties.Add(new PlayerDataProperty { propertyID = propertyID });
				}
			}
		}
		
		foreach(PlayerDataGroup group in loaded.Values)
		{
			foreach(PlayerDataProperty property in group.properties)
			{
				property.groupID = group.groupID;
				property.perSaveSlot = group.perSaveSlot;
			}
		}
		groups = loaded;
	}
}
