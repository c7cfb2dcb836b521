using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CardsManager : Singleton<CardsManager>
{
	
	#region CONSTANTS
	public const float DEFAULT_CARD_GENERATION_RATE	= 5.0f;
	#endregion
	
	#region STATS
	public float currentCardGenerationRate;
	#endregion
	
	#region VARIABLES
	private int previousDeckCount = -1;
	
	public float cardGenerationRate					= DEFAULT_CARD_GENERATION_RATE;
	public float cardGenerationSpeedFactor				= 1.0f;
	public float maxRandomHorizontalShift				= 0.1f;
	public float verticalShift 						= 0.02f;
	public float zbufferCorrectorFactor 				= -0.001f;
	public int initialNumberOfCards					= 3;
	public int maxCardsInPile						= 27;
	#endregion
	
	#region REFERENCES
	public CardsGenerator cardGenerator;
	public ArrayList deckOfCards;
	public Transform topCard;
	public string[] societiesToAvoid;
	public AnimationCurve cardGenerationCurve;
	#endregion
	
	#region DEBUG
	public bool removeAllCards = false;
	#endregion
	
	
	#region Methods
	void Awake()
	{
		Initialize();
	}
	
	#region Event Listeners
	void OnEnable() 
	{
		EventManager.onGameResumeEvent += OnResume;
	}
	
	void OnDisable()
	{
		EventManager.onGameResumeEvent -= OnResume;
	}
	
	void OnResume()
	{
		// A bit of delay will be needed so that the cards don't overlap.
		Invoke("CorrectZBufferForCardsDisplay", 0.1f);
	}
	#endregion
	
	public void Initialize()
	{
		cardGenerator = gameObject.GetComponent<CardsGenerator>();
		if(cardGenerator == null)
		{
			throw new MissingComponentException("Cards Manager need a CardGenerator component to work correctly!");
		}
		
		deckOfCards				= new ArrayList();
		// The card generator will be picking up the adress of this stored value, so that it can make calculations
		// withouth accessing the card manager rprecious updates.
		currentCardGenerationRate 	= cardGenerationRate;
	}
	
	public void GenerateNumberOfCards(int numberOfCards)
	{
		for(int i=0; i<numberOfCards; i++)
		{
			DrawCard();
		}
		
		AnimatePile (numberOfCards);
	}
	
	public void ReplaceCard(int deckIndex, Card card)
	{
		Card replacedCard = ((Transform)deckOfCards[deckIndex]).GetComponent<Card>();
		deckOfCards[deckIndex] = card.transform;
		
		Transform parent 					= replacedCard.transform.parent;
		card.transform.parent 				= parent;
		card.transform.localPosition 		= replacedCard.transform.localPosition;
		card.transform.localScale 			= replacedCard.transform.localScale;
		card.transform.localRotation 		= replacedCard.transform.localRotation;
		
		card.cardNumber.text = replacedCard.cardNumber.text;
		
		Destroy(replacedCard.gameObject);
		
		CorrectZBufferForCardsDisplay();
	}
	
	public void GenerateInitialNumberOfCards()
	{
		GenerateNumberOfCards(initialNumberOfCards);
	}
	
	public float GetCardGenerationRate()
	{
		// extra high rates makes the game too fast, after a while. 
		return 1f/currentCardGenerationRate * cardGenerationSpeedFactor;
	}
	
	private IEnumerator GenerateNewCard()
	{
		while(true)
		{
			DrawCard();
			
			AnimatePile ();
			
			yield return new WaitForSeconds(GetCardGenerationRate());
		}
	}
	
	private IEnumerator MovePile(int numberOfCards = 1)
	{
		float elapsedTime 		= 0.0f;
		float waitTime 			= GetCardGenerationRate () * 0.4f;
		Transform parent 		= cardGenerator.cardsParent;
		
		Vector3 baseLocation 	= GetPositionInPixels(new Vector3(0, -numberOfCards * verticalShift, 0));
		parent.localPosition	= baseLocation; 
		
		// It is needed to scale the vertical shift in pixels, due to lossy scale.
		while(elapsedTime < waitTime)
		{
			elapsedTime 		+= Time.deltaTime;
			
			// It is important to clamp it, because the time can overpass the waitTime limit.
			float scale 		= cardGenerationCurve.Evaluate(Mathf.Clamp(elapsedTime/waitTime, 0, 1));
			float offset 		= verticalShift * numberOfCards * scale;
			
			parent.localPosition = GetPositionInPixels(baseLocation + new Vector3(0f, offset, 0));
			
			yield return new WaitForEndOfFrame();
		}
		
		parent.localPosition 	= Vector3.zero;
	}
	
	private Vector3 GetPositionInPixels(Vector3 position)
	{
		float pixelSize = 0.015f;
		float x = Mathf.Round(position.x / pixelSize) * pixelSize;
		float y = Mathf.Round(position.y / pixelSize) * pixelSize;
		
		// We don't mess with the Z.
		return new Vector3(x, y, position.z);
	}
	
	private void AnimatePile(int numberOfCards = 1)
	{
		if(Options.disableFX == false)
		{
			StopCoroutine ("MovePile");
			cardGenerator.cardsParent.localPosition = Vector3.zero;
			StartCoroutine("MovePile", numberOfCards);
		}
	}
	
	private Transform InitNewCard()
	{
		Transform newCard 		= cardGenerator.GenerateNewCard();
		RandomizeCardOrientation(newCard);		// randomizes card position around stack center
		return newCard;
	}
	
	public void DrawCard()
	{
		Game.totalCards++;
		
		// creating the new card and assigning it to the top card
		Transform newCard 		= InitNewCard();
		
		deckOfCards.Add(newCard);
		
		// organizing the cards in the proper way.
		CorrectZBufferForCardsDisplay();
		
		// Checking the top card- it will be useful for the proper card manager functioning.
		CheckTopCard();
		
		// Informing that the limit of cards was reached, in case it was.
		if(deckOfCards.Count > maxCardsInPile)
		{
			EventManager.instance.SendLimitOfCardsReachedEvent();
		}
	}
	
	public void ReplaceTopCard()
	{
		// NOTE: Do not worry about this Destroy, the Garbage Collector 
		// will take care of the destruction.
		Destroy(GetTopCard().gameObject);
		// given that the cards have a fixed stack order, just fixing the top card will do the job instead of taking out 
		// off the list and sorting everything back.
		deckOfCards[0] = InitNewCard();
		// organizing the cards in the proper way
		CorrectZBufferForCardsDisplay();
		CheckTopCard();
	}
	
	public Card GetTopCard()
	{
		if(deckOfCards.Count > 0)
		{
			Transform top = deckOfCards[0] as Transform;
			return top.gameObject.GetComponent<Card>();
		}
		
		return null;
	}
	
	public void MakeTopCardDraggable()
	{
		if(deckOfCards.Count > 0)
		{
			Transform top = deckOfCards[0] as Transform;
			if(top.GetComponent<Card>().type != Card.Type.Report)
			{
				top.GetComponent<SimpleDragAndDrop>().enabled = true;
				top.GetComponent<SimpleDragAndDrop>().canBeMovedAround = true;
			}
			else
			{
				top.GetComponent<GreyCard>().Resume();
			}
		}
	}
	
	public void MakeTopCardUndraggable()
	{
		if(deckOfCards.Count > 0)
		{
			Transform top = deckOfCards[0] as Transform;
			if(top.GetComponent<Card>().type != Card.Type.Report)
			{
				top.GetComponent<SimpleDragAndDrop>().canBeMovedAround = false;
			}
			else
			{
				top.GetComponent<GreyCard>().Pause();
			}
		}
	}
	
	public void StartCardGeneration()
	{
		// just to make sure that the method wont be called twice
		StopCardGeneration();
		StartCoroutine("GenerateNewCard");
	}
	
	public void StopCardGeneration()
	{
		StopCoroutine("GenerateNewCard");
	}
	
	public void ForceNewCardGeneration()
	{
		StopCardGeneration();
		StartCardGeneration();
	}
	
	private void RandomizeCardOrientation(Transform newCard)
	{
		// Note that the rotation randomness is kept small, because it would mess 
		// with the card number display. However, horizontal shift is still valuable.
		
		newCard.localPosition 		= new Vector3(	newCard.localPosition.x +  Random.Range(-maxRandomHorizontalShift, maxRandomHorizontalShift),
		                              newCard.transform.localPosition.y,
		                              newCard.transform.localPosition.z
		                              );
		newCard.Rotate(new Vector3(0, 0, Random.Range(-3f, 3f)));
	}
	
	private void CheckTopCard()
	{
		// Let's ignore any enmpty deck situation.
		if(deckOfCards.Count == 0)
		{
			return;
		}
		
		// Retrieving the new top card, and checking some possibilities.
		Transform newTop 		= (Transform) deckOfCards[0];
		
		// Checking if it actually caused a change in the top of the deck.
		if(topCard == null || newTop != topCard)
		{
			topCard 			= newTop;
			
			// Some actions shouldn't happen in the following situations:
			if(GameManager.Instance.gameState == GameManager.GameState.Playing)
			{
				MakeTopCardDraggable();
				// informing any other objects that are related to the top card status
				EventManager.Instance.SendDeckTopCardChangedEvent(topCard.GetComponent<Card>());
			}
		}
	}
	
	public void CorrectZBufferForCardsDisplay()
	{
		Transform currentCard;
		
		for(int i=0; i<deckOfCards.Count; i++)
		{
			currentCard 			= deckOfCards[i] as Transform;
			
			float zDepth 			= gameObject.transform.localPosition.z;
			
			// correcting the zIndexing. The top 2 cards will have their correct
			// z depth, while the rest should be immediately behind them.
			if( i == 0 || i == 1)
			{
				zDepth 				= gameObject.transform.localPosition.z  + (2-i) * zbufferCorrectorFactor;
				
				if(i == 0)
				{
					// enabling the box collider of the top card 
					currentCard.GetComponent<BoxCollider2D>().enabled 		= true;
					
					// activating any disabled component
					currentCard.GetComponent<Card>().ActivateDisabledComponents();
					
					// there should only be one place for that!
					currentCard.GetComponent<Card>().SetTopCard();
				}
				else
				{
					currentCard.GetComponent<Card>().ActivateDisabledComponents();
				}
			}
			
			// Animated cards needs to have this value updated at the same time it updates its Z.
			SimpleDragAndDrop drag 	= currentCard.GetComponent<SimpleDragAndDrop>();
			Vector3 resetPos 		= new Vector3(currentCard.localPosition.x,
				gameObject.transform.localPosition.y + ( (deckOfCards.Count - i) * verticalShift ),
				zDepth - zbufferCorrectorFactor * i);
			drag.SetMoveBackPosition(resetPos, false);
		}
		
		if(previousDeckCount != deckOfCards.Count)
		{
			EventManager.instance.SendDeckCountChangedEvent(deckOfCards.Count);
			previousDeckCount = deckOfCards.Count;
		}
	}
	
	public Transform RetrieveAndRemoveTopCard()
	{
		Transform retValue = null;
		if(deckOfCards.Count > 0) 
		{
			retValue 		= deckOfCards[0] as Transform;
			
			// Putting it beyond the cards display field.
			retValue.localPosition 	= new Vector3(retValue.localPosition.x, retValue.localPosition.y,
			                                 retValue.localPosition.z + ((deckOfCards.Count + 5) * zbufferCorrectorFactor));
			
			deckOfCards.Remove(retValue);
			
			CorrectZBufferForCardsDisplay();
		}
		
		if(deckOfCards.Count == 0 && GameManager.instance.gameState == GameManager.GameState.Playing)
		{
			EventManager.Instance.SendDeckOfCardsIsEmptyEvent(); // InGameMessageDisplay has an associated listener.
			
			// Just to make sure that there will always be cards
			if(deckOfCards.Count == 0)
			{
				DrawCard();
			}
		}
		
		CheckTopCard();
		
		// Returning the card.
		return retValue;
	}
	
	public void RemoveAllCards()
	{
		RemoveNumberOfCardsFromDeck(deckOfCards.Count);
	}
	
	public void DestroyCard(Transform card)
	{
		// Devices that can't handle it won't animate it.
		if(Options.disableFX)
		{
			Destroy(card.gameObject);
			return;
		}
		
		card.parent 	= null; 		// Tak it out of the cards picture area.
		card.transform.localPosition += new Vector3(0f, -0.2f, 0f); 		// Drop it baaaaack, so it look like falling to the ground.
		// It will be the script CardDestroy
		card.GetComponent<CardDestroy>().enabled = true;
	}
	
	public void RemoveNumberOfCardsFromDeck(int numberOfCards)
	{
		// It can happen with the first level - as the cards haven't been drawn yet, during the 
		// introduction sequence.
		if(numberOfCards == 0)
		{
			return;
		}
		
		Transform goldCardFound = null;
		
		int removingCounter = 0;
		// Going the inverse sense, to avoid any index invalidation.
		for(int i=deckOfCards.Count-1; i>=0; i--)
		{
			// Suckers that shouldn't be removed.
			if(i >= 0)
			{
				if(removingCounter >= numberOfCards)
				{
					break;
				}
				
				Transform toBeRemoved 			= deckOfCards[i] as Transform;
				
				if(toBeRemoved.GetComponent<Card>().type == Card.Type.Gold)
				{
					goldCardFound = toBeRemoved;
				}
				else
				{
					removingCounter++;
					
					DestroyCard(toBeRemoved);
					deckOfCards.Remove(toBeRemoved);
				}
				
			}
		}
		
		AnimatePile (-removingCounter);
		
		// just in case there are remaining cards that should go into the right depth behind the others
		CorrectZBufferForCardsDisplay();
	}
	#endregion
	
	public void UpdateCardsLevel(int level)
	{
		foreach(Transform card in deckOfCards)
		{
			Card crd = card.GetComponent<Card>();
			crd.level.SetSprite(cardGenerator.RetrieveLevelSprite(level));
		}
	}
	
	// NOTE: Debug!
	public void Update()
	{
		if(removeAllCards == true)
		{
			RemoveNumberOfCardsFromDeck(deckOfCards.Count);
			removeAllCards = false;
		}
	}
}
