// One test per job of JOBS.md, played through the start as a player would.
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Plays the game headlessly through Kit. Each test boots from a save built in a Kit.Save callback,
/// or from none, and drives the game with scripted commands such as tap, wait, swipe, type, pick
/// and key. It then asserts on static game state, on shown texts and on markers in the returned
/// output such as "[scene] X", "[url] X", "[ad] X" and "[quit]". Kit.ToGame boots into a day.
/// Kit.Find and Kit.Shown fetch scene objects by type or path, and the tests treat a null from
/// Shown as not on screen. Process-wide state (UI culture, UNITY_SCREEN) is changed inside try and
/// put back in finally, so later tests start clean.
/// </summary>
public class JobTests
{
	[Fact]
	public void Job01_BootSelectsLastProfileSignsInAndLoadsTitleInSystemLanguage()
	{
		// The current UI culture is kept so finally can restore it. The asserts expect fr-FR to
		// give the language code fr and the French localization, and a leaked culture would change
		// the language every later test boots in.
		CultureInfo culture = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		try
		{
			int id = 0;
			// The save callback makes a new profile and stores its id both in id and as the last
			// slot. The assert below can then check that boot reopened exactly that slot.
			Kit.Boot(save: Kit.Save(() => Game.lastSaveSlotID = id = Profile.CreateNewProfile()));
			Assert.Contains("[scene] TitleScene", Kit.Do("wait 2"));
			Assert.Equal(id, PlayerData.currentSaveSlotID);
			// Sign-in happens during boot without any tap.
			Assert.True(Social.localUser.authenticated);
			Assert.Equal("fr", Game.localLanguage);
			Assert.Equal("French", LocalizationManager.CurrentLanguage);
			Assert.Equal(Presets.version, Game.version);
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void Job02_FirstLaunchCreatesTheFirstProfileAndStartsTheFirstDay()
	{
		// With no save at all, the first launch stops on profile selection with an empty Profile1
		// slot.
		Kit.Boot();
		Kit.Do("wait 3");
		Assert.True(Game.inProfileSelectionScreen);
		Assert.NotNull(Kit.Shown("Profile1"));
		Kit.Do("tap Profile1", "wait 2");
		Assert.Equal(1, PlayerData.NumberOfSaveSlots());
		Assert.Equal(PlayerData.saveSlotsIDs[0], PlayerData.currentSaveSlotID);
		Assert.Equal(1, Game.numberOfProfiles);
		// Tapping the empty slot created the first slot and made it current. StartFirstDay then
		// leaves selection but stays on the title, and only Start loads GameScene.
		Kit.Do("tap StartFirstDay", "wait 4");
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Assert.False(Game.inProfileSelectionScreen);
		Assert.Contains("[scene] GameScene", Kit.Do("tap Start", "wait 2"));
	}

	[Fact]
	public void Job03_ProfilesAreCreatedLoadedAndRemovedWithConfirmation()
	{
		int first = 0;
		Kit.Boot(save: Kit.Save(() =>
		{
			// first is read inside the callback, where the save's slot is current. Rank 3 and
			// $5000 earned give the two texts checked in the list.
			first = PlayerData.currentSaveSlotID;
			Profile.rank = 3;
			Profile.moneyEarned = 5000;
		}));
		Kit.Do("wait 2", "tap ProfilesButton", "wait 2");
		Assert.Equal("rank 3", Kit.Text("Profile1/Rank"));
		Assert.Equal("earned $5000", Kit.Text("Profile1/Money"));
		// Tapping an empty slot asks first, and the slot count stays 1 until Yes. Yes creates slot
		// two, reloads the title and starts it at rank 1.
		Kit.Do("tap Profile2", "wait 1");
		Assert.NotNull(Kit.Shown("Confirmation"));
		Assert.Equal(1, PlayerData.NumberOfSaveSlots());
		Assert.Contains("[scene] TitleScene", Kit.Do("tap Yes", "wait 4"));
		int second = PlayerData.saveSlotsIDs[1];
		Assert.Equal(second, PlayerData.currentSaveSlotID);
		Assert.Equal(1, Profile.rank);

		// Switching back also goes through the confirmation and a title reload, and brings back
		// the first profile's rank 3.
		Kit.Do("tap ProfilesButton", "wait 2", "tap Profile1", "wait 1", "tap Yes", "wait 4");
		Assert.Equal(first, PlayerData.currentSaveSlotID);
		Assert.Equal(3, Profile.rank);

		Kit.Do("tap ProfilesButton", "wait 2");
		// Removal is called on the list directly with index 1, the second slot. After Yes only the
		// first id remains and stays current, and the emptied Profile2 shows no rank text.
		Kit.Find<ProfilesList>().ConfirmRemoveProfileSaveSlot(1);
		Kit.Do("wait 1", "tap Yes", "wait 2");
		Assert.Equal(new[] { first }, PlayerData.saveSlotsIDs);
		Assert.Equal(first, PlayerData.currentSaveSlotID);
		Assert.Equal("", Kit.Text("Profile2/Rank"));
	}

	[Fact]
	public void Job04_TitlePlaysItsThemeShowsNightAndCreditsStartsTheDayAndQuitsOnBack()
	{
		// A default save plays the day theme on the title, and Start loads the game.
		Kit.Boot(save: Kit.Save());
		Kit.Do("wait 2");
		Assert.Contains("theme-day", Kit.Sounds());
		Assert.Contains("[scene] GameScene", Kit.Do("tap Start", "wait 2"));

		// Theme 1 is night: Night shows, Morning is hidden, the night theme plays and escape on
		// the title quits the application.
		Kit.Boot(save: Kit.Save(() => Profile.theme = 1));
		Kit.Do("wait 3");
		Assert.NotNull(Kit.Shown("Night"));
		Assert.Null(Kit.Shown("Morning"));
		Assert.Contains("theme-night", Kit.Sounds());
		Assert.Contains("[quit]", Kit.Do("key escape", "wait 2"));

		// Rank 6 with justFinishedGame set plays the credits music on the title, and theme reads 1
		// afterwards.
		Kit.Boot(save: Kit.Save(() =>
		{
			Profile.rank = 6;
			Profile.justFinishedGame = true;
		}));
		Kit.Do("wait 2");
		Assert.Contains("credits-music", Kit.Sounds());
		Assert.Equal(1, Profile.theme);
	}

	[Fact]
	public void Job05_AgendaOpensTurnsToAPageAndClosesByButtonOrBackKey()
	{
		Kit.Boot(save: Kit.Save());
		Kit.Do("wait 2", "tap OptionsButton", "wait 2");
		// The agenda is the Shop component. activePage names the open page and is null while the
		// agenda is closed.
		Shop agenda = Kit.Find<Shop>();
		Assert.Equal("OptionsPage", agenda.activePage.name);
		Assert.NotNull(Kit.Shown("OptionsPage/Music"));
		Kit.Do("tap ShopButton", "wait 2");
		Assert.Equal("ShopPage", agenda.activePage.name);
		Assert.NotNull(Kit.Shown("ShopPage/Speed"));
		Assert.Null(Kit.Shown("OptionsPage/Music"));
		Kit.Do("tap Close", "wait 2");
		Assert.Null(agenda.activePage);
		Assert.Null(Kit.Shown("ShopPage/Speed"));
		Kit.Do("tap StatisticsButton", "wait 2");
		Assert.Equal("StatisticsPage", agenda.activePage.name);
		// With a page open, escape closes the agenda instead of quitting, and the title scene
		// stays loaded.
		Assert.DoesNotContain("[quit]", Kit.Do("key escape", "wait 2"));
		Assert.Null(agenda.activePage);
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void Job06_OptionsToggleThemeTutorialTieLanguageAndQuitTheDay()
	{
		Kit.Boot(save: Kit.Save());
		// One tap on Music sets it to 0, which shows in the label and stops the day theme. The
		// second tap below comes before NightTheme, and the night theme is then heard.
		Kit.Do("wait 2", "tap OptionsButton", "wait 2", "tap Music");
		Assert.Equal(0, Options.music);
		Assert.Equal("Music: 0", Kit.Text("OptionsPage/Music"));
		Assert.DoesNotContain("theme-day", Kit.Sounds());
		Kit.Do("tap Music", "tap NightTheme");
		Assert.Equal(1, Profile.theme);
		// Choosing a theme by hand clears automaticTheme.
		Assert.False(Profile.automaticTheme);
		Assert.Contains("theme-night", Kit.Sounds());
		Kit.Do("tap Tutorial");
		Assert.False(Options.displayTutorial);
		Assert.Equal("[ ] Show today's rules", Kit.Text("OptionsPage/Tutorial"));
		// Each tap moves tieIndex one forward and wraps around. With 3 ties the taps give 1, 2 and
		// 0, back where it started.
		for (int i = 1; i <= Presets.numberOfTies; i++)
		{
			Kit.Do("tap Tie");
			Assert.Equal(i % Presets.numberOfTies, Profile.tieIndex);
		}
		// Picking language 1 switches to French at once. Picking 0 and then tapping French stores
		// option 2 and keeps French.
		Kit.Do("pick Language 1");
		Assert.Equal("French", LocalizationManager.CurrentLanguage);
		Kit.Do("pick Language 0", "tap French");
		Assert.Equal(2, Options.language);
		Assert.Equal("French", LocalizationManager.CurrentLanguage);

		// The language carries into the day. Wait 7 covers the way from the title into play.
		// QuitDay turns the state to GameOver, and EndScene loads within 9 s.
		Kit.Do("tap Close", "wait 2", "tap Start", "wait 7");
		Assert.Equal("French", LocalizationManager.CurrentLanguage);
		Assert.Equal(GameManager.GameState.Playing, Kit.Manager.gameState);
		Kit.Do("tap QuitDay");
		Assert.Equal(GameManager.GameState.GameOver, Kit.Manager.gameState);
		Assert.Contains("[scene] EndScene", Kit.Do("wait 9"));
	}

	[Fact]
	public void Job07_FeedbackIsPrefilledTypedSentAsJsonThenMailedAndRatingOpensTheStore()
	{
		// The server is disposed by the using block. It records each request as a line starting
		// with method and path, as the StartsWith below relies on.
		using (Server server = new Server("api.feedback.example"))
		{
			Kit.Boot(save: Kit.Save(() => Profile.plays = 7));
			// EndScene is loaded directly after boot, where the rating and feedback controls are
			// tapped.
			Application.LoadLevel("EndScene");
			Kit.Do("wait 6", "tap Rate3");
			Assert.Equal(3, Game.rating);
			// The rating of 3 is stored, and RateGame opens the store page, seen as a [url]
			// marker.
			Assert.Contains("[url] market://details?id=com.example.cardgame", Kit.Do("tap RateGame"));
			Kit.Do("tap WriteToUs", "wait 2");
			// The feedback text starts as the translation of rating option 3. Typed text, accented
			// letters included, is appended to it.
			string comment = LocalizationManager.GetTermTranslation("AGENDA - Ratings - Option 3");
			Assert.Equal(comment, Kit.Text("FeedbackText"));
			Kit.Do("type Café, more cards please");
			Assert.Equal(comment + "Café, more cards please", Game.feedback);
			// UnityWebRequest.Send runs on a background task, so the output of the tap may lack
			// the mail link. WaitFor adds output until a [url] line shows, and only then is the
			// server's single request read.
			string output = Kit.Do("tap Send") + Kit.WaitFor(o => o.Contains("[url]"));
			string request = server.requests.Single();
			// The body goes as a JSON PUT holding the text and the rating. The mailto link then
			// repeats the text URL-escaped, with spaces as %20, and the feedback is cleared after
			// sending.
			Assert.StartsWith("PUT /add_feedback {", request);
			Assert.Contains("\"feedback\":\"" + comment + "Café, more cards please\"", request);
			Assert.Contains("\"evaluation\":3", request);
			Assert.Contains("[url] mailto:feedback@studio.example?subject=%5BMobile%5D", output);
			Assert.Contains("&body=I%20love%20this%20game", output);
			Assert.EndsWith("more%20cards%20please", output.Trim());
			Assert.Equal("", Game.feedback);
		}
	}

	[Fact]
	public void Job08_NewsAreDownloadedShownAsUnreadThenReadOnTheNewsPage()
	{
		// Boot returns the save folder, where the banner image must end up. The asserts expect the
		// served headline, a red colour and the update's date.
		using (Server server = News.Serve())
		{
			string folder = Kit.Boot(save: Kit.Save());
			// The download is asynchronous, so the test waits on unreadNews rather than a fixed
			// time. Opening the news page clears the flag and shows the 100-pixel-wide banner.
			Kit.WaitFor(o => Game.unreadNews);
			Assert.Equal("Big news", Game.currentNews[(int)IxvitorWebUpdate.NewsFile.Headline]);
			Assert.Equal(new Color(1, 0, 0, 1), Game.currentNewsColor);
			Assert.Equal("2024-05-01", Game.currentUpdate[(int)IxvitorWebUpdate.UpdateFile.Date]);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(folder, "news-banner.png")));
			Kit.Do("wait 1", "tap NewsButton", "wait 2");
			Assert.False(Game.unreadNews);
			Assert.Equal(100, Kit.Shown("NewsPage/Banner").GetComponent<SpriteRenderer>().sprite.texture.width);
			// NewsLink opens the served link, seen as a [url] marker.
			Assert.Contains("[url] http://news.example/latest", Kit.Do("tap NewsLink"));
		}
	}

	[Fact]
	public void Job09_CoffeeIsAnsweredUnpaidOrThankedInDebugMode()
	{
		// Without debug mode the coffee purchase fails. An error sound plays, the agenda closes
		// and no coffee is counted.
		Kit.Boot(save: Kit.Save());
		Kit.Do("wait 2", "tap CoffeeButton", "wait 2");
		Assert.NotNull(Kit.Shown("Confirmation"));
		Kit.Do("tap Yes");
		Assert.Contains("purchase-error", Kit.Sounds());
		Kit.Do("wait 2");
		Assert.Null(Kit.Find<Shop>().activePage);
		Assert.Equal(0, Game.offeredCoffees);

		// With debugMode set in the save, the same taps succeed. They count one coffee, set music
		// to 4 and open the thanks page with the count.
		Kit.Boot(save: Kit.Save(() => Game.debugMode = true));
		Kit.Do("wait 2", "tap CoffeeButton", "wait 2", "tap Yes", "wait 4");
		Assert.Equal(1, Game.offeredCoffees);
		Assert.Equal(4, Options.music);
		Assert.Equal("ThanksPage", Kit.Find<Shop>().activePage.name);
		Assert.Equal("Coffees offered: 1", Kit.Text("ThanksPage/Coffees"));
	}

	[Fact]
	public void Job10_ShopSellsABonusAndAnUpgrade()
	{
		// With 60000 earned, the $1k Speed bonus leaves 59000 available. A free item adds a bonus
		// without spending. The Upgrade costs 50000, taking moneySpent from 1000 to 51000 and
		// playing the new-rank sound.
		Kit.Boot(save: Kit.Save(() => Profile.moneyEarned = 60000));
		Kit.Do("wait 2", "tap ShopButton", "wait 2");
		Assert.Equal("$1k", Kit.Text("ShopPage/Speed/Price"));
		Kit.Do("tap Speed");
		Assert.Equal(1, Profile.bonuses[(int)Bonus.Speed]);
		Assert.Equal(1000, Profile.moneySpent);
		Assert.Equal(59000, Profile.availableMoney);
		Assert.Equal("Money: $59000", Kit.Text("ShopPage/Money"));
		Kit.Shown("ShopPage/Speed").GetComponent<ShopItem>().itemIsFree = true;
		Kit.Do("tap Speed");
		Assert.Equal(2, Profile.bonuses[(int)Bonus.Speed]);
		Assert.Equal(1000, Profile.moneySpent);
		Kit.Do("tap Upgrade");
		Assert.Equal(51000, Profile.moneySpent);
		Assert.Equal(2, Profile.bonuses[(int)Bonus.Speed]);
		Assert.Contains("new-rank", Kit.Sounds());
	}

	[Fact]
	public void Job11_DebugModeTaps()
	{
		int id = 0;
		// The slot id is taken inside the save callback, so the money set by debug taps can be
		// read for that slot by id.
		Kit.Boot(save: Kit.Save(() => id = PlayerData.currentSaveSlotID));
		Kit.Do("wait 2", "tap OptionsButton", "wait 2");
		// Taps add up. Five turn debug mode on and show the version. Three more, 8 in all, set
		// $20000 earned on the slot. Two more, 10, remove every slot and leave debug mode. Three
		// more, 13, delete the last-slot key.
		for (int i = 0; i < 5; i++)
			Kit.Do("tap DebugMode");
		Assert.True(Game.debugMode);
		Assert.Equal("v1.2.3 (1)", Kit.Text("OptionsPage/DebugMode"));
		Kit.Do("tap DebugMode", "tap DebugMode", "tap DebugMode");
		Assert.Equal(20000, Profile.Get(Profile.Property.MoneyEarned).GetIntValue(id));
		Kit.Do("tap DebugMode", "tap DebugMode");
		Assert.Equal(0, PlayerData.NumberOfSaveSlots());
		Assert.False(Game.debugMode);
		Kit.Do("tap DebugMode", "tap DebugMode", "tap DebugMode");
		Assert.False(PlayerPrefs.HasKey("Game.LastSaveSlotID"));
	}

	[Fact]
	public void Job12_ADayShowsTheRulesPlaysCardsAtRisingSpeedAndEndsInBurnout()
	{
		// At rank 3 with the tutorial, the day opens on the rules. A right swipe shows the
		// societies list, whose Buy1 entry is the first society marked mustBuy, and a left swipe
		// starts play.
		Kit.ToGame(() => Profile.rank = 3, tutorial: true);
		Assert.Equal(GameManager.GameState.DisplayTutorialStep, Kit.Manager.gameState);
		Assert.NotNull(Kit.Shown("TodayRules"));
		Kit.Do("swipe right");
		Assert.NotNull(Kit.Shown("SocietiesList"));
		Society buy = Kit.Cards.cardGenerator.blueCardSocieties.Cast<Society>().First(society => society.mustBuy);
		Assert.Equal(buy.name, Kit.Text("SocietiesList/Buy1"));
		Kit.Do("swipe left");
		Assert.Equal(GameManager.GameState.Playing, Kit.Manager.gameState);
		Assert.True(Kit.Cards.deckOfCards.Count >= 3);
		// The dragged card reports its moves, which add up to the drop's, and keeps its tint's colour.
		SimpleDragAndDrop drag = Kit.Top.GetComponent<SimpleDragAndDrop>();
		drag.opacitySpriteRenderer = new GameObject("Tint").AddComponent<SpriteRenderer>();
		drag.opacitySpriteRenderer.color = new Color(1, 0.5f, 0.25f, 1);
		drag.onTouchOpacityAmountOffset = 0.5f;
		float dragged = 0, dropped = 0;
		drag.onDraggedEvent += (card, movement) => dragged += movement.x;
		drag.onDropEvent += movement => dropped = movement.x;
		// dropped must be nonzero, so a swipe with no movement cannot pass. The sum of the dragged
		// x moves must match it to 3 decimals.
		Kit.Swipe(true);
		Assert.NotEqual(0, dropped);
		Assert.Equal(dropped, dragged, 3);
		Assert.Equal(new Color(1, 0.5f, 0.25f, 1), drag.opacitySpriteRenderer.color);
		// A right card earns 1000. A wrong one adds nothing and resets the run of correct cards to
		// 0.
		Assert.Equal(1000, Game.currentScore);
		Assert.Equal("+$1000  ", Kit.Text("GainText"));
		Kit.Swipe(false);
		Assert.Equal(1000, Game.currentScore);
		Assert.Equal(0, Kit.Manager.consecutiveCorrectCards);
		// After 16 s of play the speed is level 1, shown on the top card's level sprite and kept
		// as the best level reached.
		Kit.Do("wait 16");
		Assert.Equal(1, Kit.Manager.speedLevel);
		Assert.Equal("level-1", Kit.Top.level.CurrentSprite.name);
		Assert.Equal(1, Stats.maxReachedLevel);
		// Waits up to 300 steps of 0.1 s, 30 s in all, until the pile holds 24 cards. One more
		// step lets the warning sound play and the warning sprite fade in.
		for (int i = 0; i < 300 && Kit.Cards.deckOfCards.Count <= 23; i++)
			Kit.Do("wait 0.1");
		Kit.Do("wait 0.1");
		Assert.Contains("pile-too-high", Kit.Sounds());
		Assert.True(Kit.Shown("PileWarning").GetComponent<SpriteRenderer>().color.a > 0);
		// Left alone, the pile ends the day within another 60 steps of 0.5 s. The game-over page
		// explains the burnout a second later.
		for (int i = 0; i < 60 && Kit.Manager.gameState == GameManager.GameState.Playing; i++)
			Kit.Do("wait 0.5");
		Assert.Equal(GameManager.GameState.GameOver, Kit.Manager.gameState);
		Kit.Do("wait 1");
		Assert.Equal("The pile of cards grew too high: burnout!", Kit.Text("GameOverContent/Explanation"));

		// Random blue cards only come from minLevelBeforeBlues on.
		CardsGenerator generator = Kit.Cards.cardGenerator;
		// speedLevel is set by hand to one below and then to minLevelBeforeBlues, and 60 green Buy
		// cards are dealt at each. A blue card must appear at the second level only.
		foreach (int level in new[] { generator.minLevelBeforeBlues - 1, generator.minLevelBeforeBlues })
		{
			Kit.Manager.speedLevel = level;
			bool blue = false;
			for (int i = 0; i < 60; i++)
			{
				generator.SetCard(Kit.Top, Card.Action.Buy, Card.Type.Green);
				blue |= Kit.Top.type == Card.Type.Blue;
			}
			Assert.Equal(level == generator.minLevelBeforeBlues, blue);
		}

		// The society names survive a round trip through plain text.
		SocietyNameGenerator names = generator.societyNameGenerator;
		string[] societies = names.societyName;
		// Each conversion runs in one Update call with its flag set. Going to plain text and back
		// must give the same names in the same order.
		names.convertToPlainText = true;
		names.Update();
		names.convertToArray = true;
		names.Update();
		Assert.Equal(societies, names.societyName);
	}

	[Fact]
	public void Job13_GoldCardsComeAfterARunGoByThemselvesThenThePileIsCleared()
	{
		Kit.ToGame();
		// A run of 15 right cards, the last on a pile of 12, brings gold cards. The card
		// background shows them as card-gold, and one comes to the top.
		int gold = GoldAfterARun(15);
		Assert.Equal(15, Kit.Manager.consecutiveCorrectCards);
		Assert.True(gold > 0);
		Assert.Equal("card-gold", Kit.Cards.deckOfCards.Cast<Transform>().Select(card => card.GetComponent<Card>())
			.First(card => card.type == Card.Type.Gold).backgroundRenderer.CurrentSprite.name);
		Assert.Equal(Card.Type.Gold, Kit.Top.type);
		Kit.Do("wait 0.3");
		Assert.True(Kit.Find<DeskLightScreen>().GetComponent<SpriteRenderer>().color.a > 0.3f);
		int score = Game.currentScore;
		// One left swipe on the gold top lets the gold cards go on their own. The loop waits up to
		// 100 steps of 0.05 s, 5 s, for the run to reach 25.
		Kit.Do("swipe left");
		for (int i = 0; i < 100 && Kit.Manager.consecutiveCorrectCards < 25; i++)
			Kit.Do("wait 0.05");
		Assert.Equal(25, Kit.Manager.consecutiveCorrectCards);
		// From 15 the run grows by ten. Cards 16 to 19 count 4 × 2000 and cards 20 to 25 count 6 ×
		// 3000, 26000 added in all.
		Assert.Equal(score + 4 * 2000 + 6 * 3000, Game.currentScore); // x2 up to 19 right cards in a row, x3 from 20
		Assert.DoesNotContain(Kit.Cards.deckOfCards.Cast<Transform>(), card => card.GetComponent<Card>().type != Card.Type.Gold);
		Kit.Do("wait 2");
		Assert.Equal(gold, GoldAfterARun(25)); // the next bonus, at the same pace
	}

	// Swipes right cards until a run of that many, the last one on a pile of 12; the gold cards 0.25 s later.
	static int GoldAfterARun(int run)
	{
		// Before each of the first run − 1 swipes the test waits for at least 2 cards, and a gold
		// top is swiped away first. Each Kit.Swipe(true) therefore lands on a normal card.
		for (int right = 1; right < run; right++)
		{
			while (Kit.Cards.deckOfCards.Count < 2 || Kit.Top.type == Card.Type.Gold)
				Kit.Do(Kit.Cards.deckOfCards.Count < 2 ? "wait 0.1" : "swipe right");
			Kit.Swipe(true);
		}
		// The last swipe waits for a pile of 12. Gold is counted at the same pile size on each
		// call, so two calls can be compared.
		while (Kit.Cards.deckOfCards.Count < 12)
			Kit.Do("wait 0.1");
		Kit.Swipe(true);
		Kit.Do("wait 0.25");
		return Kit.Cards.deckOfCards.Cast<Transform>().Count(card => card.GetComponent<Card>().type == Card.Type.Gold);
	}

	[Fact]
	public void Job14_CardBonusTurnsCardsBlueFromTheProfilesStockWithACooldown()
	{
		// Four Cards bonuses at rank 3, with the tutorial on. While the rules show, CardBonus is
		// not active, and afterwards the label reads x3 though the stock is still 4.
		Kit.ToGame(() =>
		{
			Profile.rank = 3;
			Profile.AddToBonus(Bonus.Cards, 4);
		}, tutorial: true);
		Assert.Contains("no active object", Kit.Do("tap CardBonus"));
		Kit.Do("swipe right", "swipe left", "wait 0.1");
		Assert.Equal(4, Profile.bonuses[(int)Bonus.Cards]);
		Assert.Equal("x3", Kit.Text("CardBonus/Count"));
		// Each enabling draws the sweep on a copy of the icon, released on disabling.
		CoolDownEffect effect = Kit.Find<CardBonus>().GetComponent<CoolDownEffect>();
		Sprite copy = effect.GetComponent<SpriteRenderer>().sprite;
		Texture2D texture = copy.texture;
		// Disabling and enabling once must release the copy made by the previous enabling. Unity's
		// == null is true for destroyed objects, which is what the assert reads.
		effect.enabled = false;
		effect.enabled = true;
		Kit.Do("wait 0.1");
		Assert.True(copy == null && texture == null);
		// One tap spends one bonus and turns the top card blue. A second tap during the cooldown
		// spends nothing. 3 s later more than one blue card is on the pile, and a right swipe on
		// one still earns the usual 1000.
		Kit.Do("tap CardBonus");
		Assert.Equal(3, Profile.bonuses[(int)Bonus.Cards]);
		Assert.Equal(Card.Type.Blue, Kit.Top.type);
		Assert.True(Kit.Find<CardBonus>().coolDown > 0);
		Kit.Do("tap CardBonus");
		Assert.Equal(3, Profile.bonuses[(int)Bonus.Cards]);
		Kit.Do("wait 3");
		Assert.True(Kit.Cards.deckOfCards.Cast<Transform>().Count(card => card.GetComponent<Card>().type == Card.Type.Blue) > 1);
		int score = Game.currentScore;
		Kit.Swipe(true);
		Assert.Equal(score + 1000, Game.currentScore);
		// Two more uses, each after a 3 s cooldown, leave 1 in stock with three used today.
		Kit.Do("tap CardBonus", "wait 3", "tap CardBonus", "wait 3");
		Assert.Equal(1, Profile.bonuses[(int)Bonus.Cards]);
		Assert.Null(Kit.Shown("CardBonus")); // three a day: the bar goes out with nothing left to use
	}

	[Fact]
	public void Job15_BribeAndVideoContinueAfterGameOver()
	{
		Kit.ToGame(() =>
		{
			// Below rank 3, with one Continue and one Cards bonus.
			Profile.AddToBonus(Bonus.Continue, 1);
			Profile.AddToBonus(Bonus.Cards, 1);
		});
		Assert.Null(Kit.Shown("CardBonus")); // used from rank 3, as the shop sells it
		// Overflow ends play with a bribe countdown that reads 5, and 4 about a second later.
		// Bribing spends the Continue bonus, lowers the speed level by one, leaves 2 cards and
		// resumes play within 1.5 s.
		Kit.Overflow();
		Kit.Do("wait 0.5");
		Assert.Equal("5", Kit.Text("BribeCountDown"));
		Kit.Do("wait 1.1");
		Assert.Equal("4", Kit.Text("BribeCountDown"));
		int level = Kit.Manager.speedLevel;
		Kit.Do("tap BribeBonus", "wait 1");
		Assert.Equal(0, Profile.bonuses[(int)Bonus.Continue]);
		Assert.Equal(level - 1, Kit.Manager.speedLevel);
		Assert.Equal(2, Kit.Cards.deckOfCards.Count);
		Kit.Do("wait 1.5");
		Assert.Equal(GameManager.GameState.Playing, Kit.Manager.gameState);

		// At the second overflow no Continue is left, so the bribe is hidden. The video continue
		// shows a rewarded ad and resumes play.
		Kit.Overflow();
		Kit.Do("wait 0.5");
		Assert.Null(Kit.Shown("BribeBonus"));
		Assert.Contains("[ad] rewardedVideo", Kit.Do("tap VideoBonus", "wait 1"));
		Kit.Do("wait 2");
		Assert.Equal(GameManager.GameState.Playing, Kit.Manager.gameState);

		Kit.Overflow();
		// At the third overflow, tapping both continues still ends in EndScene within 8 s.
		Assert.Contains("[scene] EndScene", Kit.Do("tap VideoBonus", "tap BribeBonus", "wait 8"));
	}

	[Fact]
	public void Job16_AnAdComesBetweenDaysEveryFewGames()
	{
		Kit.ToGame();
		// Each day is quit and replayed. An ad shows only after the third, and gamesSinceLastAd
		// goes 1, 2, 0.
		for (int day = 1; day <= 3; day++)
		{
			string output = Kit.Do("tap QuitDay", "wait 8");
			Assert.Contains("[scene] EndScene", output);
			Assert.Equal(day == 3, output.Contains("[ad] "));
			Assert.Equal(day % 3, Game.gamesSinceLastAd);
			Kit.Do("tap Replay", "wait 8");
		}
	}

	[Fact]
	public void Job17_DemoIsPlayedByTheComputerUntilATouch()
	{
		// demo: true boots the demo. After 15 s the computer plays with a best run above 3, and a
		// tap on TapZone returns to the title.
		Kit.Boot(save: Kit.Save(), demo: true);
		Kit.Do("wait 2", "tap Start", "wait 15");
		Assert.True(Kit.Manager.CPUIsPlaying);
		Assert.Equal(GameManager.GameMode.Demo, Kit.Manager.gameMode);
		Assert.True(Kit.Manager.maxConsecutiveCorrectCards > 3);
		Assert.Contains("[scene] TitleScene", Kit.Do("tap TapZone", "wait 8"));
	}

	[Fact]
	public void Job18_TipsShowWhileTheElevatorGoesUp()
	{
		Kit.Boot(save: Kit.Save());
		Kit.Do("wait 2", "tap Start", "wait 2");
		// The expected tip text is the tip title followed by the first line of the tip list.
		// Profile.tips reads {1, 1, 0, 0} after this one start, and the tip is gone 5 s later.
		string tip = LocalizationManager.GetTermTranslation("TIPS - GAME TIPS - List").Split('\n')[0];
		Assert.Equal(LocalizationManager.GetTermTranslation("TIPS - GAME TIPS - Title") + tip, Kit.Text("TipText"));
		Assert.Equal(new[] { 1, 1, 0, 0 }, Profile.tips);
		Kit.Do("wait 5");
		Assert.Null(Kit.Shown("TipText"));
	}

	[Fact]
	public void Job19_EndOfDayAddsTheMoneyAndLastScoresThenGoesBackToTitle()
	{
		Kit.ToGame();
		// Two right cards make 2000. At day's end it becomes earned and available money, the only
		// last score and a new high score, with the next rank shown at 20000.
		Kit.Swipe(true);
		Kit.Swipe(true);
		Assert.Contains("[scene] EndScene", Kit.Do("tap QuitDay", "wait 8"));
		Kit.Do("wait 2");
		Assert.Equal(2000, Profile.moneyEarned);
		Assert.Equal(2000, Profile.availableMoney);
		Assert.Equal(new[] { 2000 }, Profile.lastScores);
		Assert.Equal(2000, Profile.highScore);
		Assert.True(Game.hasNewHighScore);
		Assert.Equal("Today: $2000", Kit.Text("LastScore"));
		Assert.Equal("Next rank at: $20000", Kit.Text("NextPromotion"));
		Assert.Contains("[scene] TitleScene", Kit.Do("tap BackToTitle", "wait 2"));
	}

	[Fact]
	public void Job20_PromotionsRaiseTheRankAndTheLastOneFinishesTheGame()
	{
		// 20000 earned allows rank 2. Accepting brings Speed bonuses to 5, shows the next rank at
		// 100000 and hides the accept button.
		Kit.Boot(save: Kit.Save(() => Profile.moneyEarned = 20000));
		Kit.Do("wait 2", "tap ProfileButton", "wait 2", "tap AcceptPromotion", "wait 1");
		Assert.Equal(2, Profile.rank);
		Assert.Equal(5, Profile.bonuses[(int)Bonus.Speed]);
		Assert.Equal("Next rank at: $100000", Kit.Text("ProfilePage/NextPromotion"));
		Assert.Null(Kit.Shown("AcceptPromotion"));
		// Reset opens a confirmation page, and ResetNo closes it without showing the new-rank
		// paper.
		Kit.Do("tap Reset");
		Assert.NotNull(Kit.Shown("ResetPage"));
		Kit.Do("tap ResetNo", "wait 2");
		Assert.Null(Kit.Shown("ResetPage"));
		Assert.Null(Kit.Shown("NewRankPaper/Paper"));

		// At rank 5 with 5000000 earned, promotion to rank 6 finishes the game and stocks 5
		// Continue bonuses. After the reset, the title plays the credits, clears justFinishedGame,
		// opens the profile page, then the magazine headline. Escape returns to a night title.
		Kit.Boot(save: Kit.Save(() =>
		{
			Profile.rank = 5;
			Profile.moneyEarned = 5000000;
		}));
		Kit.Do("wait 2", "tap ProfileButton", "wait 2", "tap AcceptPromotion", "wait 1");
		Assert.Equal(6, Profile.rank);
		Assert.True(Profile.justFinishedGame);
		Assert.Equal(5, Profile.bonuses[(int)Bonus.Continue]);
		Assert.Contains("[scene] TitleScene", Kit.Do("tap Reset", "tap ResetYes", "wait 3"));
		Kit.Do("wait 1");
		Assert.Contains("credits-music", Kit.Sounds());
		Kit.Do("wait 7");
		Assert.False(Profile.justFinishedGame);
		Assert.Equal("ProfilePage", Kit.Find<Shop>().activePage.name);
		Kit.Do("wait 3");
		Assert.Equal("The new Chairman!", Kit.Text("MagazinePage/Headline"));
		Assert.Contains("[scene] TitleScene", Kit.Do("key escape", "wait 10"));
		Assert.Contains("theme-night", Kit.Sounds());
	}

	[Fact]
	public void Job21_BestScoreIsPostedAndAchievementsLoadedThroughTheSignedInPlatform()
	{
		Kit.ToGame();
		// The achievements are read right after the call, so the callback must run before
		// LoadAchievements returns. Their ids must match the manager's list.
		Assert.True(Game.connectedToGameCenter);
		IAchievement[] achievements = null;
		Social.LoadAchievements(loaded => achievements = loaded);
		Assert.Equal(achievements.Select(a => a.id), Singleton<LeaderboardsManager>.Instance.achievementsID);
		// Three right cards make at least 3000, posted when the day ends. scoreForLeaderBoard
		// reads 0 afterwards.
		for (int i = 0; i < 3; i++)
			Kit.Swipe(true);
		Kit.Do("tap QuitDay", "wait 8");
		Assert.Equal(0, Game.scoreForLeaderBoard);
		IScore[] scores = null;
		Social.LoadScores("YOUR_ANDROID_LEADERBOARD_ID", loaded => scores = loaded);
		Assert.True(scores.Single().value >= 3000);

		// A hand-made GameCenterManager with its own ids must authenticate, report a score and
		// record 40 percent progress that reads back through Social.
		GameCenterManager gameCenter = new GameObject("GameCenter").AddComponent<GameCenterManager>();
		gameCenter.leaderboardID = "job21";
		gameCenter.Initialize();
		Assert.True(gameCenter.IsUserAuthenticated());
		bool reported = false;
		gameCenter.ReportScore(4200, "job21", success => reported = success);
		Assert.True(reported);
		Assert.True(gameCenter.AddAchievementProgress("job21-achievement", 40));
		Social.LoadAchievements(loaded => achievements = loaded);
		Assert.Equal(40, achievements.Single(a => a.id == "job21-achievement").percentCompleted);
	}

	[Fact]
	public void Job22_PlayerDataKeepsProfilesAndValuesAcrossRunsAndRunsThePlayerExample()
	{
		string folder = Kit.Boot();
		// First run from no save: make profile 1, start, then change the tie and HappierGameOver
		// before running PlayerExample.
		Kit.Do("wait 3", "tap Profile1", "wait 2", "tap StartFirstDay", "wait 4", "tap OptionsButton", "wait 2", "tap Tie", "tap HappierGameOver");
		int id = PlayerData.currentSaveSlotID;
		PlayerExample sample = new GameObject("Sample").AddComponent<PlayerExample>();
		// Disabling and enabling runs the component's enable path a second time. After 2.5 s
		// playTime has grown by 2 whole seconds.
		sample.enabled = false;
		sample.enabled = true;
		int time = PlayerExample.playTime;
		Kit.Do("wait 2.5");
		Assert.Equal(time + 2, PlayerExample.playTime);
		// After two end scores the high score keeps 500, and lastScores lists the newer score
		// first.
		PlayerExample.endGameScore = 500;
		PlayerExample.endGameScore = 300;
		Assert.Equal(500, PlayerExample.highScore);
		Assert.Equal(new[] { 300, 500 }, PlayerExample.lastScores);
		Assert.Contains("[quit]", Kit.Do("tap Close", "wait 2", "key escape", "wait 2"));

		// Booting again from the same folder must bring back the slot, the options and the
		// example's values.
		Kit.Boot(folder);
		Kit.Do("wait 2");
		Assert.Equal(id, PlayerData.currentSaveSlotID);
		Assert.Equal(1, Profile.tieIndex);
		Assert.True(Options.happierGameOver);
		Assert.Equal(500, PlayerExample.highScore);
		Assert.Equal(new[] { 300, 500 }, PlayerExample.lastScores);
		Kit.Do("tap ProfilesButton", "wait 2");
		Assert.Equal("rank 1", Kit.Text("Profile1/Rank"));
	}

	[Fact]
	public void Job23_A10SaveIsUpdatedIntoAProfile()
	{
		// The save writes only old-format keys and no profile. Boot must turn them into one
		// current slot stamped with the current version.
		Kit.Boot(save: () =>
		{
			PlayerPrefs.SetInt("PlayerRank", 3);
			PlayerPrefs.SetInt("TotalMoneyEarned", 150000);
			PlayerPrefs.SetInt("TotalMoneySpent", 20000);
			PlayerPrefs.SetInt("SpeedBonusCount", 2);
			PlayerPrefs.SetInt("ContinueBonusCount", 1);
			PlayerPrefs.SetInt("NumberOfDeath", 4);
			PlayerPrefs.SetInt("DisplayTutorialNextTime", 0);
			PlayerPrefs.SetInt("BestChairmanScore", 12);
			PlayerPrefs.SetInt("TotalNumberOfDeath", 8);
			PlayerPrefs.SetFloat("TotalCorrectCardsRates", 6f);
			PlayerPrefs.SetInt("BestSpeedLevel", 6);
		});
		Kit.Do("wait 3");
		Assert.Equal(Presets.version, Game.version);
		Assert.Equal(1, PlayerData.NumberOfSaveSlots());
		Assert.Equal(12, Best.plays);
		Assert.Equal(PlayerData.saveSlotsIDs[0], PlayerData.currentSaveSlotID);
		Assert.Equal(3, Profile.rank);
		Assert.Equal(150000, Profile.moneyEarned);
		// Available money is 150000 earned less 20000 spent. The bonus array expects the 2 speed
		// bonuses first and the 1 continue bonus fifth.
		Assert.Equal(130000, Profile.availableMoney);
		Assert.Equal(new[] { 2, 0, 0, 0, 1 }, Profile.bonuses.Take(5));
		Assert.Equal(6, Stats.maxReachedLevel);
		Assert.Equal(new[] { 0.75f }, Stats.Efficiency.floatValues);
	}

	[Fact]
	public void Job24_SceneHelpersDoTheirEffectOnTheirObjects()
	{
		// The tablet screen size is set for the boot inside Helpers and cleared in finally, so the
		// next test boots with the default screen.
		System.Environment.SetEnvironmentVariable("UNITY_SCREEN", "1536x2048");
		try
		{
			Helpers();
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("UNITY_SCREEN", null);
		}
	}

	// On a tablet's screen, where the screen-shaped helpers scale.
	static void Helpers()
	{
		Kit.Boot(save: Kit.Save(() =>
		{
			Options.displayTutorial = false;
			Options.colorBlindMode = true;
			Options.happierGameOver = true;
			Stats.maxReachedLevel = 11;
		}));
		Kit.Do("wait 2");
		// At 1536x2048 the camera is expected to use 150 pixels per meter.
		Assert.Equal(150, Camera.main.GetComponent<tk2dCamera>().CameraSettings.orthographicPixelsPerMeter);
		SpriteRenderer parent = Helper<SpriteRenderer>("Parent", null);
		SpriteRenderer child = Helper<SpriteRenderer>("Child", parent.transform);
		// The GlobalTint's alpha reaches the child: 0.5 halves its alpha, and 0 deactivates it.
		GlobalTint tint = parent.gameObject.AddComponent<GlobalTint>();
		tint.tint = new Color(1, 1, 1, 0.5f);
		Assert.Equal(0.5f, child.color.a, 3);
		tint.tint = new Color(1, 1, 1, 0);
		Assert.False(child.gameObject.activeSelf);

		Entity walker = Helper<Entity>("Walker", null);
		// The shadow is added while inactive, so its fields are set before its enable-time code
		// runs on activation. The asserts expect 1.234 and 2.345 − 0.5 = 1.845 to come out as 1.2
		// and 1.8.
		walker.transform.position = new Vector3(1.234f, 2.345f, 0);
		GameObject shadowObject = new GameObject("Shadow");
		shadowObject.SetActive(false);
		shadowObject.transform.SetParent(walker.transform);
		SpriteAnim shadow = shadowObject.AddComponent<SpriteAnim>();
		shadow.pixelWide = 0.1f;
		shadow.pixelOffset = new Vector2(0, -0.5f);
		shadowObject.SetActive(true);
		Assert.Equal(1.2f, shadow.transform.position.x, 3);
		Assert.Equal(1.8f, shadow.transform.position.y, 3);

		// The trader's own renderer is off and its tk2d child is shown. A sprite set on the
		// renderer reaches the child's sprite name within 0.1 s.
		SpriteRenderer trader = Kit.Shown("Trader").GetComponent<SpriteRenderer>();
		Assert.False(trader.enabled);
		Assert.True(Kit.Shown("Trader/TraderSprite").GetComponent<MeshRenderer>().enabled);
		trader.sprite = SceneKit.BlankSprite("walk-2");
		Kit.Do("wait 0.1");
		Assert.Equal("walk-2", Kit.Shown("Trader/TraderSprite").GetComponent<tk2dSprite>().CurrentSprite.name);

		tk2dTextMesh label = Helper<tk2dTextMesh>("Label", null);
		label.text = "Hello";
		// The anim helper passes its colour to the text mesh. TextMeshAnim empties the text and
		// types it back at 0.1 s a letter: 1 to 4 letters after 0.3 s, all 5 after 1.3 s.
		label.gameObject.AddComponent<tk2dTextMeshAnimHelper>().color = Color.red;
		Assert.Equal(Color.red, label.color);
		label.gameObject.AddComponent<TextMeshAnim>().timeBetweenLetters = 0.1f;
		Assert.Equal("", label.text);
		Kit.Do("wait 0.3");
		Assert.InRange(label.text.Length, 1, 4);
		Kit.Do("wait 1");
		Assert.Equal("Hello", label.text);

		MeshRenderer blinking = Helper<MeshRenderer>("Blinking", null);
		blinking.gameObject.AddComponent<Blink>();
		int changes = 0;
		// 60 steps of 0.034 s, about 2 s, must see the renderer toggle 3 to 5 times.
		for (int i = 0; i < 60; i++)
		{
			bool shown = blinking.enabled;
			Kit.Do("wait 0.034");
			changes += shown != blinking.enabled ? 1 : 0;
		}
		Assert.InRange(changes, 3, 5);

		Move move = Helper<Move>("Cloud", null);
		move.direction = new Vector3(1, 0, 0);
		move.speed = 2;
		SimpleMovement movement = Helper<SimpleMovement>("Paper", null);
		movement.movementCurve = AnimationCurve.Linear(0, 0, 1, 1);
		movement.endPosition = new Vector3(0, 3, 0);
		bool arrived = false;
		// Over 1 s the cloud moves 2 along x at speed 2, and the paper runs its linear curve to y
		// = 3 and calls back. MoveOut deactivates it at the end of its run.
		movement.MoveIn(() => arrived = true);
		Kit.Do("wait 1");
		Assert.Equal(2, move.transform.position.x, 1);
		Assert.True(arrived);
		Assert.Equal(3, movement.transform.localPosition.y, 3);
		movement.MoveOut();
		Kit.Do("wait 1");
		Assert.False(movement.gameObject.activeSelf);

		GameObject gainObject = new GameObject("Gain");
		gainObject.AddComponent<SimpleMovement>().movementCurve = AnimationCurve.Linear(0, 0, 1, 1);
		GainDisplay gain = gainObject.AddComponent<GainDisplay>();
		gain.simpleMovement = gainObject.GetComponent<SimpleMovement>();
		gain.fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
		gain.textMesh = Helper<tk2dTextMesh>("GainText", gainObject.transform);
		gain.textMeshColor = Helper<tk2dTextMesh>("GainColor", gainObject.transform);
		// The gain text reads -$500 with two trailing spaces. 0.5 s into its rise y is between 0.2
		// and 0.3, and 1.1 s in the object is destroyed, which Unity's bool conversion reports as
		// false.
		gain.SetGainAmount(gain.MoneyToString(-500));
		gain.StartMovingIn(Vector3.zero);
		Assert.Equal("-$500  ", gain.textMesh.text);
		Kit.Do("wait 0.5");
		Assert.InRange(gain.transform.position.y, 0.2f, 0.3f);
		Kit.Do("wait 0.6");
		Assert.False(gainObject);

		Transform offset = Helper<Transform>("Offset", null);
		offset.localPosition = new Vector3(0, 5, 0);
		GameObject adjusted = new GameObject("Adjusted");
		adjusted.SetActive(false);
		// Added while inactive, the ScreenAdjustment resets its offset's local position to zero on
		// activation.
		ScreenAdjustment adjustment = adjusted.AddComponent<ScreenAdjustment>();
		adjustment.offset = offset;
		adjusted.SetActive(true);
		Assert.Equal(Vector3.zero, offset.localPosition);

		SpriteRenderer stock = Helper<SpriteRenderer>("Stock", null);
		stock.sprite = SceneKit.BlankSprite("stock");
		stock.gameObject.SetActive(false);
		// In colour-blind mode, activation swaps the stock to its colorblindness sprite and turns
		// its graph black.
		ColorBlindnessStock blind = stock.gameObject.AddComponent<ColorBlindnessStock>();
		blind.colorblindnessCard = SceneKit.BlankSprite("stock_colorblindness");
		blind.graph = Helper<SpriteRenderer>("Graph", stock.transform);
		stock.gameObject.SetActive(true);
		Assert.Equal("stock_colorblindness", stock.sprite.name);
		Assert.Equal(Color.black, blind.graph.color);

		SpriteRenderer window = Helper<SpriteRenderer>("Window", null);
		window.gameObject.SetActive(false);
		// The only x position, 7, is used, and the window's renderer is turned off.
		window.gameObject.AddComponent<BrokenWindow>().xPositions = new[] { 7f };
		window.gameObject.SetActive(true);
		Assert.Equal(7, window.transform.position.x);
		Assert.False(window.enabled);

		tk2dTextMesh device = Helper<tk2dTextMesh>("Device", null);
		device.gameObject.SetActive(false);
		// The label is expected to take the Android name when activated.
		SwitchNamePerDevice switcher = device.gameObject.AddComponent<SwitchNamePerDevice>();
		switcher.label = device;
		switcher.androidLabel = "Google Play";
		device.gameObject.SetActive(true);
		Assert.Equal("Google Play", device.text);

		string photo = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "JPG", "helper-photo.png");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(photo));
		System.IO.File.WriteAllBytes(photo, new Texture2D(8, 8).EncodeToPNG());
		SpriteRenderer picture = Helper<SpriteRenderer>("Picture", null);
		picture.sprite = SceneKit.BlankSprite("placeholder");
		picture.gameObject.SetActive(false);
		picture.gameObject.AddComponent<SpriteJPG>().imagePath = "JPG/helper-photo";
		picture.gameObject.SetActive(true);
		// The file is deleted before the asserts, so the image must have been read during
		// SetActive(true). The picture then holds the 8-pixel texture at half scale.
		System.IO.File.Delete(photo);
		Assert.Equal(8, picture.sprite.texture.width);
		Assert.Equal(0.5f, picture.transform.localScale.x, 3);

