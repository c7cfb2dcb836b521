/*
 * When enabled with no save slots, or with slot 0 current, the script stops the music and the
 * animator, hides the listed objects and opens the agenda on the profiles list page one second
 * later. Otherwise it resets Game.plays. The agenda's first page is kept from closing while it
 * opens, and OnAgendaHasOpened releases it and re-enables touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleSceneInit : MonoBehaviour
{
  public Menu agenda;
  public GameObject profilesListPage;
  public List<GameObject> objectsToHide = new List<GameObject>();

  [HideInInspector]
  public bool createdNewProfile;

  protected void OnEnable ()
  {
    if (PlayerData.NumberOfSaveSlots() == 0 || PlayerData.currentSaveSlotID == 0)
    {
      Singleton<SoundManager>.Instance.StopMusic();
      GetComponent<Animator>().enabled = false;
      createdNewProfile = true;
      SetObjectsActive (false);
      Invoke ("OpenAgenda" ,1);
    }
    else
    {
      Game.plays = 0;
    }
	}
  void SetObjectsActive (bool active)
  {
    foreach (GameObject currentObject in objectsToHide)
    {
      currentObject.SetActive(active);
    }
  }

  void OpenAgenda ()
  {
    Singleton<SoundManager>.Instance.StopMusic();
    agenda.gameObject.SetActive(true);
    agenda.firstPage.GetComponent<PageTurn>().dontClose = true;
    agenda.ShowMenu (profilesListPage, OnAgendaHasOpened, false);
    agenda.isOpen = false;
  }
  protected void OnAgendaHasOpened()
  {
    agenda.isOpen = false;
    agenda.touchIsDisabled = false;
    agenda.firstPage.GetComponent<PageTurn>().dontClose = false;
  }
}
