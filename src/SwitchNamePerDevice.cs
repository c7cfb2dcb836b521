/*
 * Sets the label to the iOS text on iPhone player builds and to the Android text everywhere else,
 * the editor included.
 */
using UnityEngine;

public class SwitchNamePerDevice : MonoBehaviour 
{
	public tk2dTextMesh label;
	public string iosLabel;
	public string androidLabel;

    void OnEnable()
    {
		label.text = Application.platform == RuntimePlatform.IPhonePlayer ? iosLabel : androidLabel;
    }
}
