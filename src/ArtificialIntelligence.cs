/*
 * Plays the game automatically by sending the same swipe and tap events a player would. While
 * enabled it marks the CPU as playing and listens for top-card changes and the end of the
 * introduction; both reset a shared timer. Each frame the timer grows. In the tutorial and
 * special-rules states it sends a fixed swipe once a wait time passes. While playing it waits a
 * per-card reflexion time, picks an action from the card type, and sometimes reverses it at
 * random.
 */
using UnityEngine;

public class ArtificialIntelligence : MonoBehaviour
{
    /// <summary>
    /// Sets the base reflexion time of 60 / cardsPerMinute seconds, so 90 gives about 0.67 s per
    /// card.
    /// </summary>
    [Range(20, 200)]
    public float cardsPerMinute = 90;
    /// <summary>
    /// Chance per decision that ApplyDecision reverses the action when mistakes are allowed; 0
    /// turns mistakes off.
    /// </summary>
    [Range(0, 1)]
    public float errorsFrequency = 0.01f;

    /// <summary>
    /// Compared with the GameManager speed level in HasToWait.
    /// </summary>
    [Range(1, 10)]
    public int maxLevelToPassManually = 3;
    public float todayRulesWaitTime = 2;
    public float specialRulesWaitTime = 3;
    public bool canMakeWrongCriticalChoices = false;
    /// <summary>
    /// Added to the base reflexion time in ReflexionTime.
    /// </summary>
    public float sameCardReflexionTimeOffset = -0.2f;
    public float blueCardReflexionTimeOffset = 0.2f;

    /// <summary>
    /// Seconds since the last reset; compared with the wait times and the reflexion time.
    /// </summary>
    float elapsedTime = 0;
    Card currentCard;
    /// <summary>
    /// Whether the card before currentCard had the Buy action; counts as true when there was no
    /// earlier card.
    /// </summary>
    bool previousCardMustBuy = false;

    void OnEnable()
    {
        elapsedTime = 0;

        // Set here and cleared in OnDisable, so the flag follows the component's enabled state.
        Singleton<GameManager>.Instance.CPUIsPlaying = true;

        // Unsubscribed in OnDisable, so the handlers never run while the component is disabled.
        EventManager.onDeckTopCardChangedEvent += DeckTopCardChanged;
        EventManager.onGameIntroductionFinished += IntroductionFinished;

        // Don't remove this ! If we are opening the game and we are
        // starting any other scene than the first one then the first card 
        // won't be looped so we need to set it manually first
        if (currentCard == null)
            currentCard = Singleton<CardsManager>.Instance.GetTopCard();
    }

    void OnDisable()
    {
        Singleton<GameManager>.Instance.CPUIsPlaying = false;

        EventManager.onDeckTopCardChangedEvent -= DeckTopCardChanged;
        EventManager.onGameIntroductionFinished -= IntroductionFinished;
    }

    void DeckTopCardChanged(Card card)
    {
        // Must read the old card before it is replaced; a missing old card counts as Buy.
        previousCardMustBuy = currentCard == null || currentCard.action == Card.Action.Buy;
        currentCard = card;
        // Restarts the timer so the reflexion time is measured from the new card.
        elapsedTime = 0;
    }

    void IntroductionFinished()
    {
        // Restarts the timer so the first card's reflexion time starts after the introduction.
        elapsedTime = 0;
    }

    void WaitForTodayRules()
    {
        // Resetting the timer stops the right swipe from being sent again on every following
        // frame.
        if (elapsedTime > todayRulesWaitTime)
        {
            elapsedTime = 0;
            Singleton<EventManager>.Instance.SendSwipeRightEvent();
        }
    }

    void WaitForSpecialRules()
    {
        // Resetting the timer stops the left swipe from being sent again on every following frame.
        if (elapsedTime > specialRulesWaitTime)
        {
            elapsedTime = 0;
            Singleton<EventManager>.Instance.SendSwipeLeftEvent();
        }
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;

        // Three separate checks on the state; only the branch matching the current state runs.
        if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.DisplayTutorialStep)
        {
            WaitForTodayRules();
        }

