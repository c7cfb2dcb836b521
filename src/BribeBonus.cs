/*
 * Continue bonus offered at game over. When the game ends without the user quitting and stock
 * remains, it enables itself, brings in the continue buttons and starts a countdown. Using it
 * hides the game-over screen, restores the cards, lowers the speed level, sends the cancel event
 * and fades a colour overlay in. While active it trims the deck and raises the music pitch each
 * frame. After 2 seconds EffectIsEnded resumes the game and disables the bonus, and that
 * deactivation fades the overlay out.
 */
using UnityEngine;

public class BribeBonus : BonusItem {
	public OfficeAmbient officeAmbiant;
	public CountDown countDown;
	public tk2dTextMesh text;
	public Transform parent;

	public GameOverDisplay gameOver;

	float remainingCardRemoveTime;
	
	protected override void OnEnable() {
		EventManager.onGameOverEvent+=GameOver;
		base.OnEnable();
	}
	
	void OnDisable() {
		EventManager.onGameOverEvent-=GameOver;
	}

	protected virtual void GameOver(int speedLevel, bool byUser) {
		if(count > 0 && bonusUsed < maxCount && !byUser) {
			// Enable runs before ShowContinue, which reads isDisabled to lay out the buttons.
			Invoke("Enable", 0.05f);
			Invoke("ShowContinue", 0.1f);
			countDown.enabled = true;
		} 
	}

	void ShowContinue() {
		bonuses.ShowContinue();
	}

	public override void Enable() {
		// Unlike the base class, this is usable only in the GameOver state and disables itself
		// otherwise.
		if(count > 0 && bonusUsed < maxCount && Singleton<GameManager>.Instance.gameState == GameManager.GameState.GameOver) {
			isDisabled = false;
			
			icon.color = coolDownEffect.normalColor;
			
			animator.SetTrigger("Activate");
		} else {
			Disable();
		}
	}

	protected override void BonusActivate() {
		// Hide continue button
		bonuses.HideContinue();
		
		// Create screen effect
		GenerateEffectScreen();
		effectScreen.RemoveAllColorTransitions();
		effectScreen.AddColorTransition(backgroundColor, 0.5f, activateCurve);

		// Set cool down effect time
		effectRemainingTime = 2f;

		
		// Re-display cards
		remainingCardRemoveTime = 0.2f;		
		Singleton<CardsManager>.Instance.cardGenerator.cardsParent.gameObject.SetActive(true);
		
		// Cancel game over
		gameOver.HideGameOver();
		GameObject.Find("Scene").GetComponent<Animator>().SetTrigger("CancelFadeOut");

		int speedLevel = Singleton<GameManager>.Instance.speedLevel;
		// Drops one speed level only when the current level is at or above the reached level:
		// speedLevel 5 with reachedlevel 4 becomes 4, and level 1 becomes 0.
		if(speedLevel - 1 >= Singleton<GameManager>.Instance.reachedlevel - 1) {
			Singleton<GameManager>.Instance.SetSpeedLevel(speedLevel - 1 > 0 ? speedLevel - 1 : 0);
		}

		// Send cancel game over event
		Singleton<EventManager>.Instance.SendCancelGameOverEvent();
		
		// Play music
		Singleton<SoundManager>.Instance.pitch = 0.2f;
		Singleton<SoundManager>.Instance.PlayMusic();

		countDown.enabled = false;
	}
	
	protected override void BonusDeactivate() {
		// Create screen effect
		effectScreen.AddColorTransition(new Color(1, 1,1, 0f), 0.5f, deactivateCurve);
		
		effectRemainingTime = 0.5f;
		
		bonuses.HideContinue();

		if(bonuses.HasBonusesAvailable()) {
			bonuses.ShowBonuses();
		}

		
		Singleton<SoundManager>.Instance.pitch = 1f;
	}

	public override void UpdateBonusEffect() {
		// After the first 0.2 s, removes one card every 0.02 s, at most one per frame, while more
		// than two remain.
		if(isActivated && remainingCardRemoveTime <= 0 && Singleton<CardsManager>.Instance.deckOfCards.Count > 2) {
			Singleton<CardsManager>.Instance.RemoveNumberOfCardsFromDeck(1);
			remainingCardRemoveTime = 0.02f;
		}
		
		// Starting from 0.2, the pitch rises by 0.01 per frame and reaches 1 after about 80
		// frames.
		Singleton<SoundManager>.Instance.pitch = Mathf.Clamp(Singleton<SoundManager>.Instance.pitch + 0.01f, 0, 1);
		officeAmbiant.ambientFade = Mathf.Clamp(officeAmbiant.ambientFade - 0.01f, 0, 1);

		remainingCardRemoveTime -= Time.deltaTime;
	}

	public override void EffectIsEnded() {
		// Disable calls Deactivate, whose BonusDeactivate sets a 0.5 s fade, so this method runs
		// again when that fade ends; the second pass finds the item already disabled.
		Singleton<GameManager>.Instance.Resume();
		Disable();

		bonuses.UpdateBonuses();
	}
}
