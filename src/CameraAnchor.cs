using UnityEngine;

/// <summary>
/// Has no behaviour; both Start and Update are empty.
/// </summary>
public class CameraAnchor : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
