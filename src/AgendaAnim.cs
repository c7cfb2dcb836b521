/*
 * Forwards animation events to the agenda menu's open and close callbacks and makes the menu
 * button blink.
 */
using UnityEngine;

public class AgendaAnim : MonoBehaviour {
    public Menu agenda;
    public Animator menuButton;

    public void OnAgendaHasOpened() {
        agenda.OnMenuHasOpened();
    }

    public void OnAgendaIsClosed() {
        agenda.OnMenuHasClosed();
    }

    public void OnMakeMenuButtonAppear() {
        menuButton.SetTrigger("Blink");
    }
}
