// Tests of the rules and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots and steers the game with `Kit` and asserts its scores, run counters, saved data, shop
/// results and news state. Each test starts from its own save or data folder. Some tests boot a
/// second time on the same folder to check what was kept.
/// </summary>
public class RuleTests
{
	// Makes the top card one of that type, as the bonuses do (the generator's own SetCard).
	static Card Turn(Card.Type type, Card.Action action)
	{
		// The card returned is the same top card with its type and action changed in place, so the
		// next "swipe" command judges it by the new values.
		Card top = Kit.Top;
		Kit.Cards.cardGenerator.SetCard(top, action, type);
		return top;
	}

	[Fact]
	public void RedAndGreenCardsFollowTheirActionGoldIsAlwaysRightBlueFollowsTheSociety()
	{
		// `ToGame` boots a new save with the tutorial off and enters the game scene, and the
		// profile action sets rank 3 before that boot.
		Kit.ToGame(() => Profile.rank = 3);
		Kit.Do("swipe left");
		for (int i = 0; i < 6; i++)
		{
			// A blue card is judged by its society, not its action, so blue cards are answered
			// correctly until a red or green card is on top, as the assertion below needs.
			while (Kit.Top.type == Card.Type.Blue)
				Kit.Swipe(true);
			Card card = Kit.Top;
			Assert.True(card.type == Card.Type.Red || card.type == Card.Type.Green);
			// The direction alternates, even i right and odd i left, so both correct and wrong
			// swipes occur over the six cards.
			bool right = i % 2 == 0;
			int score = Game.currentScore, run = Kit.Manager.consecutiveCorrectCards;
			Kit.Do(right ? "swipe right" : "swipe left");
			// Right buys: a Buy card swiped right is correct, and swiped left it is not.
			bool correct = right == (card.action == Card.Action.Buy);
			// A correct card adds 1000 and extends the run, while a wrong one adds nothing and
			// resets the run to 0. Six cards stay below the ten that would raise the
			// multiplicator.
			Assert.Equal(score + (correct ? 1000 : 0), Game.currentScore);
			Assert.Equal(correct ? run + 1 : 0, Kit.Manager.consecutiveCorrectCards);
		}

		foreach (string swipe in new[] { "swipe left", "swipe right" })
		{
			// Move is set as the action, so a gain on both directions can only come from the card
			// being gold.
			Turn(Card.Type.Gold, Card.Action.Move);
			int score = Game.currentScore;
			Kit.Do(swipe);
			Assert.Equal(score + 1000, Game.currentScore);
		}

		// The card's action is set to Buy, yet the society found by the card's name decides which
		// swipe is right, and the card shows the blue background sprite.
		Card blue = Turn(Card.Type.Blue, Card.Action.Buy);
		Society society = Kit.Cards.cardGenerator.RetrieveSocietyWithName(blue.societyName);
		Assert.NotNull(society);
		Assert.Equal("card-blue", blue.backgroundRenderer.CurrentSprite.name);
		int before = Game.currentScore;
		Kit.Do(society.mustBuy ? "swipe right" : "swipe left");
		Assert.Equal(before + 1000, Game.currentScore);
		Assert.Equal(GameManager.GameState.Playing, Kit.Manager.gameState);

		blue = Turn(Card.Type.Blue, Card.Action.Buy);
		society = Kit.Cards.cardGenerator.RetrieveSocietyWithName(blue.societyName);
		// The swipe against the society ends the day. After one second the explanation text
		// depends on `mustBuy`.
		Kit.Do(society.mustBuy ? "swipe left" : "swipe right", "wait 1");
		Assert.Equal(GameManager.GameState.GameOver, Kit.Manager.gameState);
		Assert.Equal(society.mustBuy ? "You sold shares of a company you had to keep!" : "You bought shares of a company you had to avoid!",
			Kit.Text("GameOverContent/Explanation"));
	}

