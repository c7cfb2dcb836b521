using UnityEngine;

/// <summary>
/// Shows one property's int value in this object's tk2dTextMesh, through format ("{0}" by default),
/// refreshed when the value or the save slot changes. fixedSaveSlotID: 0 shows the current slot's
/// value, a slot ID that slot's value, -1 nothing.
/// </summary>
public class PlayerDataDisplay : MonoBehaviour
{
	public string groupID;
	public string propertyID;
	public string format = "{0}";
	
	[SerializeField]
	private int _fixedSaveSlotID = 0;
	
	public int fixedSaveSlotID
	{
		get{ return _fixedSaveSlotID; }
		set
		{
			_fixedSaveSlotID = value;
			UpdateDisplay();
		}
	}
	
	private PlayerDataProperty property
	{
		get{ return PlayerDataManager.GetProperty(groupID, propertyID); }
	}
	
	private void OnEnable()
	{
		property.onPropertyValueChangedEvent += OnValueChanged;
		PlayerData.onChangedSaveSlotEvent += OnChangedSaveSlot;
		UpdateDisplay();
	}
	
	private void OnDisable()
	{
		property.onPropertyValueChangedEvent -= OnValueChanged;
		PlayerData.onChangedSaveSlotEvent -= OnChangedSaveSlot;
	}
	
	private void OnValueChanged(PlayerDataProperty changedProperty)
	{
		UpdateDisplay();
	}
	
	private void OnChangedSaveSlot(int saveSlotID)
	{
		UpdateDisplay();
	}
	
	public void UpdateDisplay()
	{
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		int saveSlotID = fixedSaveSlotID == 0 ? PlayerData.currentSaveSlotID : fixedSaveSlotID;
		textMesh.text = fixedSaveSlotID < 0 ? string.Empty : string.Format(format, property.GetIntValue(saveSlotID));
		textMesh.Commit();
	}
}
