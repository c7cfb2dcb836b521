/*
 * Loads the scene that follows the current one in build order.
 */
using UnityEngine;

public class TitleMenu : MonoBehaviour {

  void LoadLevelNext ()
  {
    Application.LoadLevel (Application.loadedLevel + 1);
  }
}
