/*
 * Toggles a stored integer option between checkedValue and uncheckedValue on touch. The property
 * is looked up by ID in the group on first use, and the cached lookup is cleared on every enable.
 * An option that cannot be found reads as unchecked and ignores changes.
 */
using UnityEngine;


public class GameOption : TouchButtonLogic {
	public PlayerDataGroup group;
	public int uncheckedValue = 0;
	public int checkedValue = 1;
	
	[SerializeField]
	private string propertyID;
	[SerializeField]
	private PlayerDataProperty _property;
	
	public PlayerDataProperty property {
		get {
			CheckProperty();
			return _property;
		}
		set {
			// Null is ignored, so the ID stays paired with the last real property.
			if (value != null) {
				_property = value;
				propertyID = _property.propertyID;
			}
		}
	}

	public bool IsOptionChecked () {
		return property != null ? property.intValue == checkedValue : false;
	}

	public void CheckOption (bool check) {
		if (property != null) {
			property.intValue = check ? checkedValue : uncheckedValue;
		}
	}

	void CheckProperty () {
		if (_property == null && group != null && propertyID != string.Empty) {
			_property = group.GetPropertyByID(propertyID);
		}
	}

	void OnEnable () {
		_property = null;
	}
	
	protected override void TouchAction () {
		CheckOption(!IsOptionChecked());
	}
}