        if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.DisplaySpecialRules)
        {
            WaitForSpecialRules();
        }

        if (Singleton<GameManager>.Instance.gameState == GameManager.GameState.Playing)
        {
            MakeDecision();
        }
    }

    /// <summary>
    /// True when at most one card is left and the speed level is above maxLevelToPassManually; with
    /// a limit of 3, speed level 4 and one card left, the AI holds back.
    /// </summary>
    bool HasToWait()
    {
        return Singleton<CardsManager>.Instance.deckOfCards.Count <= 1 && maxLevelToPassManually < Singleton<GameManager>.Instance.speedLevel;
    }

    /// <summary>
    /// At 90 cards per minute the base is 0.667 s. A blue card adds 0.2 s, giving 0.867 s. A
    /// non-blue card whose Buy state matches the previous card's adds -0.2 s, giving 0.467 s. Blue
    /// cards never get the same-card offset.
    /// </summary>
    float ReflexionTime()
    {
        bool mustBuyCurrentCard = currentCard.action == Card.Action.Buy;
        return 60 / cardsPerMinute
            + (currentCard.type == Card.Type.Blue ? blueCardReflexionTimeOffset : 0)
            + ((currentCard.type != Card.Type.Blue && mustBuyCurrentCard == previousCardMustBuy) ? sameCardReflexionTimeOffset : 0);
    }

    void MakeDecision()
    {
        // The null check comes first, so ReflexionTime is never called without a card.
        if (currentCard == null || elapsedTime < ReflexionTime() || HasToWait())
            return;

        switch (currentCard.type)
        {
            case Card.Type.Blue: MakeDecisionForCriticalCards(); break;
            case Card.Type.Report: MakeDecisionForReportCards(); break;
            default: MakeDecisionForNormalCards(); break;
        }
    }

    /// <summary>
    /// The right choice comes from the society named on the card, not from the card's own action.
    /// Mistakes happen only if canMakeWrongCriticalChoices is set.
    /// </summary>
    void MakeDecisionForCriticalCards()
    {
        Society society = Singleton<CardsManager>.Instance.cardGenerator.RetrieveSocietyWithName(currentCard.societyName);
        ApplyDecision(society.mustBuy ? Card.Action.Buy : Card.Action.Sell, canMakeWrongCriticalChoices);
    }

    void MakeDecisionForNormalCards()
    {
        ApplyDecision(currentCard.action, true);
    }

    void MakeDecisionForReportCards()
    {
        // A missing GreyCard component falls to the else branch and uses the card's own action.
        GreyCard greyCard = (GreyCard)currentCard.GetComponent(typeof(GreyCard));
        // If it's a Report And it doesn't match the current action (meaning: the card doesn't match the action of its deck), we want to tap it
        if (greyCard != null && greyCard.GetCurrentSlot().type == GreyCardSlotTag.SlotType.ReportStart)
        {
            ApplyDecision(Card.Action.Tap, true);
        }
        // If not : we want to send it, by putting it back in the same hand
        else
        {
            ApplyDecision(currentCard.action, true);
        }
    }

    /// <summary>
    /// Swaps Buy with Sell and SendDown with SendUp; any other action, such as Tap, maps to Buy.
    /// </summary>
    Card.Action ReverseAction(Card.Action action)
    {
        switch (action)
        {
            case Card.Action.Buy: return Card.Action.Sell;
            case Card.Action.Sell: return Card.Action.Buy;
            case Card.Action.SendDown: return Card.Action.SendUp;
            case Card.Action.SendUp: return Card.Action.SendDown;
        }
        return Card.Action.Buy;
    }

    void ApplyDecision(Card.Action action, bool canMakeMistakes)
    {
        if (canMakeMistakes)
        {
            if (errorsFrequency > 0)
            {
                // With errorsFrequency 0.01, about one decision in a hundred is reversed.
                if (Random.Range(0f, 1f) < errorsFrequency)
                    action = ReverseAction(action);
            }
        }

        // Buy swipes right, Sell left, Tap taps, SendDown swipes down and SendUp swipes up; any
        // other action sends nothing.
        switch (action)
        {
            case Card.Action.Buy:
                Singleton<EventManager>.Instance.SendSwipeRightEvent();
                break;
            case Card.Action.Sell:
                Singleton<EventManager>.Instance.SendSwipeLeftEvent();
                break;
            case Card.Action.Tap:
                Singleton<EventManager>.Instance.SendTouchTapEvent();
                break;
            case Card.Action.SendDown:
                Singleton<EventManager>.Instance.SendSwipeDownEvent();
                break;
            case Card.Action.SendUp:
                Singleton<EventManager>.Instance.SendSwipeUpEvent();
                break;
        }
    }
}
