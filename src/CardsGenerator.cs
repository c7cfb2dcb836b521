/*
 * Builds the deck's cards and decides their colour, action, society name and look. GenerateNewCard
 * draws an allowed index and calls CreateCard, which clones a template into the card group and has
 * SetCard fill it in. CreateReportCard does the same for report cards through GreyCard. Blue cards
 * take their names from blueCardSocieties, a list of societies each tagged mustBuy; Awake builds
 * it and AddNewSocietyNamesForBlueCards flips or extends it. Counters for cards since the last
 * blue or report card, and a gold streak baseline, carry state between calls, and each new card is
 * announced through EventManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CardsGenerator : MonoBehaviour {
	
	public enum CardPattern
	{
		Normal,
		GreenCardsOnly,
		RedCardsOnly,
		GreenAndRedCards,
		BlueCardsOnly,
		AllCards
	}
		
	public string forcedFirstSocietyNameToAvoid = string.Empty;
	[Range(0f,1f)]
	public float avoidSocietyRate = 0.3f;
	/// <summary>
	/// Last arrow sprite numbers handed out; RetrieveArrowSpriteName advances and wraps them.
	/// </summary>
	public int lastPositiveArrowIndex = 0;
	public int lastNegativeArrowIndex = 0;
	public int numberOfPositiveArrows;
	public int numberOfNegativeArrows;
	public string positiveArrowsPrefix;
	public string negativeArrowsPrefix;
	public int numberOfLevels;
	public string levelsPrefix;
	public string positiveBackground;
	public string negativeBackground;
	public string tipsBackground;
	public string goldBackground;
	
	public int maxNumberOfSocietyPerPhase = 2;
	public int minNormalCardsBeforeBlue = 5;
	
	public Transform cardTemplate;
	public Transform reportCardTemplate;
	public SocietyNameGenerator societyNameGenerator;
	public TutorialManager rulesGenerator;
	public Transform cardsParent;
	
	public CardPattern pattern = CardPattern.Normal;
	public string[] bonusNames;
	public float[] bonusRates;
	
	public int minNormalCardsBeforeReport = 6;
	/// <summary>
	/// Incremented per card by GenerateNewCard and compared with minNormalCardsBeforeReport in
	/// IsAuthorizedCard.
	/// </summary>
	private int numberOfCardsSinceLastReport = 0;
	
	public ArrayList blueCardSocieties;
	/// <summary>
	/// Reset to 0 when SetCard makes a blue card and incremented otherwise; BlueCardsAreAllowed
	/// requires it to reach minNormalCardsBeforeBlue unless rand is 0.
	/// </summary>
	private int numberOfCardsSinceLastBlue = 0;

	[HideInInspector]
	[Range(0f,1f)]
	public float goldCardsRate = 0.01f;
	[HideInInspector]
	public float currentGoldCardsRate = 0.01f;
	
	[HideInInspector]
	public int minSwipedCardsBeforeGold = 20;
	[HideInInspector]
	public int minNormalCardsBetweenGolds = 20;
	
	public int minCorrectCardsBeforeGold = 30;
	/// <summary>
	/// Streak value at the last gold; the next gold needs minCorrectCardsBeforeGold more correct
	/// cards on top of it.
	/// </summary>
	public int correctCardsSinceLastGold = 0;
	
	public int minLevelBeforeBlues = 4;
	
	int previousConsecutiveCorrectCards = 0;
	
	GameManager gameManager;
		
	void Awake()
	{	
		
		// Fails fast, since CreateCard clones this template.
		if(cardTemplate == null)
		{
			throw new MissingComponentException("You must add some cards template before using CardsManager!");
		}
		
		
		GenerateSocietyNamesForBlueCards();
		
		// Runs once per Awake, so the colour-blind suffix is appended to each background name only
		// once per component.
		if(Options.colorBlindMode){
		
			positiveBackground += "_colorblindness";
			negativeBackground += "_colorblindness";
			tipsBackground += "_colorblindness";
			goldBackground += "_colorblindness";
		}
		
		gameManager = Singleton<GameManager>.Instance;
	}
	
	public void GenerateSocietyNamesForBlueCards() {
		blueCardSocieties = new ArrayList();
		AddNewSocietyNamesForBlueCards();
	}
	
	public void AddNewSocietyNamesForBlueCards(int numberOfSocietiesToChange = 0) {
		
		// Makes the name generator skip its forced-name queue while avoid names are built; it is
		// reset at the end.
		societyNameGenerator.isGeneratingSocietyNameToAvoid = true;
		
		// les sociétés déjà génrées sont inversées
		if(numberOfSocietiesToChange > 0) {
			// Each flipped society is moved to the end, so drawing from the first Count - i
			// entries never picks one twice. Example: with two societies and one to change, index
			// 0 or 1 is drawn, its mustBuy is flipped and it moves to the end.
			for (int i = 0; i < numberOfSocietiesToChange; i++)
			{
				Society society = blueCardSocieties[UnityEngine.Random.Range(0, blueCardSocieties.Count - i)] as Society;
				society.mustBuy = !society.mustBuy;
				blueCardSocieties.Remove(society);
				blueCardSocieties.Add(society);
			}
		}
		
		// The list grows by maxNumberOfSocietyPerPhase minus the flipped count on each call; with
		// 2 and one flip, one new society is added.
		int numberOfSocietiesToCreate = maxNumberOfSocietyPerPhase - numberOfSocietiesToChange;

		// buy is toggled before each add, so new societies alternate mustBuy from a random start:
		// a start of true gives false, then true.
		bool buy = (UnityEngine.Random.Range(0, 2) == 0);
		
		for (int i = 0; i < numberOfSocietiesToCreate; i++)
		{
			
			string societyName = societyNameGenerator.GenerateSocietyName();
			// A forced name replaces only the first generated name and is then cleared.
			if(forcedFirstSocietyNameToAvoid != string.Empty) {
				societyName = forcedFirstSocietyNameToAvoid;
				forcedFirstSocietyNameToAvoid = string.Empty;
			}
			
			if(!IsSocietyBaseNameInAvoidableList(societyName)) {
				
				buy = !buy;
				
				blueCardSocieties.Add(new Society(societyName, buy));
			}
			else{
				// A name whose first word matches a listed society is retried without counting, so
				// the loop runs until enough distinct names are found.
				i--;
			}
		}
		societyNameGenerator.isGeneratingSocietyNameToAvoid = false;
	}
	
	bool IsSocietyBaseNameInAvoidableList(string societyName) {
		// Checks only the first space-separated word: 'Alpha Trading' is looked up as 'Alpha'.
		string[] societyNameSplitted = societyName.Split(new char[]{' '});
		string societyNameToFind = string.Empty;
		if(societyNameSplitted.Length > 0) {
			societyNameToFind = societyNameSplitted[0];
		} else {
			societyNameToFind = societyName;
		}
		return IsSocietyAlreadyInAvoidableList(societyNameToFind);
	}
	
	bool IsSocietyAlreadyInAvoidableList(string societyName) {
		
		foreach (Society society in blueCardSocieties)
		{
			// Substring match: any listed name that contains the given text counts.
			if(society.name.Contains(societyName))
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsAuthorizedCard(int index)
	{
		// Indices 4 and above are report cards. They need minNormalCardsBeforeReport cards since
		// the last one, and either speed level 1 or a profile rank of at least 2.
		if(index >= 4)
		{
			// avoid report card until ... 
			// started playing game + at least ... normal cards since last report (minus the fast forward one)
			if(numberOfCardsSinceLastReport < minNormalCardsBeforeReport || (gameManager.speedLevel < 1 && Profile.rank < 2))
			{
				return false;
			}
		}
		
		// Index map, as in GenerateNewCard: 0 green buy, 1 red buy, 2 red sell, 3 green sell.
		// Green-only allows 0 and 3, red-only allows 1 and 2, and every other pattern allows any
		// index.
		return 
			// GreenCardsOnly 
			(pattern == CardPattern.GreenCardsOnly && (index == 0 || index == 3))
			// RedCardsOnly 
			|| (pattern == CardPattern.RedCardsOnly && (index == 1 || index == 2))
			// GreenAndRedCards 
			|| pattern == CardPattern.GreenAndRedCards
			// BlueCardsOnly 
			|| pattern == CardPattern.BlueCardsOnly
			// AllCards 
			|| pattern == CardPattern.AllCards
			// Normal
			|| pattern == CardPattern.Normal;
	}
	
	// generate Red or Green Cards
	public Transform GenerateNewCard()
	{
		int randomIndex = 0;
		
		// Redraws from 0 to 3 until the current pattern accepts the index; each pattern accepts at
		// least two of them.
		do{
			randomIndex = UnityEngine.Random.Range(0, 4);
		}while(!IsAuthorizedCard(randomIndex));

		Transform card = null;
		switch (randomIndex) {
		case 0:
			card = CreateCard(Card.Action.Buy, Card.Type.Green);
			break;
		case 1:
			card = CreateCard(Card.Action.Buy, Card.Type.Red);
			break;
		case 2:
			card = CreateCard(Card.Action.Sell, Card.Type.Red);
			break;
		case 3:
			card = CreateCard(Card.Action.Sell, Card.Type.Green);
			break;
		}
		
		
		if(randomIndex < 4) {
			numberOfCardsSinceLastReport ++;
		}
		
		return card;
	}
	
	public float GoldCardProgression() {
		// Fraction of the way to the next gold: streak 45, baseline 30 and minimum 30 give 0.5.
		return (float)(gameManager.consecutiveCorrectCards - correctCardsSinceLastGold)/(float)minCorrectCardsBeforeGold;
	}
	
	bool CanGenerateGoldCard()
	{		
		// A streak below the minimum means it broke, so the baseline restarts at 0.
		if(gameManager.consecutiveCorrectCards < minCorrectCardsBeforeGold)
		{
			correctCardsSinceLastGold = 0;
		}
		
		bool hasReachedMinimumCorrectCardsBeforeGold = gameManager.consecutiveCorrectCards - correctCardsSinceLastGold >= minCorrectCardsBeforeGold;
		
		
		// Moving the baseline to the current streak means the next gold needs another full
		// minimum: with minimum 30, streaks 30 and 60 qualify, while 59 does not.
		if(hasReachedMinimumCorrectCardsBeforeGold)
		{
			correctCardsSinceLastGold = gameManager.consecutiveCorrectCards;
		}
		
		return hasReachedMinimumCorrectCardsBeforeGold;
	}
	
	
	void AddToCardsGroup(Transform card)
	{
		// With the group at zero offset while parenting, the card's local position ignores that
		// offset; restoring the offset then moves the card along with the group.
		Vector3 previousPosition = cardsParent.localPosition;
		cardsParent.localPosition = Vector3.zero;
		card.SetParent(cardsParent);
		cardsParent.localPosition = previousPosition;
	}
	
	public Transform CreateReportCard(Card.Action action) {
		Transform newCardTransform = (Transform)Instantiate(reportCardTemplate, gameObject.transform.localPosition, gameObject.transform.rotation);
		AddToCardsGroup(newCardTransform);
		
		Card newCard = newCardTransform.GetComponent<Card>();
		GreyCard newReportCard = newCardTransform.GetComponent<GreyCard>();
		
		if (newCard == null)
		{
			throw new MissingComponentException("The Card prefab must have a Card script as a children!");
		}
		
		newCard.type = Card.Type.Report;
		newCard.action = action;
		
		// Content is generated for the current speed level, then hidden until
		// Card.ActivateDisabledComponents calls DisplayContent.
		newReportCard.GenerateNewCard(gameManager.speedLevel, action);
		newReportCard.HideContent();
		
		newCard.level.SetSprite(RetrieveLevelSprite(gameManager.speedLevel));
		
		Singleton<EventManager>.Instance.SendDeckHasNewCardGeneratedEvent(newCard);
		
		return newCardTransform;
	}
	
	public Transform CreateCard(Card.Action action, Card.Type cardType) {
		
		Transform newCardTransform = (Transform)Instantiate(cardTemplate, gameObject.transform.localPosition, gameObject.transform.rotation);
		
		AddToCardsGroup(newCardTransform);
		
		Card newCard = newCardTransform.GetComponent<Card>();
		
		SetCard(newCard, action, cardType);
		
		Singleton<EventManager>.Instance.SendDeckHasNewCardGeneratedEvent(newCard);
		
		return newCardTransform;
	}
	
	

	
	
	public void SetCard(Card cardScript, Card.Action action, Card.Type cardType)
	{
		if (cardScript == null)
		{
			throw new MissingComponentException("The Card prefab must have a Card script as a children!");
		}
		
		// A rand of 0 for blue cards lets BlueCardsAreAllowed skip the spacing rule.
		var rand = cardType != Card.Type.Blue ? UnityEngine.Random.Range(0f,1f) : 0f;
		// list of new society is over
		rand = gameManager.speedLevel < minLevelBeforeBlues && cardType != Card.Type.Blue ? 1f : rand;
		
		// Below minLevelBeforeBlues, non-blue cards get rand 1, so only a BlueCardsOnly pattern or
		// an avoidSocietyRate of 1 lets them turn blue. GetNewSocietyName and the check below see
		// the same rand and counter, so both agree on whether blue is allowed.
		var societyName = GetNewSocietyName(rand);
		
		cardScript.type = cardType;
		cardScript.action = action;
		
		// A card turns blue only when blue is allowed and its name belongs to an avoid society;
		// gold cards never do.
		if(cardScript.type != Card.Type.Gold && BlueCardsAreAllowed(rand) && IsSocietyAlreadyInAvoidableList(societyName))
		{
			
			cardScript.type = Card.Type.Blue;
			
			numberOfCardsSinceLastBlue = 0;
			
		}
		else{
			
			numberOfCardsSinceLastBlue ++;
			
		}
		
		if(cardScript.type == Card.Type.Gold)
		{
			societyName = "BONUS";
			cardScript.type = Card.Type.Gold;
			
			// Sell gold cards keep rank 0.
			int rank = 0;
			
			if(action == Card.Action.Buy)
			{

				var bonusRand = UnityEngine.Random.Range(0f,1f);
				
				int length = bonusNames.Length - 1;
				
				// The rank cap is the smaller of the last bonus index and half the speed level,
				// then clamped to 0 through Profile.rank - 1. Example: 4 bonus names, speed 5 and
				// profile rank 3 give min(3, 2) = 2, which stays 2 after clamping.
				int maxPotentialRank = length < gameManager.speedLevel/2 ? length : gameManager.speedLevel/2;
				
				int maxRank = Mathf.Clamp(maxPotentialRank, 0, Profile.rank - 1);
				
				
				rank = maxRank;
				
				// Walks down from the cap and stops at the first rank whose rate is at least
				// bonusRand: a draw of 0.4 with rates[2] 0.1 and rates[1] 0.5 gives rank 1.
				for (; rank >= 0; rank--)
				{
					if(bonusRand <= bonusRates[rank])
					{
						break;
					}
				}
			}
			cardScript.particles.gameObject.SetActive(true);
			
			cardScript.bonus = rank;
			cardScript.arrowSpriteRenderer.SetSprite(bonusNames[rank]);
		}
		else
		{
			cardScript.particles.gameObject.SetActive(false);
		}
		
		if(cardScript.type == Card.Type.Blue)
		{
			
			// Blue cards hide the arrow by making it transparent.
			cardScript.arrowSpriteRenderer.color = Color.clear;
		}
		else if(cardScript.type != Card.Type.Gold)
		{
			cardScript.arrowSpriteRenderer.SetSprite(RetrieveArrowSpriteName(cardScript));
			cardScript.arrowSpriteRenderer.color = Options.colorBlindMode ? Color.black : Color.white;
			
		}
		
		
		
		cardScript.societyName = societyName;
		
		cardScript.backgroundRenderer.SetSprite(RetrieveBackgroundSpriteName(cardScript.type));
		
		cardScript.level.SetSprite(RetrieveLevelSprite(gameManager.speedLevel));

		
		
	}
	
	bool BlueCardsAreAllowed(float rand) {
		
		// Blue cards need a profile rank above 2, and either enough normal cards since the last
		// blue or rand 0. Then BlueCardsOnly always passes, while Normal and AllCards need rand at
		// or below avoidSocietyRate.
		if(Profile.rank > 2)
		{
			if(numberOfCardsSinceLastBlue >= minNormalCardsBeforeBlue || rand == 0f) {
				
				bool authorized = pattern == CardPattern.BlueCardsOnly || (rand <= avoidSocietyRate && (pattern == CardPattern.AllCards || pattern == CardPattern.Normal));
				
				return authorized;
			}
		}	
		return false;
	}
	
	string GetNewSocietyName(float rand) {
		
		if(BlueCardsAreAllowed(rand)) {
			// Blue-allowed cards reuse a listed society name; otherwise a fresh name is generated,
			// which may come from the generator's forced names.
			return RetrieveSocietyNameFromAvoidableSocieties();
		}
		return societyNameGenerator.GenerateSocietyName();
	}
	
	public string RetrieveSocietyNameFromAvoidableSocieties() {
		
		if(blueCardSocieties.Count == 0)
		{
			return string.Empty;
		}

		int index = UnityEngine.Random.Range(0, blueCardSocieties.Count);
		
		return (blueCardSocieties[index] as Society).name;
	}
	
	string RetrieveBackgroundSpriteName(Card.Type cardType)
	{
		switch (cardType) {
		case Card.Type.Red:
			return negativeBackground;
		case Card.Type.Green:
			return positiveBackground;
		case Card.Type.Blue:
			return tipsBackground;
		case Card.Type.Gold:
			return goldBackground;
		default:
			return string.Empty;
		}
	}
	
	string RetrieveArrowSpriteName(Card card)
	{
		// Green buy and red sell use positive arrows; every other pairing uses negative ones.
		if((card.action == Card.Action.Buy && card.type == Card.Type.Green) || (card.action == Card.Action.Sell && card.type == Card.Type.Red))
		{
			lastPositiveArrowIndex ++;
			// Wraps after the last sprite: with 3 positive arrows, index 3 becomes 4, resets to 1,
			// and gives the prefix plus '01'.
			lastPositiveArrowIndex = lastPositiveArrowIndex > numberOfPositiveArrows ? 1 : lastPositiveArrowIndex;
			
			return positiveArrowsPrefix + lastPositiveArrowIndex.ToString("00");
		}
		else
		{
			lastNegativeArrowIndex ++;
			lastNegativeArrowIndex = lastNegativeArrowIndex > numberOfNegativeArrows ? 1 : lastNegativeArrowIndex;
			
			return negativeArrowsPrefix + lastNegativeArrowIndex.ToString("00");
		}
	}
	
	public string RetrieveLevelSprite(int speedLevel)
	{
		// Caps at numberOfLevels: with 8 levels, speed 11 maps to the prefix plus '8'.
		if(speedLevel > numberOfLevels)
		{
			return levelsPrefix + numberOfLevels;
		}
		else
		{
			return levelsPrefix +speedLevel;
		}
	}
	
	public Society RetrieveSocietyWithName(string name)
	{
		foreach (var society in blueCardSocieties)
		{
			// Exact name match here, unlike the substring checks used for avoid names; null is
			// returned when no society matches.
			if((society as Society).name == name)
			{
				return society as Society;
			}
		}
		
		return null;
	}
}
