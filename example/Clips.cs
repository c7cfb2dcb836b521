// Stand-ins for what animation clips do beside their events: the stand-in Animator only sends clip events,
// so clips that switch objects on or off, or whose events reach another object, get these receivers.
using System.Collections.Generic;
using UnityEngine;

// A clip that shows some objects and hides others (OnClipSwitch), and its way back (OnClipSwitchBack).
public class ClipSwitch : MonoBehaviour
{
	public List<GameObject> shown = new List<GameObject>();
	public List<GameObject> hidden = new List<GameObject>();

	void OnClipSwitch()
	{
		Switch(true);
	}

	void OnClipSwitchBack()
	{
		Switch(false);
	}

	void Switch(bool on)
	{
		foreach (GameObject go in shown)
			go.SetActive(on);
		foreach (GameObject go in hidden)
			go.SetActive(!on);
	}
}

// The removal clip of a profile button: its last event reaches the profiles list.
public class ProfileButtonClip : MonoBehaviour
{
	public ProfilesList list;

	void OnProfileRemove()
	{
		list.OnProfileRemove();
	}
}
