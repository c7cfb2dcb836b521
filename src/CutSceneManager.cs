/*
 * Drives the intro cutscene's Animator. Animation events freeze playback by setting Speed to 0 and
 * announce the end of the introduction, or show the frank sprite, and a game resume fires the
 * GameStart trigger.
 */
using UnityEngine;

public class CutSceneManager : MonoBehaviour
{
	public SpriteRenderer frank;
	
	private void OnEnable()
	{
		EventManager.onGameResumeEvent += OnGameResume;
	}
	
	private void OnDisable()
	{
		EventManager.onGameResumeEvent -= OnGameResume;
	}
	
	// Animation event from the cutscene
	private void OnIntroductionFinished()
	{
		gameObject.GetComponent<Animator>().SetFloat("Speed", 0);
		Singleton<EventManager>.Instance.SendGameIntroductionFinishedEvent();
	}
	
	// Animation event from the cutscene
	private void OnFinishedWaiting()
	{
		frank.enabled = true;
	}
	
	private void OnGameResume()
	{
		gameObject.GetComponent<Animator>().SetTrigger("GameStart");
	}
}
