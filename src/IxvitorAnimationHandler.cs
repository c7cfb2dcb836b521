/*
 * Plays the introduction clip as a sound effect whenever OnPlayAnimationSound is called.
 */
using UnityEngine;

public class IxvitorAnimationHandler : MonoBehaviour
{
	public AudioClip ixvitorIntroductionClip;

	void OnPlayAnimationSound()
	{
		Singleton<SoundManager>.Instance.PlayVfx(ixvitorIntroductionClip);
	}
}
