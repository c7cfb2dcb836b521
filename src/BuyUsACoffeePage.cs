/*
 * Menu page for a coffee purchase. When it is shown with the menu open, it plays a sound and asks
 * for confirmation 0.1 s later. Declining reopens the menu. Accepting goes to the payment wait
 * page only in debug mode; otherwise it plays an error sound and leaves the page. A completed
 * purchase counts the coffee, switches the music, saves, and shows a thanks page with a jingle a
 * second later. Any page change stops both sounds.
 */
using UnityEngine;

using System.Collections.Generic;

public class BuyUsACoffeePage : PageTurn {
	public Sprite icon;
	public Color iconColor;
	public GameObject thanksForCoffeePage;
	public AudioClip coffeeBreak;
	public AudioClip thanksJingle;
	public AudioClip unibillError;
	public GameObject WaitForPaymentPage;

	AudioSource coffeeBreakSource;
	AudioSource jingleAudioSource;
	public List <tk2dTextMesh> priceTextMeshes = new List<tk2dTextMesh>();

	void Start() {
		menu.onChangePageEvent+=OnChangePage;
	}
	
	protected override void OnChangeDisplay() {
		if(displayed && menu.isOpen) {
			coffeeBreakSource = Singleton<SoundManager>.Instance.PlayVfx(coffeeBreak);
			// Stays cleared until the confirmation is answered; OnConfirmSupport or
			// DisplayThanksPage sets it back.
			menu.isOpen = false;

			Invoke("AskToBuyACoffee", .1f);
		}
	}

	void OnChangePage(GameObject page) {
		if(jingleAudioSource!=null) {
			jingleAudioSource.Stop();
		}

		if(coffeeBreakSource!=null) {
			coffeeBreakSource.Stop();
		}
	}

	void OnEnable() {
	}

	void OnDestroy() {
		menu.onChangePageEvent-=OnChangePage;
	}
	
	void BuyCoffee() {
		if(Game.debugMode) {
			menu.SelectPage(WaitForPaymentPage, CoffeeWasBought, true);

		} else {
			Singleton<SoundManager>.Instance.PlayVfx(unibillError);
			menu.SelectPage(null);
		}
	}
	
	void CoffeeWasBought() {
		Invoke("DisplayThanksPage",1);
		
		Game.offeredCoffees++;
		
		// Music is set to HyperCaffeine unless the player has it off (0).
		if(Options.music != 0) {
			Options.music = (int)Game.Music.HyperCaffeine;
		}

		PlayerDataPrefs.Save();
	}
	
	void AskToBuyACoffee() {
		menu.Confirm(OnConfirmSupport, icon, iconColor);
	}

	void OnConfirmSupport(bool confirm) {
		if(confirm) {
			menu.isOpen = false;
			BuyCoffee();
		} else {
			menu.isOpen = true;
			menu.SelectPage(null);
		}
	}
	
	public void DisplayThanksPage() {
		menu.isOpen = true;
		menu.SelectPage(thanksForCoffeePage);

		jingleAudioSource = Singleton<SoundManager>.Instance.PlayVfx(thanksJingle);
	}
}