	[Fact]
	public void MultiplicatorRisesEveryTenRightCardsAndBreaksOnAnError()
	{
		Kit.ToGame();
		for (int i = 0; i < 9; i++)
			Kit.Swipe(true);
		// Nine correct cards at x1 give 9 × 1000.
		Assert.Equal(9000, Game.currentScore);
		Assert.Equal(1, Kit.Manager.multiplicator);
		Kit.Swipe(true);
		// The tenth correct card raises the multiplicator to 2 and is itself scored at x2: 9000 +
		// 2000 = 11000.
		Assert.Equal(2, Kit.Manager.multiplicator);
		Assert.Equal(11000, Game.currentScore);
		// The half-second wait lets the multiplicator sprite change before it is read.
		Kit.Do("wait 0.5");
		Assert.Equal("multiplicator-x2", Kit.Shown("MultiplicatorValue").GetComponent<SpriteRenderer>().sprite.name);
		Kit.Swipe(true);
		Assert.Equal(13000, Game.currentScore);
		// A wrong swipe adds nothing, drops the multiplicator back to 1 and later clears its
		// sprite.
		Kit.Swipe(false);
		Assert.Equal(1, Kit.Manager.multiplicator);
		Assert.Equal(13000, Game.currentScore);
		Kit.Do("wait 0.5");
		Assert.Null(Kit.Shown("MultiplicatorValue").GetComponent<SpriteRenderer>().sprite);
		Kit.Swipe(true);
		Assert.Equal(14000, Game.currentScore);
		// The best run stays 11, the ten plus one correct cards before the error.
		Assert.Equal(11, Kit.Manager.maxConsecutiveCorrectCards);
	}

	[Fact]
	public void PauseHoldsTheDayWhichEndsWhenThePileOverflowsOrTheUserQuitsAndIsRecorded()
	{
		Kit.ToGame();
		// While paused, five seconds add no card to the pile.
		EngineHost.PauseApplication(true);
		int held = Kit.Cards.deckOfCards.Count;
		Kit.Do("wait 5");
		Assert.Equal(held, Kit.Cards.deckOfCards.Count);
		EngineHost.PauseApplication(false);
		Kit.Swipe(true);
		int plays = Stats.totalPlays;
		Kit.Overflow();
		// `Overflow` waits until game over without swiping, and the pile then holds 28 cards.
		Assert.Equal(28, Kit.Cards.deckOfCards.Count);
		Kit.Do("wait 1");
		// A second after game over the video countdown runs, and seven seconds later the end scene
		// loads with the day counted in `Stats` and `Profile`.
		Assert.True(Kit.Shown("VideoCountDown").GetComponent<CountDown>().enabled);
		Assert.Contains("[scene] EndScene", Kit.Do("wait 7"));
		Assert.Equal(1000, Profile.highScore);
		Assert.Equal(plays + 1, Stats.totalPlays);
		Assert.Equal(1, Profile.plays);
		Assert.True(Stats.totalPlayTime > 20);

		// `Replay` starts a second day. Quitting it ends the game with the pile as it was and the
		// countdown off, yet the day is still counted.
		Kit.Do("tap Replay", "wait 8");
		int count = Kit.Cards.deckOfCards.Count;
		Kit.Do("tap QuitDay", "wait 1");
		Assert.Equal(GameManager.GameState.GameOver, Kit.Manager.gameState);
		Assert.Equal(count, Kit.Cards.deckOfCards.Count);
		Assert.False(Kit.Find<VideoBonus>().countDown.enabled);
		Assert.Contains("[scene] EndScene", Kit.Do("wait 7"));
		Assert.Equal(2, Profile.plays);
		Assert.Equal(1000, Profile.highScore);
		Assert.Equal(1000, Profile.lastScore);
		// The second day scored nothing, so the high score stays 1000 and no new high score is
		// flagged.
		Assert.False(Game.hasNewHighScore);
	}

