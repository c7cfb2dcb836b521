/*
 * A menu of ShopItem buttons that refreshes every item when it is enabled and whenever the
 * profile's available money or rank changes. Awake gives each item a back-reference, so items can
 * read the shop's money and ask it to refresh after a purchase. In debug mode, the money shown to
 * items is a fixed 10000.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Shop : GameMenu
{
    #region Nested Types

    private enum Sound
    {
        Open,
        Close,
        ChangePage
    }

    #endregion

    #region Fields

    public List<ShopItem> items;

    public bool showRealMoneyAmount = false;

    #endregion

	#region Constants

	public const bool DEBUG_MODE = false;

	#endregion

	public int previousRank = 0;

	public BuyUsACoffeePage buyUsACoffee;

    #region Methods

	protected override void Awake()
	{
		// The items are linked after base initialization; every entry in the list must be
		// assigned.
		base.Awake();

		// Link with shop
		foreach(ShopItem shopItem in items)
			shopItem.shop = this;
	}

	public void UpdateNewBonusCount()
    {
        UpdateShop();
    }

    public int AvailableMoney()
    {
        if (Game.debugMode)
            return 10000;

        return Profile.availableMoney;
    }

    private int PreviousAvailableMoney()
    {
        if (!showRealMoneyAmount)
            return AvailableMoney() - Profile.lastScore > 0 ? AvailableMoney() - Profile.lastScore : 0;
        else
            return AvailableMoney();
    }

    private void PlaySound(Sound sound)
    {
        var clipId = (int)sound;
        // The enum value picks the clip from the inherited sounds list; a clip that does not exist
        // is silently skipped.
        if (clipId >= 0 && clipId < sounds.Count)
        {
            Singleton<SoundManager>.Instance.PlayVfx(sounds[clipId]);
        }
    }

    public void UpdateShop()
    {
		// After the first refresh, including the one in OnEnable, PreviousAvailableMoney reports
		// the real amount.
		if(!showRealMoneyAmount)
			showRealMoneyAmount = true;
		foreach(ShopItem item in items)
			item.UpdateItem();
    }

    #region Callbacks

    private void OnEnable()
    {
        UpdateShop();
		Profile.AvailableMoney.onPropertyValueChangedEvent += OnAvailableMoneyChanged;
		// Rank changes reuse the same handler because item availability depends on rank.
		Profile.Rank.onPropertyValueChangedEvent += OnAvailableMoneyChanged;
    }

    private void OnDisable()
    {
		Profile.AvailableMoney.onPropertyValueChangedEvent -= OnAvailableMoneyChanged;
		Profile.Rank.onPropertyValueChangedEvent -= OnAvailableMoneyChanged;
    }

    #endregion
	
	private void OnAvailableMoneyChanged(PlayerDataProperty property)
	{
		UpdateShop();
	}
	
	#endregion
}
