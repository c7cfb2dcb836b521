/*
 * Flashes a sprite toward tooHighColor and back to transparent while, during play, the deck holds
 * too many cards. Update checks the pile every frame, advances the inherited color transitions and
 * applies the current color. colorAnimationStarted blocks a new flash until the fade back ends,
 * and that callback checks again, so the flash repeats for as long as the pile stays high.
 */
using UnityEngine;

public class TopLimitIndicator : ColorTransitionManager
{
  public Color tooHighColor;
  public AnimationCurve transitionCurve;

  Color transparentColor;
  SpriteRenderer spriteRenderer;

  bool colorAnimationStarted;

  void Start()
  {
    spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    transparentColor = GetTransparentColor(tooHighColor);

    spriteRenderer.color = transparentColor;
    InitColorTransitionManager(spriteRenderer.color);
  }

  public void PlayTooHighColor()
  {
    // Soundmanager
    Singleton<SoundManager>.Instance.PlayVfx(Singleton<SoundManager>.Instance.pileTooHighClip);

    colorAnimationStarted = true;
    RemoveAllColorTransitions();
    // A short transition up to the warning color, then a longer one back. Only the second calls
    // back when it ends.
    AddColorTransition(tooHighColor, 0.1f, transitionCurve);
    AddColorTransition(transparentColor, 1, transitionCurve, ColorAnimationEnded);
  }
  void ColorAnimationEnded()
  {
    colorAnimationStarted = false;
    CheckIfPileIsTooHigh();
  }

  public void CheckIfPileIsTooHigh()
  {
    if(colorAnimationStarted == false
        && Singleton<GameManager>.Instance.gameState == GameManager.GameState.Playing
        && Singleton<CardsManager>.Instance.deckOfCards.Count > 22 + (Profile.rank / 2))
    {
      PlayTooHighColor();
    }
  }

  void Update()
  {
    if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.Playing)
    {
      CheckIfPileIsTooHigh();
      UpdateColorTransitionManager();
      spriteRenderer.color = GetCurrentColor();
    }
  }
}