	[Fact]
	public void PlayerDataHasDefaultsKeepsSlotsApartRaisesChangesOnlyAndSurvivesARestart()
	{
		// A new folder with no save shows the defaults before any profile exists.
		string folder = Kit.Boot();
		Kit.Do("wait 2");
		Assert.Equal(1, Options.music);
		Assert.True(Options.displayTutorial);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, Profile.bonuses);
		Assert.Equal(20000, Presets.promotionLimits[0]);
		// Selecting a slot switches which profile the `Profile` values read and write.
		int a = Profile.CreateNewProfile(), b = Profile.CreateNewProfile();
		Assert.Equal(2, Game.numberOfProfiles);
		PlayerData.SelectSlot(a);
		Assert.Equal(1, Profile.rank);
		int changes = 0;
		System.Action<PlayerDataProperty> count = property => changes++;
		// Only a real change raises the event: setting rank 1 when it is already 1 fires nothing,
		// and setting 4 fires once.
		Profile.Rank.onPropertyValueChangedEvent += count;
		Profile.rank = 1;
		Profile.rank = 4;
		Profile.Rank.onPropertyValueChangedEvent -= count;
		Assert.Equal(1, changes);
		Assert.Equal(1500000, Profile.Get(Profile.Property.NextPromotionLimit).intValue);
		Profile.highScore = 7000;
		Options.colorBlindMode = true;
		PlayerData.SelectSlot(b);
		Assert.Equal(1, Profile.rank);
		// `colorBlindMode` stays on in slot b while rank is back to 1, so options are shared and
		// rank is per slot. `Best.score` keeps 7000 over b's 3000.
		Assert.True(Options.colorBlindMode);
		Profile.highScore = 3000;
		Assert.Equal(7000, Best.score);
		Profile.plays = 9;
		Profile.justFinishedGame = true;
		PlayerData.SelectSlot(a);
		// Escape quits after slot a is selected again. The restart below reads what that run left
		// in the folder.
		Assert.Contains("[quit]", Kit.Do("wait 1", "key escape", "wait 2"));

		// Booting the same folder restores slot a as current, both slot ids in order, a's rank,
		// and the best values set through slot b.
		Kit.Boot(folder);
		Kit.Do("wait 2");
		Assert.Equal(a, PlayerData.currentSaveSlotID);
		Assert.Equal(new[] { a, b }, PlayerData.saveSlotsIDs);
		Assert.Equal(4, Profile.rank);
		Assert.Equal(7000, Best.score);
		Assert.Equal(9, Best.plays); // the fewest days to finish the game

