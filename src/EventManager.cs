/*
 * Turns the first screen touch into events and relays game events to static subscribers. Each
 * frame, Update reads Input.touches[0] and acts on its phase, keeping the start and last positions
 * and the isTouching and touchCanceled flags. It raises began, moved and ended events, and on
 * release it hands the total movement to SendSwipeOrTap, which picks a tap or one of four swipes.
 * Subscribing needs only the static events, but the Send methods are instance methods, so callers
 * need the object set in Awake.
 */
using UnityEngine;

/// <summary>
/// Message hub of the game scene: static events that scripts subscribe to in OnEnable, the Send methods that
/// raise them, and the first touch turned into touch began/moved/ended events and, on release, a swipe or a tap.
/// </summary>
public class EventManager : Singleton<EventManager>
{
	public delegate void SimpleEvent();
	public delegate void IntEvent(int value);
	public delegate void CardEvent(Card card);
	public delegate void ChoiceEvent(bool buying, Card card);
	public delegate void GameOverEvent(int speedLevel, bool byUser);
	public delegate void TouchEvent(Vector2 position);
	public delegate void TouchMovedEvent(Vector2 position, Vector2 movementDelta);

	/// <summary>
	/// Hides the base class's static field; Awake assigns both, so both refer to the object that
	/// awoke last.
	/// </summary>
	public static new EventManager instance;

	// Game flow
	public static event SimpleEvent onGameIntroductionFinished;
	public static event SimpleEvent onGameStartEvent;
	public static event SimpleEvent onGamePauseEvent;
	public static event SimpleEvent onGameResumeEvent;
	public static event GameOverEvent onGameOverEvent;
	public static event SimpleEvent onCancelGameOverEvent;
	public static event IntEvent onGameOverLeaveScreenEvent;
	public static event SimpleEvent onLimitOfCardsReached;

	// Player's choices: buying is true for a swipe right
	public static event ChoiceEvent onPlayerMadeACorrectChoiceEvent;
	public static event ChoiceEvent onPlayerMadeAnErrorEvent;
	public static event ChoiceEvent onPlayerMadeTheRightDecisiveChoiceEvent;
	public static event ChoiceEvent onPlayerMadeTheWrongDecisiveChoiceEvent;

	// Multiplicator: increased passes the new multiplicator
	public static event IntEvent onMultiplicatorIncreased;
	public static event SimpleEvent onMultiplicatorLost;
	public static event SimpleEvent onMultiplicatorUpdatedEvent;

	// Deck
	public static event CardEvent onDeckTopCardChangedEvent;
	public static event CardEvent onDeckHasNewCardGeneratedEvent;
	public static event IntEvent onDeckCountChangedEvent;
	public static event SimpleEvent onDeckOfCardsIsEmptyEvent;

	// Touches: moved passes the previous position minus the new one
	public static event TouchEvent onTouchBeganEvent;
	public static event TouchMovedEvent onTouchMovedEvent;
	public static event TouchEvent onTouchEndedEvent;
	public static event SimpleEvent onTouchCanceledEvent;
	public static event SimpleEvent onTouchTapEvent;
	public static event SimpleEvent onSwipeRightEvent;
	public static event SimpleEvent onSwipeLeftEvent;
	public static event SimpleEvent onSwipeUpEvent;
	public static event SimpleEvent onSwipeDownEvent;

	// Screen pixels a touch must travel, in its dominant direction, to be a swipe rather than a tap.
	public float minSwipeDistance = 50f;

	/// <summary>
	/// True from a Began until the next Ended or Canceled; a Moved or Ended seen without it sends
	/// nothing.
	/// </summary>
	bool isTouching;
	/// <summary>
	/// Set by SendTouchCanceledEvent while a finger is down, it suppresses the swipe or tap of the
	/// release; every Ended clears it.
	/// </summary>
	bool touchCanceled;
	/// <summary>
	/// The swipe is measured from here, not from the last position.
	/// </summary>
	Vector2 touchStartPosition;
	/// <summary>
	/// Updated only on a Moved with a change, so each delta covers just the step since the previous
	/// reported move.
	/// </summary>
	Vector2 lastTouchPosition;

