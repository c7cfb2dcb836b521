using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The properties of one group, kept per save slot (Profile, Stats, Player) or shared by all.
/// </summary>
[Serializable]
public class PlayerDataGroup
{
	[XmlAttribute("id")]
	public string groupID;
	
	[XmlAttribute("perSaveSlot")]
	public bool perSaveSlot;
	
	[XmlElement("property")]
	public List<PlayerDataProperty> properties = new List<PlayerDataProperty>();
	
	public PlayerDataProperty GetPropertyByID(string id)
	{
		return properties.Find(property => property.propertyID == id);
	}
}
