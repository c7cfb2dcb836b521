/*
 * Keeps the list of save slot IDs and the selected ID in PlayerPrefs, and raises events when
 * either changes. The ID list is stored as one string through PlayerDataFormat and parsed into a
 * new list on each read, so every change reads it, edits that copy and assigns it back. Removing
 * or clearing slots deletes each per-slot property of every PlayerDataManager group for those IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayerDataTypes;

/// <summary>
/// Save slots (profiles). Their IDs (from 1) and the current one are kept in PlayerPrefs
/// ("PlayerData.SaveSlotsIDs", "PlayerData.CurrentSaveSlotID"); slot 0 means no profile.
/// </summary>
public static class PlayerData
{
	private const string SaveSlotsIDsKey = "PlayerData.SaveSlotsIDs";
	private const string CurrentSaveSlotIDKey = "PlayerData.CurrentSaveSlotID";
	
	public static event Action<int> onChangedSaveSlotEvent;
	public static event Action onNumberOfSaveSlotsChangedEvent;
	
	public static List<int> saveSlotsIDs
	{
		// Each read parses the stored string anew and returns a new list; edits to it are saved
		// only by assigning it back.
		get{ return new List<int>(Array.ConvertAll(PlayerDataFormat.StringToArray(PlayerPrefs.GetString(SaveSlotsIDsKey, string.Empty)), PlayerDataFormat.StringToInt)); }
		private set{ PlayerPrefs.SetString(SaveSlotsIDsKey, PlayerDataFormat.ArrayToString(value.ToArray())); }
	}
	
	public static int currentSaveSlotID
	{
		// 0 until a slot has been selected.
		get{ return PlayerPrefs.GetInt(CurrentSaveSlotIDKey, 0); }
		set{ SelectSlot(value); }
	}
	
	public static int NumberOfSaveSlots()
	{
		return saveSlotsIDs.Count;
	}
	
	public static void SelectSlot(int saveSlotID)
	{
		PlayerPrefs.SetInt(CurrentSaveSlotIDKey, saveSlotID);
		if(onChangedSaveSlotEvent != null)
		{
			onChangedSaveSlotEvent(saveSlotID);
		}
	}
	
	/// <summary>
	/// Adds a slot (not selected) and returns its ID.
	/// </summary>
	public static int AddSaveSlot()
	{
		List<int> ids = saveSlotsIDs;
		// The new ID is one past the largest, starting at 1: with IDs 1, 2 and 5 it is 6, and gaps
		// below the largest are not reused.
		int newID = 1;
		foreach(int id in ids)
		{
			newID = Mathf.Max(newID, id + 1);
		}
		ids.Add(newID);
		saveSlotsIDs = ids;
		OnNumberOfSaveSlotsChanged();
		return newID;
	}
	
	public static void RemoveSaveSlot(int saveSlotID)
	{
		DeleteSlotValues(saveSlotID);
		List<int> ids = saveSlotsIDs;
		ids.Remove(saveSlotID);
		saveSlotsIDs = ids;
		// Removing the selected slot selects 0, which also raises onChangedSaveSlotEvent.
		if(currentSaveSlotID == saveSlotID)
		{
			SelectSlot(0);
		}
		OnNumberOfSaveSlotsChanged();
	}
	
	/// <summary>
	/// Removes every slot and its values (slot 0's too); shared groups are kept.
	/// </summary>
	public static void ClearAll()
	{
		foreach(int id in saveSlotsIDs)
		{
			DeleteSlotValues(id);
		}
		// AddSaveSlot never gives 0, so slot 0's values are deleted separately here.
		DeleteSlotValues(0);
		PlayerPrefs.DeleteKey(SaveSlotsIDsKey);
		SelectSlot(0);
		OnNumberOfSaveSlotsChanged();
	}
	
	private static void DeleteSlotValues(int saveSlotID)
	{
		foreach(PlayerDataGroup group in PlayerDataManager.Groups)
		{
			foreach(PlayerDataProperty property in group.properties)
			{
				// Properties shared across slots are left in PlayerPrefs.
				if(property.perSaveSlot)
				{
					PlayerPrefs.DeleteKey(property.Key(saveSlotID));
				}
			}
		}
	}
	
	private static void OnNumberOfSaveSlotsChanged()
	{
		if(onNumberOfSaveSlotsChangedEvent != null)
		{
			onNumberOfSaveSlotsChangedEvent();
		}
	}
}
