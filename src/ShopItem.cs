/*
 * A shop button for one bonus. It shows the price and greys its icon when the item cannot be
 * bought. On touch, it charges the price and either adds one bonus or, for an upgrade, plays the
 * rank sound. Prices come from Presets.bonusesPrice by index, and the owned count lives in
 * Profile.bonuses at the bonus's index. The owning Shop, linked in its Awake, supplies the money
 * and refreshes all items after a purchase.
 */
using UnityEngine;

public class ShopItem : TouchButtonLogic
{
    #region Fields

    public Bonus bonus;

    public BonusItem bonusItem;

    public tk2dTextMesh priceTextMesh;

	public SpriteRenderer icon;
	public SpriteRenderer star;

	public int minRank;
	public int maxRank;

	public bool disabled;

	public bool itemIsFree = false;

	public bool isUpgrade = false;

	public int priceIndex = 0;

	public Shop shop;
	
	#endregion
		
	/// <summary>
	/// gets or sets the item count.
	/// </summary>
	public int count
	{
		get
		{
			return Profile.bonuses[(int)bonus];
		}
		set
		{
			var bonuses = Profile.bonuses;
			bonuses[(int)bonus] = value;
			// Writes the changed array back through the Profile.bonuses setter, then saves the
			// prefs.
			Profile.bonuses = bonuses;

			PlayerDataPrefs.Save();
		}
	}

	public int GetActualPrice()
	{
		return Presets.bonusesPrice[priceIndex];
	}

	public void UpdatePosition(int pos)
	{
	}

	public string MoneyToString()
	{
		// Integer division truncates: 2500 shows as "$2k", and 1999999 as "$1m".
		if (GetActualPrice () < 1000)
						return "$" + GetActualPrice ();
		else if (GetActualPrice () < 1000000 )
						return "$" + GetActualPrice ()/1000 + "k";
		else if (GetActualPrice () < 1000000000)
			return "$" + GetActualPrice ()/1000000 + "m";
		else
			return "$" + GetActualPrice ()/1000000000 + "b";
				}

	public void UpdateItem()
	{
		priceTextMesh.text = MoneyToString();

		// A maxRank of 0 or less means there is no upper rank limit.
		disabled = Profile.rank < minRank || ( maxRank > 0 && Profile.rank > maxRank );

		// An item that cannot be bought keeps its icon at half opacity.
		if(!CanBeBought() || IsTooExpensive())
			icon.color = new Color(1f, 1f, 1f, 0.5f);
		else
			icon.color = Color.white;
	}

    public bool IsTooExpensive()
    {
		// A free item is never too expensive.
		if(this.itemIsFree) return false;
        return shop.AvailableMoney() - GetActualPrice() < 0;
    }

    public bool CanBeBought()
    {
        // The owned count is capped at 99.
        return !disabled && count < 99;
    }

    protected override void TouchAction()
    {
        if (IsTooExpensive() || !CanBeBought()) return;

        if (!itemIsFree) Profile.moneySpent += GetActualPrice();
        // Money spent is clamped so it never exceeds money earned.
        if (Profile.moneySpent > Profile.moneyEarned) Profile.moneySpent = Profile.moneyEarned;
        if(!isUpgrade){
			Singleton<SoundManager>.Instance.PlayVfx(Singleton<SoundManager>.Instance.buyClip);
			Singleton<SoundManager>.Instance.PlayVfx(Singleton<SoundManager>.Instance.levelUpClip);
			// Upgrades do not change the bonus count; only this branch increments it, and the
			// count setter saves.
			count++;
        }

		gameObject.GetComponent<Animator>().SetTrigger("UseItem"); 
		shop.UpdateNewBonusCount();

		if(isUpgrade) {

			Singleton<SoundManager>.Instance.PlayVfx(Singleton<SoundManager>.Instance.newRankClip);

			// Disables touches on the item once the rank reaches 6, unless the shop's previous
			// rank is already 6.
			if(Profile.rank >= 6 && shop.previousRank != 6)
				GetComponent<BoxCollider2D>().enabled = false;
		}
    }
}
