/*
 * Routes a touch by slot index: an index at or past the save-slot count asks to create a profile,
 * a lower non-negative index asks to load that slot, and a negative index does nothing.
 */
using UnityEngine;

public class SelectProfileButton : TouchButtonLogic
{
	public ProfilesList profilesList;
	public int saveSlotIndex;

	protected override void TouchAction()
	{				
		if(saveSlotIndex >= PlayerData.NumberOfSaveSlots())
			profilesList.ConfirmCreateProfile(saveSlotIndex);
		else if(saveSlotIndex >= 0)
			profilesList.ConfirmLoadProfileSaveSlot(saveSlotIndex);
	}
}
