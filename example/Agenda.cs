// The agenda of the title and end scenes: the Shop menu (a GameMenu) with all its pages, page buttons and confirmation.
using UnityEngine;
using static SceneKit;

class Agenda
{
	// The page buttons have none of the listed types: a value outside the enum turns to their page.
	const GameMenuButton.ButtonType PageButton = (GameMenuButton.ButtonType)2;

	/// <summary>
	/// The Shop that every page, tab, shop item and confirmation button below is wired to; EndScene
	/// hands this same object to its handler as both agenda and shop.
	/// </summary>
	public Shop menu;
	/// <summary>
	/// Kept as fields because later steps read them: ProfilesPage needs profilePage, RatingPage
	/// receives the feedback page, and EndScene reads ratingPage.
	/// </summary>
	public GameObject firstPage, profilesPage, profilePage, ratingPage;
	public ProfilePageHandler profileHandler;
	/// <summary>
	/// Set by NewsPage; EndScene passes it to TitleScene.WebUpdate once the agenda is built.
	/// </summary>
	public SpriteRenderer newsBanner;

	Transform root;
	/// <summary>
	/// Y of the next tab. Tab lowers it by 0.9 after each use, so the tabs fall at 4.2, 3.3, 2.4,
	/// 1.5, 0.6, -0.3, -1.2 and -2.1. The close tab, made ninth, gets -3.0 and is then moved to the
	/// top corner.
	/// </summary>
	float tabY = 4.2f;