	void Awake()
	{
		instance = this;
		Singleton<EventManager>.instance = this;
	}

	void Update()
	{
		// With no touch this frame nothing is sent and the flags keep their values.
		if(Input.touchCount == 0)
		{
			return;
		}

		// Only the first touch is read; further fingers are ignored.
		Touch touch = Input.touches[0];
		switch(touch.phase)
		{
		case TouchPhase.Began:
			isTouching = true;
			// Both positions start at the touch point, so the first delta and the final movement
			// are measured from it.
			touchStartPosition = lastTouchPosition = touch.position;
			SendTouchBeganEvent(touch.position);
			break;
		case TouchPhase.Moved:
			// A Moved at the same position as the last sends nothing, so subscribers never get a
			// zero delta.
			if(isTouching && touch.position != lastTouchPosition)
			{
				// Previous minus new: a finger going from (100, 200) to (110, 190) gives a delta
				// of (-10, 10).
				Vector2 delta = lastTouchPosition - touch.position;
				lastTouchPosition = touch.position;
				SendTouchMovedEvent(touch.position, delta);
			}
			break;
		case TouchPhase.Ended:
			if(isTouching)
			{
				isTouching = false;
				SendTouchEndedEvent(touch.position);
				// A canceled touch still reports where it ended, but makes no swipe or tap.
				if(!touchCanceled)
				{
					SendSwipeOrTap(touch.position - touchStartPosition);
				}
			}
			// Cleared even when isTouching was false, so a cancel cannot carry over to a later
			// release through this path.
			touchCanceled = false;
			break;
		case TouchPhase.Canceled:
			isTouching = false;
			touchCanceled = false;
			SendTouchCanceledEvent();
			break;
		}
	}

	/// <summary>
	/// The movement is the end position minus the start, in screen pixels, with y growing upward.
	/// </summary>
	void SendSwipeOrTap(Vector2 movement)
	{
		float x = Mathf.Abs(movement.x);
		float y = Mathf.Abs(movement.y);
		// With minSwipeDistance 50, a movement of (30, -40) stays under it on both axes and is a
		// tap.
		if(x < minSwipeDistance && y < minSwipeDistance)
		{
			SendTouchTapEvent();
		}
		else if(x >= y)
		{
			// The larger axis wins and a tie goes horizontal: (30, -120) is a swipe down, while
			// (-50, 50) is a swipe left.
			if(movement.x > 0) SendSwipeRightEvent(); else SendSwipeLeftEvent();
		}
		else
		{
			if(movement.y > 0) SendSwipeUpEvent(); else SendSwipeDownEvent();
		}
	}

	#region Game flow
	public void SendGameIntroductionFinishedEvent()
	{
		// A static event with no subscribers is null; this check, repeated in every Send method,
		// keeps a call with no listener from throwing.
		if(onGameIntroductionFinished != null) onGameIntroductionFinished();
	}

	public void SendGameStartEvent()
	{
		if(onGameStartEvent != null) onGameStartEvent();
	}

	public void SendGamePauseEvent()
	{
		if(onGamePauseEvent != null) onGamePauseEvent();
	}

	public void SendGameResumeEvent()
	{
		if(onGameResumeEvent != null) onGameResumeEvent();
	}

	public void SendGameOverEvent(int speedLevel, bool byUser)
	{
		if(onGameOverEvent != null) onGameOverEvent(speedLevel, byUser);
	}

	public void SendCancelGameOverEvent()
	{
		if(onCancelGameOverEvent != null) onCancelGameOverEvent();
	}

	public void SendGameOverLeaveScreen(int speedLevel)
	{
		if(onGameOverLeaveScreenEvent != null) onGameOverLeaveScreenEvent(speedLevel);
	}