		// A new folder starts empty: no slots, the profile selection screen, and options back to
		// their defaults.
		Kit.Boot();
		Kit.Do("wait 2");
		Assert.Equal(0, PlayerData.NumberOfSaveSlots());
		Assert.True(Game.inProfileSelectionScreen);
		Assert.Equal(0, Best.score);
		Assert.False(Options.colorBlindMode);
	}

	[Fact]
	public void ConfirmationAnswersOnceAndTheBackKeyAnswersNoClosesThenQuits()
	{
		Kit.Boot(save: Kit.Save());
		Kit.Do("wait 2", "tap ProfilesButton", "wait 2", "tap Profile2", "wait 1");
		Shop agenda = Kit.Find<Shop>();
		// While a confirmation waits, a second `Confirm` is refused and other taps leave the page
		// as it is.
		Assert.True(agenda.isWaitingForConfirmation);
		Assert.False(agenda.Confirm(answer => { }, null, Color.white));
		Kit.Do("tap Profile3", "tap ShopButton", "wait 1");
		Assert.Equal("ProfilesPage", agenda.activePage.name);
		// Escape closes the confirmation without acting on it: the one slot remains and the
		// profiles page stays open.
		Kit.Do("key escape");
		Assert.Null(Kit.Shown("Confirmation"));
		Assert.False(agenda.isWaitingForConfirmation);
		Assert.Equal(1, PlayerData.NumberOfSaveSlots());
		Assert.Equal("ProfilesPage", agenda.activePage.name);
		// Each further escape steps back once, first closing the page without quitting, then
		// quitting.
		Assert.DoesNotContain("[quit]", Kit.Do("key escape", "wait 2"));
		Assert.Null(agenda.activePage);
		Assert.Contains("[quit]", Kit.Do("key escape", "wait 2"));

		Kit.Boot();
		Kit.Do("wait 3");
		// With no profile yet, the selection screen shows and escape quits at once.
		Assert.True(Game.inProfileSelectionScreen);
		Assert.Contains("[quit]", Kit.Do("key escape", "wait 2"));
	}

	[Fact]
	public void ShopRefusesAboveTheMoneyAt99OutsideTheRanksAndNeverSpendsMoreThanEarned()
	{
		Kit.Boot(save: Kit.Save(() => Profile.moneyEarned = 3000));
		// With 3000 earned, the `Multiplicator` tap spends nothing and shows half transparent.
		// Three `Speed` taps succeed and the fourth fails with nothing left.
		Kit.Do("wait 2", "tap ShopButton", "wait 2", "tap Multiplicator");
		Assert.Equal(0, Profile.moneySpent);
		Assert.Equal(0.5f, Kit.Shown("ShopPage/Multiplicator").GetComponent<SpriteRenderer>().color.a);
		Kit.Do("tap Speed", "tap Speed", "tap Speed", "tap Speed");
		Assert.Equal(3, Profile.bonuses[(int)Bonus.Speed]);
		Assert.Equal(0, Profile.availableMoney);
		Assert.Equal(0.5f, Kit.Shown("ShopPage/Speed").GetComponent<SpriteRenderer>().color.a);

		Kit.Boot(save: Kit.Save(() =>
		{
			Profile.moneyEarned = 90000;
			Profile.AddToBonus(Bonus.Speed, 99);
			Profile.rank = 6;
		}));
		// `Speed` at 99 takes no `Upgrade` and spends nothing. At rank 6 `Continue` costs 25000.
		Kit.Do("wait 2", "tap ShopButton", "wait 2", "tap Speed", "tap Upgrade");
		Assert.Equal(0, Profile.moneySpent);
		Assert.Equal(99, Profile.bonuses[(int)Bonus.Speed]);
		Kit.Do("tap Continue");
		Assert.Equal(1, Profile.bonuses[(int)Bonus.Continue]);
		Assert.Equal(25000, Profile.moneySpent);

		Kit.Boot(save: Kit.Save(() =>
		{
			Game.debugMode = true;
			Profile.moneyEarned = 500;
		}));
		// In debug mode with 500 earned, one `Speed` level is still bought and it spends all 500.
		Kit.Do("wait 2", "tap ShopButton", "wait 2", "tap Speed");
		Assert.Equal(1, Profile.bonuses[(int)Bonus.Speed]);
		Assert.Equal(500, Profile.moneySpent);
		Assert.Equal(0, Profile.availableMoney);
	}

	[Fact]
	public void SavesOf11AreUpdatedUnknownVersionsKeptAndTheNoAdsCheckReadsTheTraderAchievementDate()
	{
		// A save marked 1.1.2 is raised to the current version with its slot and rank kept, while
		// an unknown version such as "9.9" is left as it is.
		Kit.Boot(save: Kit.Save(() =>
		{
			Game.version = "1.1.2";
			Profile.rank = 4;
		}));
		Kit.Do("wait 2");
		Assert.Equal(Presets.version, Game.version);
		Assert.Equal(1, PlayerData.NumberOfSaveSlots());
		Assert.Equal(4, Profile.rank);

		Kit.Boot(save: Kit.Save(() => Game.version = "9.9"));
		Kit.Do("wait 2");
		Assert.Equal("9.9", Game.version);

		// The rank 1 achievement is reported and loaded back, so the test can set its last
		// reported date.
		string trader = new AchievementsContainer().RetrieveAchivementId(Achivements.Rank, 1);
		Social.ReportProgress(trader, 100, success => { });
		UnityEngine.SocialPlatforms.Impl.Achievement achievement = null;
		Social.LoadAchievements(all => achievement = (UnityEngine.SocialPlatforms.Impl.Achievement)all.Single(a => a.id == trader));
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			// The limit date is read the same under a system culture of another calendar.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fa-IR");
			achievement.lastReportedDate = new System.DateTime(2017, 6, 1);
			// `save12` writes a profile and a last slot id but no version. An early report date
			// gives `noAds`, and a report date of now does not.
			System.Action save12 = () =>
			{
				int id = Profile.CreateNewProfile();
				Game.lastSaveSlotID = id;
			};
			Kit.Boot(save: save12);
			Kit.Do("wait 2");
			Assert.Equal(Presets.version, Game.version);
			Assert.True(Game.noAds);
			achievement.lastReportedDate = System.DateTime.Now;
			Kit.Boot(save: save12);
			Kit.Do("wait 2");
			Assert.False(Game.noAds);
		}
		finally
		{
			// The culture and the date are put back even when an assertion fails, because the
			// static engine world carries them into later tests.
			System.Globalization.CultureInfo.CurrentCulture = culture;
			achievement.lastReportedDate = System.DateTime.Now;
		}
	}

	[Fact]
	public void NewsAreRefusedFromWrongFilesOrABannerOfAnotherSize()
	{
		// A file that is no update file, a banner of another width, a news file that is no news file: no news.
		string[] updates = { News.Update.Replace("IxvitorUpdateFile", "SomeOtherFile"), News.Update, News.Update };
		for (int i = 0; i < 3; i++)
			using (Server server = News.Serve(updates[i], i == 2 ? "/game/news.other.txt" : "/game/news.en.txt", i == 1 ? 120 : 100))
			{
				server.Text("/game/news.en.txt", i == 2 ? News.Content.Replace("IxvitorNewsFile", "Nonsense") : News.Content);
				Kit.Boot(save: Kit.Save());
				// The case with the renamed update header is awaited after one request, the others
				// after three.
				Kit.WaitFor(o => server.requests.Count >= (i == 0 ? 1 : 3));
				// A condition that never holds runs all 40 tries, giving late requests time to
				// finish before the state is read.
				Kit.WaitFor(o => false, 40);
				Assert.False(Game.unreadNews);
				Assert.Empty(Game.currentUpdate);
				Assert.False(i == 2 && Game.currentNews.Length > 0);
			}
	}

	[Fact]
	public void NewsFollowAMovedUpdateFileFallBackToEnglishAndWaitTheirDays()
	{
		string moved = News.Update.Replace("/game/", "/game2/");
		using (Server server = News.Serve(moved))
		{
			server.Text("/game2/update.txt", moved);
			server.Text("/game2/news.en-US.txt", News.Content);
			server.files["/game2/banner.png"] = server.files["/game/banner.png"];
			string folder = Kit.Boot(save: Kit.Save());
			Kit.WaitFor(o => Game.unreadNews);
			// The update file's own url moves the checks to /game2/, so the url is kept in
			// `Presets.updateUrl`.
			Assert.Equal("http://updates.example/game2/update.txt", Presets.updateUrl);
			// `news.en.txt` is requested once there and not served, yet the headline still comes
			// from the served news.
			Assert.Equal(1, server.Count("/game2/news.en.txt"));
			Assert.Equal("Big news", Game.currentNews[(int)IxvitorWebUpdate.NewsFile.Headline]);
			int checks = server.Count("/game2/update.txt");
			Kit.Do("key escape", "wait 2");

			Kit.Boot(folder);
			Kit.WaitFor(o => false, 40);
			// The restart on the same folder makes no new update check and still shows the unread
			// news with a banner sprite, although `Boot` cleared the static banner cache.
			Assert.Equal(checks, server.Count("/game2/update.txt"));
			Assert.True(Game.unreadNews);
			Assert.NotNull(Kit.Find<IxvitorWebUpdate>().bannerRenderer.sprite);
		}
	}

	[Fact]
	public void TipsTurnFromGameTipsToFunFactsToQuotesEachWithItsNextOne()
	{
		string[] tips = Term("TIPS - GAME TIPS - List").Split('\n');
		// The game-tips position starts at the last tip, and each load of the game scene shows one
		// tip.
		Kit.Boot(save: Kit.Save(() => Profile.tips = new[] { 0, tips.Length - 1, 0, 0 }));
		Kit.Do("wait 2");
		string[] shown = new string[4];
		for (int i = 0; i < 4; i++)
		{
			Application.LoadLevel("GameScene");
			Kit.Do("wait 1");
			shown[i] = Kit.Text("TipText");
		}
		// The order is the last game tip, then the first fun fact, then a quote, then game tips
		// wrapped to index 0. Every entry of the tips array ends at 1.
		Assert.Equal(Term("TIPS - GAME TIPS - Title") + tips[tips.Length - 1], shown[0]);
		Assert.Equal(Term("TIPS - FUN FACTS - Title") + Term("TIPS - FUN FACTS - List").Split('\n')[0], shown[1]);
		Assert.Equal(Term("TIPS - QUOTES - Title") + "\"Buy low, sell high, sleep never.\"\n - Frank, trader", shown[2]);
		Assert.Equal(Term("TIPS - GAME TIPS - Title") + tips[0], shown[3]);
		Assert.Equal(new[] { 1, 1, 1, 1 }, Profile.tips);
	}

	static string Term(string term)
	{
		// Expected texts are read from the current localization, not written into the asserts.
		return I2.Loc.LocalizationManager.GetTermTranslation(term);
	}
}
