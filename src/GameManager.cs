using UnityEngine;

/// <summary>
/// The day's rules. After the intro come today's rules (when the tutorial option is on; a swipe right goes on) and
/// the societies list (when blue cards can come; a swipe left goes on), then play: a swipe right buys the top card,
/// a swipe left sells it. Right choices earn money times the multiplicator, which rises every few right cards in a
/// row; a wrong blue (decisive) card or an overflowing pile ends the day.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public enum GameState
	{
		FirstTime,
		DisplayTutorialStep,
		DisplaySpecialRules,
		Playing,
		GameOver
	}

	public enum GameMode
	{
		Normal,
		Demo
	}

	public static new GameManager instance;

	public GameState gameState = GameState.FirstTime;
	public GameMode gameMode = GameMode.Normal;
	public bool CPUIsPlaying;

	// Music per Options.music (the index of Game.Music).
	public AudioClip[] musics = new AudioClip[5];

	// Panels shown while their state lasts.
	public GameObject todayRulesPanel;
	public GameObject specialRulesPanel;

	// Seconds per speed level; cards per second at level 0 and added per level.
	public float levelDuration = 15f;
	public float firstLevelCardsPerSecond = 0.8f;
	public float cardsPerSecondPerLevel = 0.25f;

	// Money per right card (times the multiplicator), right cards in a row per multiplicator step.
	public int moneyPerCard = 1000;
	public int cardsPerMultiplicatorStep = 10;
	public int maxMultiplicator = 5;
	// Optional: shows the money earned by each right card where the card was.
	public GainDisplay gainDisplayPrefab;

	public int speedLevel;
	public int reachedlevel;
	public int multiplicator = 1;
	public int consecutiveCorrectCards;
	public int maxConsecutiveCorrectCards;

	bool paused;
	float dayPlayTime;

	void Awake()
	{
		instance = this;
		Singleton<GameManager>.instance = this;
	}

	void OnEnable()
	{
		EventManager.onGameIntroductionFinished += OnIntroductionFinished;
		EventManager.onSwipeRightEvent += OnSwipeRight;
		EventManager.onSwipeLeftEvent += OnSwipeLeft;
		EventManager.onLimitOfCardsReached += OnLimitOfCardsReached;
	}

	void OnDisable()
	{
		EventManager.onGameIntroductionFinished -= OnIntroductionFinished;
		EventManager.onSwipeRightEvent -= OnSwipeRight;
		EventManager.onSwipeLeftEvent -= OnSwipeLeft;
		EventManager.onLimitOfCardsReached -= OnLimitOfCardsReached;
	}

	void Start()
	{
		// The day's money, added to the profile by the end scene.
		Game.currentScore = 0;
	}

	void Update()
	{
		if(gameState != GameState.Playing || paused)
		{
			return;
		}

		dayPlayTime += Time.deltaTime;
		Game.remainingLevelTime -= Time.deltaTime;
		if(Game.remainingLevelTime <= 0)
		{
			SetSpeedLevel(speedLevel + 1);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus && gameState == GameState.Playing && !paused)
		{
			paused = true;
			CardsManager.Instance.StopCardGeneration();
			CardsManager.Instance.MakeTopCardUndraggable();
			EventManager.Instance.SendGamePauseEvent();
		}
		else if(!pauseStatus && paused)
		{
			Resume();
		}
	}

	#region Day flow
	void OnIntroductionFinished()
	{
		if(gameState != GameState.FirstTime)
		{
			return;
		}

		if(Options.displayTutorial)
		{
			gameState = GameState.DisplayTutorialStep;
			todayRulesPanel.SetActive(true);
		}
		else
		{
			ShowSpecialRules();
		}
	}

	void ShowSpecialRules()
	{
		// Blue cards (societies to buy or to avoid) come from rank 3 on.
		if(Profile.rank > 2)
		{
			gameState = GameState.DisplaySpecialRules;
			specialRulesPanel.SetActive(true);
		}
		else
		{
			StartPlaying();
		}
	}

	void StartPlaying()
	{
		// Playing first: the cards drawn now become draggable and announce the top card.
		gameState = GameState.Playing;
		reachedlevel = 0;
		SetSpeedLevel(0);
		EventManager.Instance.SendGameStartEvent();
		CardsManager.Instance.GenerateInitialNumberOfCards();
		CardsManager.Instance.StartCardGeneration();
		EventManager.Instance.SendGameResumeEvent();
	}

	public void SetSpeedLevel(int level)
	{
		speedLevel = level;
		Game.remainingLevelTime = levelDuration;
		CardsManager.Instance.currentCardGenerationRate = firstLevelCardsPerSecond + level * cardsPerSecondPerLevel;
		CardsManager.Instance.UpdateCardsLevel(level);

		if(level > reachedlevel)
		{
			reachedlevel = level;
		}
		if(gameMode == GameMode.Normal && level > Stats.maxReachedLevel)
		{
			Stats.maxReachedLevel = level;
		}
	}

	// Plays on after a continue (or after the application was paused).
	public void Resume()
	{
		gameState = GameState.Playing;
		paused = false;
		CardsManager.Instance.StartCardGeneration();
		CardsManager.Instance.MakeTopCardDraggable();
		EventManager.Instance.SendGameResumeEvent();
	}

	// Ends play: the continue offers, the fade-out and the explanations follow the game over event.
	public void PartialGameOver(bool byUser)
	{
		if(gameState == GameState.GameOver)
		{
			return;
		}

		gameState = GameState.GameOver;
		todayRulesPanel.SetActive(false);
		specialRulesPanel.SetActive(false);
		CardsManager.Instance.StopCardGeneration();
		CardsManager.Instance.MakeTopCardUndraggable();
		Singleton<SoundManager>.Instance.StopMusic();
		EventManager.Instance.SendGameOverEvent(speedLevel, byUser);
	}

	// After the fade-out: records the day and saves.
	public void GameOver()
	{
		gameState = GameState.GameOver;
		if(gameMode == GameMode.Demo)
		{
			return;
		}

		Game.plays++;
		Profile.playTime += dayPlayTime;
		Stats.totalPlayTime += dayPlayTime;
		dayPlayTime = 0;

		Game.hasNewHighScore = Game.currentScore > Profile.highScore;
		if(Game.hasNewHighScore)
		{
			Profile.highScore = Game.currentScore;
			Game.scoreForLeaderBoard = Game.currentScore;
		}

		PlayerDataPrefs.Save();
	}

	void OnLimitOfCardsReached()
	{
		if(gameState == GameState.Playing)
		{
			PartialGameOver(false);
		}
	}
	#endregion

	#region Choices
	void OnSwipeRight()
	{
		if(gameState == GameState.DisplayTutorialStep)
		{
			todayRulesPanel.SetActive(false);
			ShowSpecialRules();
		}
		else if(gameState == GameState.Playing)
		{
			PlayTopCard(true);
		}
	}

	void OnSwipeLeft()
	{
		if(gameState == GameState.DisplaySpecialRules)
		{
			specialRulesPanel.SetActive(false);
			StartPlaying();
		}
		else if(gameState == GameState.Playing)
		{
			PlayTopCard(false);
		}
	}

	void PlayTopCard(bool buying)
	{
		Card card = CardsManager.Instance.GetTopCard();
		if(card == null)
		{
			return;
		}

		bool decisive = card.type == Card.Type.Blue;
		bool right;
		if(decisive)
		{
			// Blue cards name a society of today's list: it must be bought or avoided.
			Society society = CardsManager.Instance.cardGenerator.RetrieveSocietyWithName(card.societyName);
			right = buying == (society != null ? society.mustBuy : card.action == Card.Action.Right);
		}
		else
		{
			right = card.type == Card.Type.Gold || buying == (card.action == Card.Action.Buy);
		}

		Vector3 cardPosition = card.transform.position;
		CardsManager.Instance.DestroyCard(CardsManager.Instance.RetrieveAndRemoveTopCard());

		if(right)
		{
			RightChoice(buying, card, decisive, cardPosition);
		}
		else
		{
			WrongChoice(buying, card, decisive);
		}
	}

	void RightChoice(bool buying, Card card, bool decisive, Vector3 cardPosition)
	{
		consecutiveCorrectCards++;
		maxConsecutiveCorrectCards = Mathf.Max(maxConsecutiveCorrectCards, consecutiveCorrectCards);

		int newMultiplicator = Mathf.Min(1 + consecutiveCorrectCards / cardsPerMultiplicatorStep, maxMultiplicator);
		if(newMultiplicator > multiplicator)
		{
			multiplicator = newMultiplicator;
			EventManager.Instance.SendMultiplicatorIncreasedEvent(multiplicator);
		}

		int money = moneyPerCard * multiplicator;
		Game.currentScore += money;
		if(gainDisplayPrefab != null)
		{
			GainDisplay gain = (GainDisplay)Instantiate(gainDisplayPrefab);
			gain.SetGainAmount(gain.MoneyToString(money));
			gain.StartMovingIn(cardPosition);
		}

		if(decisive)
		{
			EventManager.Instance.SendPlayerMadeTheRightDecisiveChoiceEvent(buying, card);
		}
		else
		{
			EventManager.Instance.SendPlayerMadeACorrectChoiceEvent(buying, card);
		}
	}

	void WrongChoice(bool buying, Card card, bool decisive)
	{
		consecutiveCorrectCards = 0;
		if(multiplicator > 1)
		{
			multiplicator = 1;
			EventManager.Instance.SendMultiplicatorLostEvent();
		}

		if(decisive)
		{
			// The explanation first, then the end of the day.
			EventManager.Instance.SendPlayerMadeTheWrongDecisiveChoiceEvent(buying, card);
			PartialGameOver(false);
		}
		else
		{
			EventManager.Instance.SendPlayerMadeAnErrorEvent(buying, card);
		}
	}
	#endregion
}
