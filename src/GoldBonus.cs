using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldBonus : MonoBehaviour {

	public AudioClip tranformSound;
	public DeskLightScreen deskLightScreen;
	public List<int> minCorrectCardsBeforeGold = new List<int>();
	public int  numberOfCardsToTransformInGold = 10;
	public int  spawnAtPosition = 0;
	public float delayBetweenGoldTransformation = 0.1f;
	public bool  autoSwipe = true;
	public int   numberOfCardsToRemove = 100;

	private int  correctCardsSinceLastGold;
	private int  passedGold;
	private int  goldStreak;
	private bool bonusIsActive;
	private bool swipedLeft;
	private int  transformedCardsCount;

	#region events
	void OnEnable()
	{
		EventManager.onPlayerMadeTheRightDecisiveChoiceEvent += OnPlayerMadeACorrectChoice;
		EventManager.onPlayerMadeACorrectChoiceEvent += OnPlayerMadeACorrectChoice;
		EventManager.onPlayerMadeAnErrorEvent        += OnPlayerMadeAnError;
		EventManager.onPlayerMadeTheWrongDecisiveChoiceEvent        += OnPlayerMadeAnError;
	}

	void OnDisable()
	{
		EventManager.onPlayerMadeTheRightDecisiveChoiceEvent -= OnPlayerMadeACorrectChoice;
		EventManager.onPlayerMadeACorrectChoiceEvent -= OnPlayerMadeACorrectChoice;
		EventManager.onPlayerMadeAnErrorEvent        -= OnPlayerMadeAnError;
		EventManager.onPlayerMadeTheWrongDecisiveChoiceEvent -= OnPlayerMadeAnError;
	}
	#endregion

	public float Progression()
	{
		float min = GetMinCorrectCardsBeforeGold();
		return Mathf.Clamp(correctCardsSinceLastGold / min, 0f, 1f);
	}

	int GetMinCorrectCardsBeforeGold()
	{
		int streak =  Mathf.Clamp(goldStreak, 0, minCorrectCardsBeforeGold.Count - 1);
		return minCorrectCardsBeforeGold[ streak ];
	}

	void OnPlayerMadeACorrectChoice(bool buying, Card card)
	{		
		if(card.type != Card.Type.Gold)
		{
			if(bonusIsActive == false)
			{
				correctCardsSinceLastGold++;
				if(correctCardsSinceLastGold >= GetMinCorrectCardsBeforeGold() )
				{
					bonusIsActive = true;
					StartCoroutine( GoldCardTransformationRoutine() );
				}
			}
		}
		else
		{
			passedGold++;
			TransformNextCard();
		}

		if(transformedCardsCount >= numberOfCardsToTransformInGold && passedGold >= numberOfCardsToTransformInGold)
		{
			CardsManager.Instance.RemoveNumberOfCardsFromDeck(numberOfCardsToRemove);
			bonusIsActive = false;
			passedGold = 0;
			correctCardsSinceLastGold = 0;
			goldStreak++;
		}
	}

	// transform cards that are not gold into gold cards at the position and at a defined rate
	IEnumerator GoldCardTransformationRoutine()
	{
		transformedCardsCount = 0;
		passedGold = 0; // we wait for all cards to be swiped+the transformation to be applyed to see if another gold batch is needed
		deskLightScreen.PlayGoldBonusColor();
		while(bonusIsActive && (transformedCardsCount < numberOfCardsToTransformInGold || (autoSwipe && passedGold < numberOfCardsToTransformInGold)) )
		{
			TransformNextCard();

			if(autoSwipe && passedGold > 0 && CardsManager.Instance.GetTopCard().type == Card.Type.Gold) // continue till there is no card left to autoswipe
			{
				if(CardsManager.Instance.deckOfCards.Count <= 1) // it will take more than 1 card to autoswipe if the cards on top of desk are not gold cards - we need to regenerate one
				{
					CardsManager.Instance.GenerateNumberOfCards(1);
					TransformNextCard();
				}
				if(swipedLeft)
					EventManager.Instance.SendSwipeRightEvent();
				else
					EventManager.Instance.SendSwipeLeftEvent();
						
				swipedLeft = !swipedLeft;
			}

			yield return new WaitForSeconds(delayBetweenGoldTransformation);
		}
	}

	void TransformNextCard()
	{
		if(bonusIsActive == false || transformedCardsCount  >= numberOfCardsToTransformInGold) // we transformed all the cards we need to 
			return;

		// find next non gold card to transform
		for(int i = Mathf.Clamp(spawnAtPosition, 0, CardsManager.Instance.deckOfCards.Count - 1); i < CardsManager.Instance.deckOfCards.Count; i++)
		{
			Card card = ((Transform)CardsManager.Instance.deckOfCards[i]).GetComponent<Card>();
			if(card.type != Card.Type.Gold)
			{
				Singleton<SoundManager>.Instance.PlayVfx(tranformSound);
				transformedCardsCount++;
				CardsManager.Instance.cardGenerator.SetCard
					(card, transformedCardsCount == numberOfCardsToTransformInGold ? Card.Action.SwipeInvalidRight : Card.Action.Move, Card.Type.Gold);
				break;
			}
		}
	}

	void OnPlayerMadeAnError(bool theUserWasBuying, Card card)
	{
		correctCardsSinceLastGold = 0;
		goldStreak = 0;
	}
}
