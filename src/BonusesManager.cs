/*
 * Owns the list of bonus items, gives each one a back-reference in Awake, and drives their timers
 * by ticking each item's cooldown and lasting effect every frame. UpdateBonuses shows or hides
 * items by rank and stock. The bar's visibility goes through the Animator's State integer and
 * follows pause, resume and game-over events. The continue pair, bribe and video, is laid out and
 * animated separately by ShowContinue and HideContinue.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusesManager : MonoBehaviour {
	// Bonuses
	public GameSceneAnimatorHandler gameScene;

	public VideoBonus videoBonus;
	public BribeBonus bribeBonus;

	public List <BonusItem> items;

	bool continueIsVisible=false;
	
	public SpriteRenderer bonusBackgroundLeft;
	public SpriteRenderer bonusBackgroundRight;

	public bool isHidden=true;

	void Awake() {
		// Set bonuses
		foreach(BonusItem bonus in items) {
			bonus.bonuses=this;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Writes one unit into the video bonus's stored count on every scene start, then lays out
		// the items.
		videoBonus.count=1;
		UpdateBonuses();
	}
	

	void OnEnable() {
		EventManager.onGameResumeEvent+=GameResumed;
		EventManager.onGamePauseEvent+=GamePaused;
		EventManager.onGameOverEvent+=GameOver;
	}

	void OnDisable() {
		EventManager.onGameResumeEvent-=GameResumed;
		EventManager.onGamePauseEvent-=GamePaused;
		EventManager.onGameOverEvent-=GameOver;

	}

	public void ShowBonuses() {
		bool leftBonusVisible = false;
		bool rightBonusVisible = false;
		
		if(isHidden) {
			foreach(BonusItem bonus in items) {
				if(bonus.isOnTheRight && bonus.gameObject.activeSelf) {
					rightBonusVisible = true;
				}
				
				if(bonus.isOnTheLeft && bonus.gameObject.activeSelf) {
					leftBonusVisible = true;
				}
				
				bonus.Enable();
			}
			
			// State 1 is the shown state and 0 the hidden one; isHidden keeps repeat calls from
			// setting it again.
			gameObject.GetComponent<Animator>().SetInteger("State", 1);
			isHidden = false;
		}
	}
	
	public void HideBonuses() {
		if(!isHidden) {
			gameObject.GetComponent<Animator>().SetInteger("State", 0);
			isHidden = true;
		}
	}
	
	public void ShowContinue() {
		if(continueIsVisible) return;
		
		// When both continue bonuses are usable they sit at x -0.3 and 0.3; otherwise both start
		// at 0, and any disabled one is then pushed 3 units right. Example: a disabled video bonus
		// leaves bribe at 0 and video at 3.
		if(!bribeBonus.isDisabled && !videoBonus.isDisabled) {
			bribeBonus.parent.localPosition = BonusXAbsolutePosition(bribeBonus.parent.localPosition, -0.3f);
			videoBonus.parent.localPosition = BonusXAbsolutePosition(videoBonus.parent.localPosition, 0.3f);
		}
		else {
			bribeBonus.parent.localPosition = BonusXAbsolutePosition(bribeBonus.parent.localPosition, 0f);
			videoBonus.parent.localPosition = BonusXAbsolutePosition(videoBonus.parent.localPosition, 0f);
		}
		
		bribeBonus.parent.localPosition = BonusXRelativePosition(bribeBonus.parent.localPosition, bribeBonus.isDisabled?3f:0f);
		videoBonus.parent.localPosition = BonusXRelativePosition(videoBonus.parent.localPosition, videoBonus.isDisabled?3f:0f);
		
		continueIsVisible = true;
		gameObject.GetComponent<Animator>().SetTrigger("ContinueBonusMoveIn");
	}
	
	Vector3 BonusXAbsolutePosition(Vector3 position, float x) {
		position.x = x;
		return position;
	}
	
	Vector3 BonusXRelativePosition(Vector3 position, float x) {
		position.x += x;
		return position;
	}
	
	public void HideContinue() {
		if(!continueIsVisible) return;
		continueIsVisible = false;
		gameObject.GetComponent<Animator>().SetTrigger("ContinueBonusMoveOut");
	}

	bool NotInTutorial() {
		return Singleton<GameManager>.Instance.gameState == GameManager.GameState.Playing;
	}

	void GameResumed() {
		// Bonuses come back on resume only during normal play and when some item is usable.
		if(HasBonusesAvailable() && NotInTutorial()) {
			ShowBonuses();
		}
	}
	
	void GamePaused() {
		HideBonuses();
	}
	
	void GameOver(int speedLevel, bool byUser) {
		foreach(BonusItem bonusItem in items) {
			bonusItem.Deactivate();
			// Disable skips Deactivate on an item that is already disabled, so Deactivate is
			// called first to end any running effect.
			bonusItem.Disable();
		}

		HideBonuses();
	}

	// Update is called once per frame
	void Update () {
		foreach(BonusItem item in items) {
			// Update bonus effect end after game over
			if(Singleton<GameManager>.Instance.gameState != GameManager.GameState.Playing && !item.worksInPauseMode) {
				continue;
			}
			
			// Update global cool down effect
			if(item.coolDown>0) {
				item.UpdateCoolDown();
			}
			
			// Update item effect
			if(item.effectRemainingTime>0 || item.coolDown>0) {
				item.effectRemainingTime -= Time.deltaTime;
				// Clamped so that EffectIsEnded sees exactly zero and later frames skip this
				// branch once the cooldown is also over.
				if(item.effectRemainingTime<0) {
					item.effectRemainingTime = 0;
				}
				
				item.UpdateBonusEffect();
				
				if(item.effectRemainingTime<=0) {
					item.EffectIsEnded();
				}
			}
		}
	}
	
	public bool HasBonusesAvailable() {
		foreach(BonusItem item in items) {
			// An item counts as available while it is cooling down, even if it is disabled; an
			// empty list returns false.
			if(item.coolDown > 0 || !item.isDisabled) {
				return true;
			}
		}
		
		return false;
	}
	
	public void UpdateBonuses() {
		foreach(BonusItem item in items) {
			// Items above the player's rank or out of stock are switched off; reactivating one
			// runs its OnEnable, which calls Enable, before UpdateBonus refreshes it.
			if(item.minRankToUse > Profile.rank || item.count == 0) {
				item.gameObject.SetActive(false);
			}
			else {
				if(!item.gameObject.activeSelf) {
					item.gameObject.SetActive(true);
				}
				
				item.UpdateBonus();
			}
		}
		
		if(!HasBonusesAvailable()) {
			HideBonuses();
		}
	}
}
