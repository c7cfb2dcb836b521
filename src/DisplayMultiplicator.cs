/*
 * Shows the current score multiplier as a sprite driven by an Animator. An increase event picks
 * the sprite for the new value, puts it on the animation renderer and sets the animator to UPDATE.
 * The later callbacks copy it onto the display renderer, announce the update and return to IDLE. A
 * loss event plays BREAK, whose end callback clears both renderers. Event handlers are attached
 * only while the component is enabled.
 */
using UnityEngine;


[RequireComponent(typeof(SpriteRenderer))]
public class DisplayMultiplicator : MonoBehaviour {
	public SpriteRenderer displaySpriteRenderer;
	public SpriteRenderer animationSpriteRenderer;
	public MultiplicatorSunrays multiplicatorSunrays;
	public Animator animator;

	private const int DEFAULT_MULTIPLICATOR_INDEX_NO_DISPLAY = -1;
	public int currentMultiplicatorIndex = DEFAULT_MULTIPLICATOR_INDEX_NO_DISPLAY;
	/// <summary>
	/// Parallel arrays: the multiplier value at multiplicatorsIndex[i] is shown with
	/// multiplicatorsSprites[i], so both need the same order and length.
	/// </summary>
	public Sprite[] multiplicatorsSprites;
	public int[] multiplicatorsIndex;

	/// <summary>
	/// Both renderers start empty, so nothing shows until the first increase.
	/// </summary>
	private void Awake () {
		animator = gameObject.GetComponent<Animator>();
		displaySpriteRenderer.sprite = null;
		animationSpriteRenderer.sprite = null;
	}

	private void OnEnable () {
		EventManager.onMultiplicatorIncreased += IncreaseMultiplicator;
		EventManager.onMultiplicatorLost += RemoveMultiplicator;
	}

	private void OnDisable () {
		EventManager.onMultiplicatorIncreased -= IncreaseMultiplicator;
		EventManager.onMultiplicatorLost -= RemoveMultiplicator;
	}

	private void SetNextMultiplicatorSprite (Sprite multiplicatorSprite) {
		animationSpriteRenderer.sprite = multiplicatorSprite;
		animator.SetInteger("State", (int)Animations.States.UPDATE);
	}

	private void BreakMultiplicator () {
		animator.SetInteger("State", (int)Animations.States.BREAK);
	}

	/// <summary>
	/// The new sprite becomes the lasting display only when this runs, not when the increase
	/// arrives, and listeners are told at that point.
	/// </summary>
	private void OnDisplaySpriteMustUpdate () {
		displaySpriteRenderer.sprite = animationSpriteRenderer.sprite;
		Singleton<EventManager>.Instance.SendMultiplicatorUpdatedEvent();
	}

	private void OnUpdateAnimationEnded () {
		animationSpriteRenderer.sprite = null;
		animator.SetInteger("State", (int)Animations.States.IDLE);
	}

	private void OnBreakAnimationEnded () {
		displaySpriteRenderer.sprite = null;
		animationSpriteRenderer.sprite = null;
		animator.SetInteger("State", (int)Animations.States.IDLE);
	}

	/// <summary>
	/// Linear search; an unknown value falls back to index 0, e.g. with values {2, 3, 5} a
	/// multiplier of 4 shows the first sprite.
	/// </summary>
	private int GetMultiplicatorIndex (int multiplicator) {
		for (int index = 0; index < multiplicatorsIndex.Length; ++index) {
			if (multiplicatorsIndex[index] == multiplicator) {
				return index;
			}
		}
		return 0;
	}

	private void IncreaseMultiplicator (int multiplicator) {
		SetNextMultiplicatorSprite(multiplicatorsSprites[GetMultiplicatorIndex(multiplicator)]);
	}

	private void RemoveMultiplicator () {
		currentMultiplicatorIndex = DEFAULT_MULTIPLICATOR_INDEX_NO_DISPLAY;
		BreakMultiplicator();
	}
}
