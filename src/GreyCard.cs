using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A report card: shows its slots one at a time, the cover first; a tap while it is the top card
/// turns to the next slot.
/// </summary>
public class GreyCard : MonoBehaviour
{
	public List<GreyCardSlotTag> slots = new List<GreyCardSlotTag>();

	List<GreyCardSlotTag> cardSlots = new List<GreyCardSlotTag>();
	int currentSlot;
	bool contentHidden;
	bool isTop;
	bool paused;

	void OnEnable()
	{
		EventManager.onTouchTapEvent += OnTap;
	}

	void OnDisable()
	{
		EventManager.onTouchTapEvent -= OnTap;
	}

	// The cover slots, then the slots of the card's action.
	public void GenerateNewCard(int level, Card.Action action)
	{
		GreyCardSlotTag.SlotType actionSlot = action == Card.Action.Buy ? GreyCardSlotTag.SlotType.Buy : GreyCardSlotTag.SlotType.Sell;
		cardSlots = slots.FindAll(slot => slot.type == GreyCardSlotTag.SlotType.ReportStart);
		cardSlots.AddRange(slots.FindAll(slot => slot.type == actionSlot));
		currentSlot = 0;
		ShowCurrentSlot();
	}

	public GreyCardSlotTag GetCurrentSlot()
	{
		return cardSlots[currentSlot];
	}

	public void HideContent()
	{
		contentHidden = true;
		ShowCurrentSlot();
	}

	public void DisplayContent()
	{
		contentHidden = false;
		ShowCurrentSlot();
	}

	public void SetTop()
	{
		isTop = true;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	void OnTap()
	{
		if(isTop && !paused && currentSlot < cardSlots.Count - 1)
		{
			currentSlot++;
			ShowCurrentSlot();
		}
	}

	void ShowCurrentSlot()
	{
		foreach(GreyCardSlotTag slot in slots)
		{
			slot.gameObject.SetActive(!contentHidden && cardSlots.Count > 0 && slot == GetCurrentSlot());
		}
	}
}
