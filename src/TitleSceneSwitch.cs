/*
 * Hides both the morning and night scenes in Awake, then shows the morning scene in Start.
 */
using UnityEngine;

public class TitleSceneSwitch : MonoBehaviour
{
  public GameObject morningScene;
  public GameObject NightScene;

  void Awake ()
  {
    morningScene.SetActive(false);
    NightScene.SetActive(false);
  }
	
  void Start ()
  {
    morningScene.SetActive(true);
  }
	
  void Update ()
  {
	
  }
}
