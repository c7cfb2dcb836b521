/*
 * Drives the title screen animator and music from profile state. On Start, a profile that just
 * finished the game at rank 6 or higher is switched to theme 1 and shown the credits with the
 * credits clip. A lower rank only clears the just-finished flag, and theme 1 otherwise triggers
 * the fade to night. Music is taken from themesMusics by Profile.theme and restarted whenever the
 * theme property changes. After the credits the profile page opens, and once it is shown the flag
 * is cleared and saved. The back button starts a fade-out, after which LoadScene quits instead of
 * loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleSceneAnimatorHandler : LoadSceneTouchButton
{
  public List<AudioClip> themesMusics = new List<AudioClip>();

  public Shop shop;
  public GameMenu agenda;
  public PanelFading panelFading;
  public ProfilePageHandler profilePageHandler;

  public AudioClip creditsMusic;

  Animator animator;
  bool quitGameAfterFadeOut = false;
  bool hasSkippedAnimation = false;

  protected void Start()
  {
    animator = GetComponent<Animator>();

    // The theme is set before the branches so that UpdateMusic below already picks theme 1's clip.
    if (Profile.rank >= 6 && Profile.justFinishedGame)
    {
      Profile.theme = 1;
    }

    if (Profile.justFinishedGame && Profile.rank < 6)
    {
      Profile.justFinishedGame = false;
    }
    else if (Profile.justFinishedGame && Profile.rank >= 6)
    {
      panelFading.impactObjects = false;
      panelFading.UpdateObjectsFade (Color.clear);
      animator.SetTrigger ("DisplayCredits");
      Singleton<SoundManager>.Instance.PlayVfx(creditsMusic);
    }
    else if (Profile.theme == 1)
    {
      animator.SetTrigger("FadeToNight");
    }

    UpdateMusic();

    Singleton<BackButtonManager>.Instance.PushCallback (OnBackButtonPressed);
  }

  protected void OnEnable()
  {
    Profile.Theme.onPropertyValueChangedEvent += OnThemeChanged;
  }
  protected void OnDisable()
  {
    Profile.Theme.onPropertyValueChangedEvent -= OnThemeChanged;
  }
  void OnThemeChanged(PlayerDataProperty property)
  {
    UpdateMusic();
  }
  void UpdateMusic()
  {
    Singleton<SoundManager>.Instance.StopMusic();
    if (Options.music != 0)
    {
      // themesMusics needs one clip per possible Profile.theme value, since it is indexed
      // directly.
      Singleton<SoundManager>.Instance.musicClip = themesMusics [Profile.theme];
      // During the credits the theme waits for OnCreditsEnded.
      if (!Profile.justFinishedGame)
        Singleton<SoundManager>.Instance.PlayMusic();
    }
  }
	
  public void OnCreditsEnded()
  {
    panelFading.UpdateObjectsFade (Color.clear);

    agenda.touchIsDisabled = true;
    // Touch on the agenda stays disabled while the profile page opens. OnProfileDisplayed runs
    // once the page is shown.
    agenda.ShowMenu (profilePageHandler.gameObject, OnProfileDisplayed, true);
    Singleton<SoundManager>.Instance.PlayMusic();
  }

  public void OnCheckDisplayTutorialAtStart()
  {}

  protected void OnProfileDisplayed()
  {
    panelFading.impactObjects = true;
    panelFading.UpdateObjectsFade (Color.clear);

    profilePageHandler.StartStampAnimation();

    Profile.justFinishedGame = false;
    // The cleared flag is saved so the credits are not replayed on the next start.
    PlayerDataPrefs.Save();
  }

	protected void OnBackButtonPressed ()
	{
    animator.SetTrigger("FadeOutToNextScene");
    // This flag makes the LoadScene override quit the application when the fade-out reaches it.
    quitGameAfterFadeOut = true;
	}
  public override void LoadScene (bool animate = false)
  {
    if (quitGameAfterFadeOut)
    {
      Application.Quit();
    }
    else
    {
      base.LoadScene (animate);
    }
	}
  protected override void TouchAction ()
  {
    if (hasSkippedAnimation == false)
    {
      animator.SetFloat ("Speed", 100);
    }
  }
}