	public void SendLimitOfCardsReachedEvent()
	{
		if(onLimitOfCardsReached != null) onLimitOfCardsReached();
	}
	#endregion

	#region Choices and multiplicator
	public void SendPlayerMadeACorrectChoiceEvent(bool buying, Card card)
	{
		if(onPlayerMadeACorrectChoiceEvent != null) onPlayerMadeACorrectChoiceEvent(buying, card);
	}

	public void SendPlayerMadeAnErrorEvent(bool buying, Card card)
	{
		if(onPlayerMadeAnErrorEvent != null) onPlayerMadeAnErrorEvent(buying, card);
	}

	public void SendPlayerMadeTheRightDecisiveChoiceEvent(bool buying, Card card)
	{
		if(onPlayerMadeTheRightDecisiveChoiceEvent != null) onPlayerMadeTheRightDecisiveChoiceEvent(buying, card);
	}

	public void SendPlayerMadeTheWrongDecisiveChoiceEvent(bool buying, Card card)
	{
		if(onPlayerMadeTheWrongDecisiveChoiceEvent != null) onPlayerMadeTheWrongDecisiveChoiceEvent(buying, card);
	}

	public void SendMultiplicatorIncreasedEvent(int multiplicator)
	{
		if(onMultiplicatorIncreased != null) onMultiplicatorIncreased(multiplicator);
	}

	public void SendMultiplicatorLostEvent()
	{
		if(onMultiplicatorLost != null) onMultiplicatorLost();
	}

	public void SendMultiplicatorUpdatedEvent()
	{
		if(onMultiplicatorUpdatedEvent != null) onMultiplicatorUpdatedEvent();
	}
	#endregion

	#region Deck
	public void SendDeckTopCardChangedEvent(Card card)
	{
		if(onDeckTopCardChangedEvent != null) onDeckTopCardChangedEvent(card);
	}

	public void SendDeckHasNewCardGeneratedEvent(Card card)
	{
		if(onDeckHasNewCardGeneratedEvent != null) onDeckHasNewCardGeneratedEvent(card);
	}

	public void SendDeckCountChangedEvent(int count)
	{
		if(onDeckCountChangedEvent != null) onDeckCountChangedEvent(count);
	}

	public void SendDeckOfCardsIsEmptyEvent()
	{
		if(onDeckOfCardsIsEmptyEvent != null) onDeckOfCardsIsEmptyEvent();
	}
	#endregion

	#region Touches
	public void SendTouchBeganEvent(Vector2 position)
	{
		if(onTouchBeganEvent != null) onTouchBeganEvent(position);
	}

	public void SendTouchMovedEvent(Vector2 position, Vector2 movementDelta)
	{
		if(onTouchMovedEvent != null) onTouchMovedEvent(position, movementDelta);
	}

	public void SendTouchEndedEvent(Vector2 position)
	{
		if(onTouchEndedEvent != null) onTouchEndedEvent(position);
	}

	// A touch canceled (e.g. it began on a bonus button) makes no swipe or tap when released.
	public void SendTouchCanceledEvent()
	{
		// Called with no finger down, the flag is left false, so a later touch's swipe or tap is
		// not suppressed by it.
		touchCanceled = Input.touchCount > 0;
		if(onTouchCanceledEvent != null) onTouchCanceledEvent();
	}

	public void SendTouchTapEvent()
	{
		if(onTouchTapEvent != null) onTouchTapEvent();
	}

	public void SendSwipeRightEvent()
	{
		if(onSwipeRightEvent != null) onSwipeRightEvent();
	}

	public void SendSwipeLeftEvent()
	{
		if(onSwipeLeftEvent != null) onSwipeLeftEvent();
	}

	public void SendSwipeUpEvent()
	{
		if(onSwipeUpEvent != null) onSwipeUpEvent();
	}

	public void SendSwipeDownEvent()
	{
		if(onSwipeDownEvent != null) onSwipeDownEvent();
	}
	#endregion
}