		tk2dTextMesh level = Helper<tk2dTextMesh>("Level", null);
		level.gameObject.SetActive(false);
		// With maxReachedLevel 11 from the save the label reads +3. Setting 8 clears it with no
		// new activation, so the label follows the value as it changes.
		level.gameObject.AddComponent<DisplayLevelOffset>().offset = level;
		level.gameObject.SetActive(true);
		Assert.Equal("+3", level.text);
		Stats.maxReachedLevel = 8;
		Assert.Equal("", level.text);

		// After a day starts on the tablet screen, the pile and the bonuses are scaled to 0.9.
		// Pausing the application disables the bonus effect's renderer, and resuming enables it.
		Kit.Do("tap Start", "wait 8");
		Assert.Equal(0.9f, Kit.Find<CardsPileScale>().transform.localScale.x, 3);
		Assert.Equal(0.9f, Kit.Shown("Bonuses").transform.localScale.x, 3);
		SpriteRenderer effect = Helper<SpriteRenderer>("Effect", null);
		effect.gameObject.AddComponent<BonusScreenEffectHandler>();
		EngineHost.PauseApplication(true);
		Assert.False(effect.enabled);
		EngineHost.PauseApplication(false);
		Assert.True(effect.enabled);
	}

	// A new object holding a component of type T, under parent.
	static T Helper<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		// GetComponent comes first because every GameObject already has a Transform, which
		// AddComponent cannot add a second time. SetParent with false keeps the local values, and
		// a null parent leaves the object at the root.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