	// sceneAnimator: the scene's animator (its LoadSceneTouchButton loads scenes after a fade-out).
	// titleInit and startButton: the title scene's, for the first day's button (null elsewhere).
	public Agenda(Animator sceneAnimator, EndGameMagazine magazine, TitleSceneInit titleInit, LoadSceneTouchButton startButton)
	{
		GameObject go = SceneKit.Make("Agenda", null, 0, 0, -1);
		root = go.transform;
		menu = Add<Shop>(go);
		// Clip events come in triples of clip, event and seconds. Opening plays MoveIn at 0.1 s
		// and two events at 0.6 s. Closing and shrinking both end in OnAgendaIsClosed, after 0.6 s
		// and 1 s.
		menu.animator = Anim(go, "OpenAgenda", "MoveIn", 0.1f, "OpenAgenda", "OnAgendaHasOpened", 0.6f, "OpenAgenda", "OnMakeMenuButtonAppear", 0.6f,
			"CloseAgenda", "OnAgendaIsClosed", 0.6f, "ShrinkAgenda", "OnAgendaIsClosed", 1f);
		menu.boxCollider = Collider(go, 6.4f, 11.4f);
		menu.sounds = Clips("agenda-open", "agenda-open-and-flip", "page-turn", "pages-flip-two", "pages-flip-many", "pages-flip-lots",
			"profile-selected", "agenda-close", "agenda-flip-and-close", "agenda-flip-close-shrink");
		menu.googleStoreLink = "market://details?id=com.example.cardgame";
		AgendaAnim anim = Add<AgendaAnim>(go);
		anim.agenda = menu;
		// ResetButton loads the title through these two (the agenda moves out); the opening clip's MoveIn lifts it a little.
		LoadSceneTouchButton reload = Add<LoadSceneTouchButton>(go);
		reload.loadSceneOnTouch = false;
		reload.sceneToLoadName = "TitleScene";
		reload.sceneAnimator = sceneAnimator;
		SimpleMovement move = Add<SimpleMovement>(go);
		move.startPosition = new Vector3(0, -0.5f, -1);
		// The end is wherever Make placed the agenda, and the move starts from (0, -0.5, -1).
		move.endPosition = go.transform.localPosition;

		Renderer(SceneKit.Make("Back", root), "agenda-back");
		Button<AgendaCover>("Cover", root, "Agenda", -2.2f, -4.9f, 1.6f, 0.8f).agenda = menu;

		// Page appends each page to menu.menuPages, so the order of these calls is the list's
		// order. That order is first, profiles, profile, statistics, shop, options, news,
		// feedback, rating, coffee, waiting, thanks.
		firstPage = Page<PageTurn>("FirstPage").gameObject;
		Text("Title", firstPage.transform, "Agenda", 0, 3);
		Display("Profile", firstPage.transform, "Game", "CurrentSaveSlotID", "Profile #{0}", 0, 2.5f);
		Display("Money", firstPage.transform, "Profile", "AvailableMoney", "Money: ${0}", 0, 2);
		menu.firstPage = firstPage;

		// The profiles page is made here so that it comes second in menuPages. It is filled last,
		// by ProfilesPage, because that step reads the profilePage field that ProfilePage sets.
		ProfilesList profiles = Page<ProfilesList>("ProfilesPage");
		profilesPage = profiles.gameObject;
		ProfilePage(magazine, titleInit, startButton);
		// Must follow ProfilePage: it hands its statistics button to every ResetButton that
		// ProfilePage made.
		StatisticsPage();
		ShopPage();
		OptionsPage();
		NewsPage();
		FeedbackPage feedback = FeedbackPage();
		// Needs the feedback page made just before, as the target of its "Write to us" button.
		RatingPage(feedback.gameObject);
		CoffeePage();
		ProfilesPage(profiles);

		// The page buttons, beside the pages.
		Tab("ProfilesButton", "Profiles", profilesPage);
		Tab("ProfileButton", "Profile", profilePage);
		foreach (string page in new[] { "Statistics", "Shop", "Options", "News", "Feedback", "Coffee" })
		{
			// Each page is found by name, so every name here plus "Page" must match the name given
			// to a Page call. Renaming a page without its entry here breaks the lookup.
			GameMenuButton tab = Tab(page + "Button", page, Child(root, page + "Page").gameObject);
			// Only the news tab carries the unread count, shown just under its label.
			if (page == "News")
				Display("Unread", tab.transform, "Game", "UnreadNews", "unread: {0}", 0, -0.3f);
		}

		// The close tab turns to the first page, the one the closed agenda shows. It is moved out
		// of the tab column to the top corner.
		GameMenuButton close = Tab("Close", "Close", firstPage);
		close.transform.localPosition = new Vector3(2.4f, 5.2f, -0.5f);
		// One animator serves both the Shop's close button and AgendaAnim's menu button.
		menu.closeButton = anim.menuButton = Anim(close.gameObject);
		menu.buttons.Add(close.gameObject);
		close.gameObject.SetActive(false);

		// At z -2 the panel lies in front of the pages and of the tabs at -0.5.
		GameObject confirmation = SceneKit.Make("Confirmation", root, 0, -1, -2);
		Renderer(confirmation, "confirmation-panel");
		menu.confirmation = confirmation;
		menu.confirmationIcon = Renderer(SceneKit.Make("ConfirmIcon", confirmation.transform, 0, 0.6f));
		ConfirmationButton yes = Button<ConfirmationButton>("Yes", confirmation.transform, "Yes", -0.8f, -0.5f);
		yes.menu = menu;
		// Only Yes sets answer; No is given just the menu.
		yes.answer = true;
		Button<ConfirmationButton>("No", confirmation.transform, "No", 0.8f, -0.5f).menu = menu;
		confirmation.SetActive(false);

		// As the closed agenda is saved: only the first page's content is shown.
		foreach (GameObject page in menu.menuPages)
			if (page != firstPage)
				foreach (Transform child in page.transform)
					child.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every page sits at (0.2, 0) under the agenda and points back at the menu. The order of calls
	/// here decides its place in menuPages.
	/// </summary>
	T Page<T>(string name) where T : PageTurn
	{
		T page = Make<T>(name, root, 0.2f, 0);
		page.menu = menu;
		menu.menuPages.Add(page.gameObject);
		return page;
	}

	/// <summary>
	/// Button takes no z, so the position is set again to put the tab at z -0.5, in front of the
	/// pages. PageButton makes a touch turn to targetPage.
	/// </summary>
	GameMenuButton Tab(string name, string label, GameObject page)
	{
		GameMenuButton tab = Button<GameMenuButton>(name, root, label, 2.9f, tabY, 0.8f, 0.7f);
		tab.transform.localPosition = new Vector3(2.9f, tabY, -0.5f);
		tabY -= 0.9f;
		tab.menu = menu;
		tab.type = PageButton;
		tab.targetPage = page;
		return tab;
	}

	void ProfilesPage(ProfilesList list)
	{
		Transform page = list.transform;
		list.agenda = menu;
		list.profilePage = profilePage;
		list.selectSound = Clip("profile-select");
		list.confirmCreateIcon = BlankSprite("confirm-create");
		list.confirmLoadIcon = BlankSprite("confirm-load");
		list.confirmRemoveIcon = BlankSprite("confirm-remove");
		list.confirmGoodColor = new Color(0, 1, 0);
		list.confirmBadColor = new Color(1, 0, 0);
		// One button per save slot, at y 2.5, 1.0 and -0.5. saveSlotIndex counts from 0 while the
		// label counts from 1.
		for (int i = 0; i < 3; i++)
		{
			SelectProfileButton button = Button<SelectProfileButton>("Profile" + (i + 1), page, "Slot " + (i + 1), 0, 2.5f - 1.5f * i, 4, 1.2f);
			button.profilesList = list;
			button.saveSlotIndex = i;
			// The State 2 clip's OnProfileRemove event at 0.5 s goes to ProfileButtonClip, which
			// passes it on to the list.
			Anim(button.gameObject).AddClipEvent("State", 2, "OnProfileRemove", 0.5f);
			Add<ProfileButtonClip>(button.gameObject).list = list;
			Display("Rank", button.transform, "Profile", "Rank", "rank {0}", -1, -0.3f);
			Display("Money", button.transform, "Profile", "MoneyEarned", "earned ${0}", 1, -0.3f);
			list.profilesButtons.Add(button.gameObject);
		}
	}

	void ProfilePage(EndGameMagazine magazine, TitleSceneInit titleInit, LoadSceneTouchButton startButton)
	{
		PageTurn page = Page<PageTurn>("ProfilePage");
		profilePage = page.gameObject;
		Transform t = page.transform;
		profileHandler = Add<ProfilePageHandler>(profilePage);
		profileHandler.magazine = magazine;
		// The Stamp clip's event at 1.5 s is set on the page that also holds ProfilePageHandler.
		Anim(profilePage, "Stamp", "OnStampAnimationEnded", 1.5f);
		Display("Rank", t, "Profile", "Rank", "Rank {0}", 0, 3.5f);
		Display("Profile", t, "Game", "CurrentSaveSlotID", "Profile #{0}", 0, 4);
		Display("MoneyEarned", t, "Profile", "MoneyEarned", "Earned: ${0}", 0, 3);
		Display("NextPromotion", t, "Profile", "NextPromotionLimit", "Next rank at: ${0}", 0, 2.5f);
		Display("HighScore", t, "Profile", "HighScore", "Best day: ${0}", 0, 2);

		// The rank picture is a sprite given a 1.2 square collider for touches. It zooms to the
		// middle, at z -1, at twice its size.
		TouchToZoomButton zoom = Add<TouchToZoomButton>(Sprite("RankPicture", t, "rank-picture", -1.2f, 0.8f).gameObject);
		Collider(zoom.gameObject, 1.2f, 1.2f);
		zoom.menu = menu;
		zoom.zoomPosition = new Vector3(0, 0, -1);
		zoom.zoomScale = new Vector3(2, 2, 1);
		// Held by a frame so that the page hides it with the frame; ProfilePageHandler shows it when a promotion is due.
		Transform frame = SceneKit.Make("PromotionFrame", t, 1.2f, 0.8f).transform;
		AcceptPromotionButton accept = Button<AcceptPromotionButton>("AcceptPromotion", frame, "Accept promotion", 0, 0, 1.8f, 0.8f);
		accept.profile = profileHandler;
		accept.zoomButton = zoom;
		accept.newRankJingle = Clip("new-rank-jingle", 2);
		profileHandler.acceptPromotionButton = accept.gameObject;

		// Only the title scene passes titleInit. EndScene passes null, so its profile page has no
		// start button.
		if (titleInit != null)
		{
			StartFirstDayButton start = Button<StartFirstDayButton>("StartFirstDay", t, "Start the day", 0, -1, 2.4f, 0.8f);
			start.agenda = menu;
			start.titleScene = titleInit;
			start.gameScene = startButton;
		}

		NewRankTutorial tutorial = Add<NewRankTutorial>(SceneKit.Make("NewRankPaper", t, 0, -2.5f));
		tutorial.paper = Text("Paper", tutorial.transform, "New rank! Start over?").gameObject;
		tutorial.resetPage = SceneKit.Make("ResetPage", tutorial.transform, 0, -0.8f);
		// The paper holds the open button; the yes and no buttons sit on resetPage. The three
		// differ only by their flags, and the no button has neither.
		ResetButton open = Button<ResetButton>("Reset", tutorial.paper.transform, "Reset", 0, -0.5f);
		open.isOpenButton = true;
		ResetButton yes = Button<ResetButton>("ResetYes", tutorial.resetPage.transform, "Reset: yes", -0.8f, 0);
		yes.isYesButton = true;
		ResetButton no = Button<ResetButton>("ResetNo", tutorial.resetPage.transform, "Reset: no", 0.8f, 0);
		foreach (ResetButton button in new[] { open, yes, no })
		{
			button.newRankPage = tutorial;
			button.shop = menu;
		}
		tutorial.resetPage.SetActive(false);
	}

	void StatisticsPage()
	{
		PageTurn page = Page<PageTurn>("StatisticsPage");
		ShowStatisticsButton stats = Add<ShowStatisticsButton>(page.gameObject);
		stats.statistics = SceneKit.Make("Statistics", page.transform);
		Transform t = stats.statistics.transform;
		Display("TotalPlays", t, "Stats", "TotalPlays", "Days played: {0}", 0, 3);
		Display("MaxReachedLevel", t, "Stats", "MaxReachedLevel", "Highest level: {0}", 0, 2.5f);
		Display("BestScore", t, "Best", "Score", "Best day of all: ${0}", 0, 2);
		Display("Plays", t, "Profile", "Plays", "Days this rank: {0}", 0, 1.5f);
		// Passing true includes inactive objects. This matters because the yes and no buttons sit
		// on resetPage, which ProfilePage has already deactivated.
		foreach (ResetButton button in root.GetComponentsInChildren<ResetButton>(true))
			button.statsButton = stats;
	}

	void ShopPage()
	{
		Transform page = Page<PageTurn>("ShopPage").transform;
		Display("Money", page, "Profile", "AvailableMoney", "Money: ${0}", 0, 3.5f);
		string[] names = { "Speed", "Multiplicator", "Cards", "Auto", "Continue" };
		// The loop runs one turn more than there are names, i from 0 to 5. The last turn (i == 5)
		// makes the Upgrade item.
		for (int i = 0; i <= names.Length; i++)
		{
			bool upgrade = i == names.Length;
			// Items step down one unit each, from y 2.5 for Speed to -2.5 for Upgrade.
			ShopItem item = Button<ShopItem>(upgrade ? "Upgrade" : names[i], page, upgrade ? "Upgrade" : names[i] + " bonus", 0, 2.5f - i, 3, 0.8f);
			// For the five bonus items the bonus is the index cast to Bonus; Upgrade takes
			// Bonus.Speed.
			item.bonus = upgrade ? Bonus.Speed : (Bonus)i;
			item.priceIndex = i;
			// The bonus items open one rank apart: Speed at 1, Multiplicator 2, Cards 3, Auto 4,
			// Continue 5. Upgrade opens at rank 1 with maxRank 5, while the others have maxRank 0.
			item.minRank = upgrade ? 1 : i + 1;
			item.maxRank = upgrade ? 5 : 0;
			item.isUpgrade = upgrade;
			// item.name is its object's name, so the sprites are "bonus-Speed" through
			// "bonus-Continue", and "bonus-Upgrade".
			item.icon = Renderer(item.gameObject, "bonus-" + item.name);
			item.star = Renderer(SceneKit.Make("Star", item.transform, 1.2f, 0), "star");
			item.priceTextMesh = Text("Price", item.transform, "", 1, -0.25f);
			Anim(item.gameObject);
			menu.items.Add(item);
		}
	}

	void OptionsPage()
	{
		Transform page = Page<PageTurn>("OptionsPage").transform;
		// Each option stands 0.6 below the last, from 3.5 down to 1.1.
		Option<GameOption>("Music", page, "Options", "Music", 3.5f);
		Option<GameOption>("ColorBlindMode", page, "Options", "ColorBlindMode", 2.9f);
		Option<GameOption>("DisableFX", page, "Options", "DisableFX", 2.3f);
		Option<GameOption>("HappierGameOver", page, "Options", "HappierGameOver", 1.7f);
		Option<ThemeOption>("NightTheme", page, "Profile", "Theme", 1.1f);
		TutorialOptions tutorial = Button<TutorialOptions>("Tutorial", page, "", 0, 0.5f, 3, 0.5f);
		// The label is the text mesh that Button gave the object; both of its states show the same
		// text.
		tutorial.labelTextMesh = tutorial.GetComponent<tk2dTextMesh>();
		tutorial.checkedLabel = tutorial.uncheckedLabel = "Show today's rules";
		tutorial.dragAndDrop = Add<SimpleDragAndDrop>(tutorial.gameObject);
		tutorial.dragAndDrop.canBeMovedAround = true;
		Shows(Button<TieColorButton>("Tie", page, "", 0, -0.1f, 3, 0.5f), "Profile", "TieIndex", "Tie colour: {0}");
		GameObject language = Text("Language", page, "Language", 0, -0.8f).gameObject;
		Add<UnityEngine.UI.Dropdown>(language);
		Add<I2.Loc.SetLanguageDropdown>(language);
		// An option a language of Presets.languages after the system one: unchecked, the system language again.
		foreach (string name in I2.Loc.LocalizationManager.GetAllLanguages())
		{
			// Each language's code is looked up in Presets.languages. A code not found gives -1
			// and gets no option, nor does index 0. Index 1 stands at -0.8 - 0.55 = -1.35 and
			// index 2 at -1.9, and each option stores its index as its checked value.
			int index = System.Array.IndexOf(Presets.languages, I2.Loc.LocalizationManager.GetLanguageCode(name));
			if (index > 0)
				Option<GameOption>(name, page, "Options", "Language", -0.8f - 0.55f * index).checkedValue = index;
		}
		Shows(Button<ActivateDebugMode>("DebugMode", page, "", 0, -2.5f, 2, 0.6f), "Game", "DebugMode", "v1.2.3 ({0})");
	}

	// A GameOption on a player data value that shows it: "Name: value".
	T Option<T>(string name, Transform page, string group, string property, float y) where T : GameOption
	{
		T option = Button<T>(name, page, "", 0, y, 3, 0.5f);
		// Group and property are resolved by name through PlayerDataManager. Shows reads the same
		// pair for the label, so the text follows the stored value.
		option.group = PlayerDataManager.GetGroup(group);
		option.property = PlayerDataManager.GetProperty(group, property);
		Shows(option, group, property, name + ": {0}");
		return option;
	}

	void NewsPage()
	{
		PageTurn page = Page<PageTurn>("NewsPage");
		Text("Headline", page.transform, "Cyrebex news", 0, 3.5f);
		// Kept in newsBanner for EndScene.
		newsBanner = Renderer(SceneKit.Make("Banner", page.transform, 0, 2.5f));
		CyrebexNewsPage link = Button<CyrebexNewsPage>("NewsLink", page.transform, "Read more", 0, 1, 2, 0.6f);
		link.newsPage = page;
		link.link = "http://news.example/latest";
	}

	FeedbackPage FeedbackPage()
	{
		FeedbackPage page = Page<FeedbackPage>("FeedbackPage");
		page.gameMenu = menu;
		// The ruled paper stays, so the page stays active for its coroutine.
		page.semiPermanentObjects.Add(Renderer(SceneKit.Make("RuledPaper", page.transform), "ruled-paper").gameObject);
		tk2dTextMesh text = Text("FeedbackText", page.transform, "", -2, 3);
		text.wordWrapWidth = 400;
		// The page's text renderer is a MeshRenderer added here to the text's object.
		page.textRenderer = text.gameObject.AddComponent<MeshRenderer>();
		page.textarea = Add<TextArea>(text.gameObject);
		page.textarea.textMesh = text;
		// Camera.main must exist when the agenda is built.
		page.textarea.camera = Camera.main.GetComponent<tk2dCamera>();
		page.textarea.textAreaHeight = 300;
		// Send is a GameMenuButton left with its default type.
		Button<GameMenuButton>("Send", page.transform, "Send", 0, -2.5f).menu = menu;
		return page;
	}

	void RatingPage(GameObject feedbackPage)
	{
		PageTurn page = Page<PageTurn>("RatingPage");
		ratingPage = page.gameObject;
		Transform t = page.transform;
		Display("Rating", t, "Game", "Rating", "Do you like the game? ({0}/3)", 0, 3.5f);
		for (int i = 1; i <= 3; i++)
		{
			// Stars 1 to 3 stand at x -1, 0 and 1. Each writes its number into the Game group's
			// Rating, which the heading above shows as "n/3".
			GameOption star = Button<GameOption>("Rate" + i, t, i + " star" + (i > 1 ? "s" : ""), -2 + i, 2.5f, 0.9f, 0.6f);
			star.group = PlayerDataManager.GetGroup("Game");
			star.property = Game.Get(Game.Property.Rating);
			star.checkedValue = i;
		}
		GameMenuButton rate = Button<GameMenuButton>("RateGame", t, "", 0, 1.5f, 2.4f, 0.6f);
		rate.menu = menu;
		// Its text is chosen per device by SwitchNamePerDevice.
		rate.type = GameMenuButton.ButtonType.rateButton;
		SwitchNamePerDevice label = Add<SwitchNamePerDevice>(rate.gameObject);
		label.label = rate.GetComponent<tk2dTextMesh>();
		label.iosLabel = "Rate us on the App Store";
		label.androidLabel = "Rate us on Google Play";
		GameMenuButton write = Button<GameMenuButton>("WriteToUs", t, "Write to us", 0, 0.5f, 2.4f, 0.6f);
		write.menu = menu;
		// Turns to the feedback page as a tab does, though it sits on the rating page.
		write.type = PageButton;
		write.targetPage = feedbackPage;
	}

	void CoffeePage()
	{
		// The coffee flow uses three pages, all made by Page and so all in menuPages. Only the
		// coffee page has a tab; the waiting and thanks pages are reached through its fields.
		BuyUsACoffeePage coffee = Page<BuyUsACoffeePage>("CoffeePage");
		Text("Title", coffee.transform, "Buy us a coffee?", 0, 3);
		coffee.icon = BlankSprite("coffee");
		coffee.iconColor = new Color(0.6f, 0.4f, 0.2f);
		coffee.coffeeBreak = Clip("coffee-break", 3);
		coffee.thanksJingle = Clip("thanks-jingle", 2);
		coffee.unibillError = Clip("purchase-error");
		PageTurn wait = Page<PageTurn>("WaitForPaymentPage");
		Text("Title", wait.transform, "Waiting for the payment...", 0, 3);
		coffee.WaitForPaymentPage = wait.gameObject;
		PageTurn thanks = Page<PageTurn>("ThanksPage");
		Text("Title", thanks.transform, "Thanks for the coffee!", 0, 3);
		Display("Coffees", thanks.transform, "Game", "OfferedCoffees", "Coffees offered: {0}", 0, 2.5f);
		coffee.thanksForCoffeePage = thanks.gameObject;
	}
}
