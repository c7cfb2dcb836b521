using UnityEngine;

public class ActivateDebugMode : TouchButtonLogic {
    /// <summary>
    /// The count lasts for the component's lifetime. Only taps 5, 8, 10 and 13 act, and later taps
    /// do nothing.
    /// </summary>
    int touchCount = 0;
    protected override void TouchAction() {
        touchCount++;
        if (touchCount == 5) {
            Game.debugMode = true;
        } else if (touchCount == 8) {
            if (PlayerData.saveSlotsIDs.Count > 0) {
                // We save the last save slot ID becuase the debug mode doesn't need to change the save slot
                int firstSaveSlotID = (Game.lastSaveSlotID != 0) ? Game.lastSaveSlotID : PlayerData.saveSlotsIDs[0];
                // The slot is selected only so Profile reads and writes that slot's values.
                PlayerData.SelectSlot(firstSaveSlotID);

                // Rares can't be unlocked, so by default, when we use the 
                // debug tool, we want the first rare to be unlocked
                int moneyToGetRare = Profile.nextPromotionLimit;
                if (Profile.moneyEarned < moneyToGetRare)
                    Profile.moneyEarned = moneyToGetRare;

                // Switches back to slot 0 once the edit is done.
                PlayerData.SelectSlot(0);
            }
        }

        if (touchCount == 10) {
            PlayerData.ClearAll();
            Game.debugMode = false;
        }
        else if (touchCount == 13) {
            // Wipes every PlayerPrefs key, not only save slots.
            PlayerPrefs.DeleteAll();
            Game.debugMode = false;
        }
    }
}
