/*
 * Base behaviour for a tappable bonus button. Its remaining stock lives in Profile.bonuses, and
 * maxCount caps how many times it can be used in one session. A touch calls UseBonus, which spends
 * one unit, starts a cooldown sized by the player's rank and calls the subclass's BonusActivate.
 * BonusesManager ticks UpdateCoolDown each frame; when the cooldown reaches zero, Deactivate runs
 * BonusDeactivate once and notifies the manager. Enable and Disable toggle isDisabled and the icon
 * tint, and UpdateBonus chooses between them from the stock and session counts.
 */
using UnityEngine;

[RequireComponent(typeof(CoolDownEffect))]
public abstract class BonusItem : TouchButtonLogic {
	public Bonus bonus;
	public tk2dTextMesh countTextMesh;
	public SpriteRenderer icon;
	[HideInInspector]
	public SpriteRenderer anim;
	public BonusesManager bonuses;

	public GameObject bonusSquarePrefab;
	protected ColorTransitionManager effectScreen;

	public AudioClip activateBonusSound;
	
	public int minRankToUse;
	public int maxCount = 3;
	public bool isOnTheRight;
	public bool isOnTheLeft;

	float coolDownTime = 3;
	public float coolDown;
	public float[] coolDownTimes;
	public float[] bonusFactors;
	
	public bool isDisabled = false;
	public bool isActivated = false;
	public bool worksInPauseMode = false;
	
	protected Animator animator;
	protected CoolDownEffect coolDownEffect;
	
	public Color backgroundColor;
	public AnimationCurve activateCurve;
	public AnimationCurve idleCurve;
	public AnimationCurve deactivateCurve;
	
	protected int bonusUsed = 0;

	public float effectDuration = 0;
	public float effectRemainingTime;
	
	void Awake() {
		coolDownEffect = gameObject.GetComponent<CoolDownEffect>();
		animator = gameObject.GetComponent<Animator>();
	}
	
	protected virtual void OnEnable() {
		Enable();
	}
	
	/// <summary>
	/// Reads and writes this bonus's slot of Profile.bonuses, indexed by the enum value; the setter
	/// assigns the whole array back through Profile.bonuses and then refreshes the label and
	/// enabled state.
	/// </summary>
	public int count {
		get{ return Profile.bonuses[(int)bonus]; }
		set {
			int[] prefValue = Profile.bonuses;
			prefValue[(int)bonus] = value;
			Profile.bonuses = prefValue;
			UpdateBonus();
		}
	}
	
	protected override void TouchAction() {
		// Taps are ignored while the cooldown runs or the item is disabled.
		if(coolDown<=0 && !isDisabled) {
			UseBonus();
		}
	}

	public void UpdateBonus() {
		if(count > 0 && bonusUsed < maxCount) {
			if(isDisabled) {
				Enable();
			}

			// Shows the uses left this session, capped by stock: maxCount 3, bonusUsed 1 and count
			// 5 give x2, while count 1 gives x1.
			countTextMesh.text = "x" + Mathf.Clamp(maxCount - bonusUsed, 0, Mathf.Min(maxCount, count));
		}
		else {
			if(!isDisabled) {
				Disable();
			}

			countTextMesh.text = string.Empty;
		}
	}
	
	public ColorTransitionManager GenerateEffectScreen() {
		GameObject square = (GameObject)Object.Instantiate(bonusSquarePrefab);
		effectScreen = square.GetComponent<ColorTransitionManager>();
		
		return effectScreen;
	}

	public virtual void UseBonus() {
		// Verify update close to game over, when bonus may be disable
		if(count > 0 && bonusUsed < maxCount) {
			// Use bonus
			bonusUsed++;
			// On the last allowed use this write runs UpdateBonus, which disables the item
			// (zeroing coolDown) before the cooldown and activation below are set, so the final
			// use still takes effect.
			count--;
			
			animator.SetTrigger("UseItem");
			ActivateCoolDown();
			isActivated = true;

			BonusActivate();

			bonuses.UpdateBonuses();

			Singleton<SoundManager>.Instance.PlayVfx(Singleton<SoundManager>.Instance.useBonusClip);
		}
	}
	
	public void UpdateCoolDown() {
		if(coolDown>0) {
			coolDown-=Time.deltaTime;
			
			if(coolDown<=0) {
				coolDown = 0;
				Deactivate();
			}
		
			// Fraction of the cooldown elapsed, which drives the radial overlay: with coolDownTime
			// 3 and 1.5 s left, progress is 0.5; at zero it becomes 1 and the icon is redrawn
			// fully tinted.
			coolDownEffect.progress = (coolDownTime-coolDown)/coolDownTime;
		}
	}
	
	public virtual void Enable() {
		// Re-enables only during normal play with stock and session uses left; otherwise the item
		// is left as it is.
		if(count > 0 && bonusUsed < maxCount && Singleton<GameManager>.Instance.gameState == GameManager.GameState.Playing) {
			isDisabled = false;
			icon.color = coolDownEffect.normalColor;

			animator.SetTrigger("Activate");
		}
	}
	
	public void Deactivate() {
		coolDown = 0;
		// The flag makes BonusDeactivate run once per activation, although both cooldown expiry
		// and Disable call this.
		if(isActivated) {
			isActivated = false;
			
			BonusDeactivate();

			bonuses.UpdateBonuses();

			Singleton<SoundManager>.Instance.PlayVfx(Singleton<SoundManager>.Instance.endBonusClip);
		}
	}

	public void Disable() {
		if(!isDisabled) {
			Deactivate();

			isDisabled = true;
			// Half-transparent white dims the icon while unusable; Enable restores
			// coolDownEffect.normalColor.
			icon.color = new Color(1, 1, 1, 0.5f);
		}
	}
	
	public void StopEffect() {
		if(effectScreen != null) {
			effectScreen.enabled = false;
			Destroy(effectScreen.gameObject);
			effectScreen = null;
		}

		// Runs BonusDeactivate even when isActivated is false, unlike Deactivate.
		BonusDeactivate();
	}
	
	public void ActivateCoolDown() {
		// The table is indexed by rank counted from 1, so rank 1 reads entry 0; coolDownTime is
		// kept as the denominator of the progress ratio in UpdateCoolDown.
		coolDownTime = coolDownTimes[Profile.rank-1];
		coolDown = coolDownTime + 0.01f;

	}

	protected override void OnTouchBegan() {
		Singleton<EventManager>.Instance.SendTouchCanceledEvent();
	}

	// those method are really useful since each bonus have different requirement at start, and return to normal
	protected abstract void BonusActivate();
	protected abstract void BonusDeactivate();

	// This method is used to set lasting effect, like slow kid last for few seconds
	public abstract void UpdateBonusEffect();
	public abstract void EffectIsEnded();
}
