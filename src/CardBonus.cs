/*
 * Bonus that turns deck cards blue. At activation, and every 0.25 s while the manager ticks its
 * effect during the cooldown, the first non-blue card in deck order is reset as blue with a random
 * left or right action. A 3 s cooldown converts about 13 cards.
 */
using UnityEngine;

public class CardBonus : BonusItem {
	float remainingCardTransformTime;

	public AudioClip transformSound;

	void transformNextCard() {
		for (int i = 0; i < Singleton<CardsManager>.Instance.deckOfCards.Count; ++i) {
			Card card = ((Transform)Singleton<CardsManager>.Instance.deckOfCards[i]).GetComponent<Card>();

			// If every card is already blue, nothing changes.
			if (card.type != Card.Type.Blue) {
				Singleton<CardsManager>.Instance.cardGenerator.SetCard(card, (Random.Range(0, 2) == 0) ? Card.Action.Left : Card.Action.Right, Card.Type.Blue);
				break;
			}
		}
	}

	protected  override void BonusActivate() {
		remainingCardTransformTime = .25f;
		transformNextCard();
	}
	
	protected override void  BonusDeactivate() {
	}
	
	public override void UpdateBonusEffect() {
		remainingCardTransformTime -= Time.deltaTime;

		if(remainingCardTransformTime <= 0) {
			transformNextCard();
			remainingCardTransformTime = .25f;
		}
	}

	public override void EffectIsEnded() {
	}
}
