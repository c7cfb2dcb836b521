using UnityEngine;

/// <summary>
/// The office's ambient sound, looping; ambientFade (0 to 1) sets its volume.
/// </summary>
public class OfficeAmbient : MonoBehaviour
{
	public AudioSource ambientSound;
	[Range(0f, 1f)]
	public float ambientFade = 1f;

	void Start()
	{
		ambientSound.loop = true;
		ambientSound.Play();
	}

	void Update()
	{
		ambientSound.volume = ambientFade;
	}
}
