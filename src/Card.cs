/*
 * Holds one card's kind and swipe action, shows its society name, and manages how the card is
 * layered when drawn. On enable the objects in disabledComponents are hidden.
 * ActivateDisabledComponents reveals them at sorting orders 1 to 3, and SetTopCard lifts the card
 * to 3 to 5. While enabled, the card listens for game over and drops its layers to 0 only if it is
 * the top card; a cancelled game over calls SetTopCard again. Report cards route these steps
 * through their GreyCard component instead of the arrow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Card : MonoBehaviour {
	
	public enum Action
	{
		Buy,
		Sell,
		SendUp,
		SendDown,
		Tap,
		Left,
		Right,
		Move,
		SwipeInvalidRight
	}
	
	public enum Type
	{
		Red,
		Green,
		Blue,
		Gold,
		Report
	}	
	
	public Type type;
	public Action action;
	
	public bool swipeIsLocked;
	public ParticleSystem particles;
	public int bonus;
	
	public SpriteRenderer glow;
	
	/// <summary>
	/// Set only by SetTopCard; it decides whether the game-over handlers touch this card.
	/// </summary>
	private bool topCard = false;
	
	string _societyName = string.Empty;
	
	public bool mustBuy = true;
	
	
	public tk2dTextMesh textMesh;
	public tk2dTextMesh cardNumber;
		
	public tk2dSprite arrowSpriteRenderer;
	public tk2dSprite backgroundRenderer;
	
	public tk2dSprite level;
	
	public List<GameObject> disabledComponents = new List<GameObject>();

	
	/// <summary>
	/// The setter writes to textMesh at once, so textMesh must be assigned before any assignment;
	/// Start reapplies the stored value.
	/// </summary>
	public string societyName 
	{	
		get
		{
			return _societyName;
		}
		set
		{
			_societyName = value;
			textMesh.text = value;
		}
	}
	void Awake()
	{
		// Captures Game.totalCards when the card is instantiated, so the label shows the count at
		// that moment.
		cardNumber.text = "#"+Game.totalCards;
	}
	
	void Start()
	{	
		if(textMesh != null)
		{
			textMesh.text = _societyName;
		}
		
		if(Options.colorBlindMode){
			textMesh.color = Color.black;
			level.color = Color.black;
		}
		
	}
	
	void OnEnable()
	{
		for (int i = 0; i < disabledComponents.Count; i++)
		{
			disabledComponents[i].SetActive(false);
		}
		
		EventManager.onGameOverEvent += GameOver;	
		EventManager.onCancelGameOverEvent += CancelGameOver;
	}
	
	void OnDisable()
	{
		EventManager.onGameOverEvent -= GameOver;	
		EventManager.onCancelGameOverEvent -= CancelGameOver;
	}
	
	void CancelGameOver()
	{
		if(topCard)
		{
			SetTopCard();	
		}
	}
	
	void GameOver(int speedLevel, bool byUser)
	{
		if(topCard)
		{
			textMesh.SortingOrder = 0;
			cardNumber.SortingOrder = 0;
			level.SortingOrder = 0;
			glow.sortingOrder = 0;

						if(type != Type.Report)
			{
				arrowSpriteRenderer.SortingOrder = 0;
			}
			else	
			{
				GetComponent<GreyCard>().enabled = false;
			}
		}
	}
	
	public void ActivateDisabledComponents()
	{
		if(type == Type.Report)
		{
			GetComponent<GreyCard>().DisplayContent();	
		}
		
		for (int i = 0; i < disabledComponents.Count; i++)
		{
			disabledComponents[i].SetActive(true);
		}
		
		textMesh.SortingOrder = 2;
		level.SortingOrder = 2;
		glow.sortingOrder = 3;
		
		backgroundRenderer.SortingOrder = 1;

		cardNumber.SortingOrder = 2;
		if(type != Type.Report)
		{
			arrowSpriteRenderer.gameObject.SetActive(true);
			arrowSpriteRenderer.SortingOrder = 2;
		}
	}
	
	public void SetTopCard()
	{
		topCard = true;
		
		cardNumber.SortingOrder = 4;
		level.SortingOrder = 4;
		textMesh.SortingOrder = 4;
		if(type != Type.Report)
		{
			arrowSpriteRenderer.SortingOrder = 4;
		}
		else	
		{
			GetComponent<GreyCard>().enabled = true;
			GetComponent<GreyCard>().SetTop();
		}
		backgroundRenderer.SortingOrder = 3;
		
		glow.sortingOrder = 5;
	}
	
}
