/*
 * Drives the game scene's scenery animations, sound and exit flow as a touch button. Start plays
 * the elevator sound and the chosen music and registers a back-button callback. Pause, resume and
 * game over show or hide the play-mode objects. Game over starts a fade, after which
 * OnFadeOutFinished either shows an ad or goes straight to GameOver; GameOver tells GameManager,
 * sends the leave-screen event and loads sceneToLoadName. A touch skips the intro animation once,
 * or ends a CPU demo.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class GameSceneAnimatorHandler : LoadSceneTouchButton {
	
	public Animator officeAnimator;
	public Animator frankAnimator;
	public SpriteRenderer frank;
	
	public GameObject skip;
	
	Animator animator;
	
	bool hasSkippedAnimation = false;
	
	public AudioClip traderSuicideSound;
	public AudioClip elevatorSound;
	
	public tk2dTextMesh tipsTextMesh;
	public tk2dTextMesh passTextMesh;
	
	public GameAds gameAds;
	
	public List<GameObject> playmodeObjects = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		animator = gameObject.GetComponent<Animator>();
				
		// check if CPU is playing on the demo mode
		if(Singleton<GameManager>.Instance.CPUIsPlaying && Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Demo)
		{
			// disable boxcollider
			transform.GetComponentInChildren<BoxCollider2D>().enabled = false;
			// load title scene
			sceneToLoadName = "TitleScene";
		}
		
		Singleton<SoundManager>.Instance.PlayVfx(elevatorSound);
		// Music is picked by the Options.music index into GameManager.musics and played only when
		// that entry is set.
		Singleton<SoundManager>.Instance.musicClip = Singleton<GameManager>.Instance.musics[Options.music];
		
		if(Singleton<SoundManager>.Instance.musicClip != null) {
			Singleton<SoundManager>.Instance.PlayMusic();
		}
		
		// The callback sends the scene to TitleScene through the back-button animation.
		Singleton<BackButtonManager>.Instance.PushCallback(OnBackButtonPressed);
	}
	
	void OnEnable()
	{
		// Play-mode objects start hidden and appear only on a resume event.
		HidePlayModeObjects();
		EventManager.onGameResumeEvent += OnGameResume;
		EventManager.onGamePauseEvent += OnGamePause;
		EventManager.onGameStartEvent += OnGameStart;
		EventManager.onGameOverEvent += FadeToNextScene;
		EventManager.onCancelGameOverEvent += CancelFadeToNextScene;
	}
	
	void OnDisable()
	{
		EventManager.onGameResumeEvent -= OnGameResume;
		EventManager.onGamePauseEvent -= OnGamePause;
		EventManager.onGameStartEvent -= OnGameStart;
		EventManager.onGameOverEvent -= FadeToNextScene;
		EventManager.onCancelGameOverEvent -= CancelFadeToNextScene;
	}
	
	void OnGameStart()
	{
		if(Options.music == (int)Game.Music.HyperCaffeine) // speed run
		{
			// Under the speed-run music, frankAnimator runs twice as fast; the office factor of 1
			// leaves that animator unchanged.
			officeAnimator.speed = officeAnimator.speed * 1f;	
			frankAnimator.speed = frankAnimator.speed * 2f;
		}
	}
	
	void OnGameResume()
	{
		ShowPlayModeObjects();
	}
	
	void OnGamePause()
	{
		HidePlayModeObjects();
	}
	
	public void FadeToNextScene(int speedLevel, bool byUser = false)
	{
		HidePlayModeObjects();
		
		// The Speed parameter is set to 0 here and raised to 100 by TouchAction when skipping; the
		// skip flag is cleared so that a tap can act.
		animator.SetTrigger("FadeOutToNextScene");
		animator.SetFloat("Speed",0f);
		hasSkippedAnimation = false;
	}
	
	public void CancelFadeToNextScene()
	{
		animator.SetTrigger("CancelFadeOut");
	}
	
	void OnPlaySuicideSound()
	{
		skip.SetActive(false);
		
		// The happierGameOver option mutes traderSuicideSound; the skip object is hidden either
		// way.
		if(!Options.happierGameOver)
		{
			Singleton<SoundManager>.Instance.PlayVfx(traderSuicideSound);
		}
	}
	
	void OnFadeOutFinished()
	{
		// Ads are skipped when gameAds is missing or not displaying, ads are turned off, fewer
		// than gamesBetweenAds games have passed, or fewer than 2 plays exist. Example:
		// gamesBetweenAds 3 and gamesSinceLastAd 1 skip the ad (2 < 3) and bump the count to 2;
		// the next game then shows an ad.
		if(gameAds == null || !gameAds.displayAds || Game.noAds || Game.gamesSinceLastAd + 1 < gameAds.gamesBetweenAds || Game.plays < 2)
		{
			Debug.Log("Games since last ad : "+(Game.gamesSinceLastAd+1)+" < "+(gameAds != null ? gameAds.gamesBetweenAds : 0));
			// Games are counted only while ads are actually enabled.
			if(gameAds != null && !Game.noAds && gameAds.displayAds) {
				Game.gamesSinceLastAd ++;			
			}
			GameOver();
		}
		else
		{
			Debug.Log("Display Ads");
			
			// Subscribed just before Display; OnAdsEnd unsubscribes itself so that one ad ends in
			// one GameOver call.
			gameAds.onAdsEnd += OnAdsEnd;		
			gameAds.Display(string.Empty);
		}
	}
	
	void OnAdsEnd(ShowResult result, bool active) {
		
		// A failed ad leaves the counter unchanged, so the next game tries again.
		if(result != ShowResult.Failed){
			Game.gamesSinceLastAd = 0;			
		}
		
		gameAds.onAdsEnd -= OnAdsEnd;
		GameOver();
	}
	
	
	
	void GameOver()
	{
		skip.SetActive(false);
		
		// GameOver
		Singleton<GameManager>.Instance.GameOver();	
		// GameManager.GameOver runs before the leave-screen event, which reports the final speed
		// level, and before the scene load.
		Singleton<EventManager>.Instance.SendGameOverLeaveScreen(Singleton<GameManager>.Instance.speedLevel);
		LoadScene(false);
	}
	
	void OnFadeInFinished() {
		
		// In a demo not played by the CPU, this collider is disabled once the fade-in ends.
		if(!Singleton<GameManager>.Instance.CPUIsPlaying && Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Demo)
		{
			gameObject.GetComponent<BoxCollider2D>().enabled = false;	
		}
		
		hasSkippedAnimation = false;
	}
	
	void OnHideTips() {
		tipsTextMesh.gameObject.SetActive(false);
		passTextMesh.gameObject.SetActive(false);
	}
	
	public void ForceTouchAction() {	
		// Acts only while this object's BoxCollider2D is enabled.
		if(gameObject.GetComponent<BoxCollider2D>().enabled) {
			TouchAction();
		}
	}
	
	void ShowPlayModeObjects() {
		foreach(GameObject go in playmodeObjects) {
			go.SetActive(true);
		}
	}
	
	void HidePlayModeObjects() {
		foreach(GameObject go in playmodeObjects) {
			go.SetActive(false);
		}
	}
	
	override protected void TouchAction()
	{	
		// In a CPU demo, any tap fades out toward the TitleScene set in Start.
		if(Singleton<GameManager>.Instance.CPUIsPlaying && Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Demo)
		{
			FadeToNextScene(0);
		}
		else if(Singleton<GameManager>.Instance.gameState == GameManager.GameState.FirstTime || Singleton<GameManager>.Instance.gameState == GameManager.GameState.GameOver)
		{
			// The first tap in the intro or game-over state hides frank and speeds the animators
			// by setting Speed to 100. Later taps do nothing until a fade clears the flag.
			if(!hasSkippedAnimation)
			{
				frank.enabled = false;
				frankAnimator.SetTrigger("Skip");
				
				animator.SetFloat("Speed",100f);
				officeAnimator.SetFloat("Speed",100f);
				hasSkippedAnimation = true;
			}
		}
	}
	
	void OnBackButtonPressed() {
		// CancelFadeOut stops a running game-over fade before the back animation, and TitleScene
		// becomes the scene that LoadScene opens.
		animator.SetTrigger("CancelFadeOut");
		animator.SetTrigger("BackButtonPressed");
		sceneToLoadName = "TitleScene";
	}
}
