/*
 * Opens the agenda menu when touched, but only on the profile selection screen.
 */
using UnityEngine;

public class AgendaCover : TouchButtonLogic
{
    public GameMenu agenda;

    protected override void TouchAction() {
        if (Game.inProfileSelectionScreen)
        {
            agenda.OpenMenu();
        }
    }
}
