// Scene 2 "GameScene": the day at the office: intro, today's rules, the pile of cards, bonuses, continue offers and
// game over, with the fields a scene would set and the clip events its scripts wait for. Missing art is blank.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class GameScene
{
	static readonly AnimationCurve linear = AnimationCurve.Linear(0, 0, 1, 1);

	// Seconds of the clips: the intro (elevator ride), the fade-out at game over (as long as the continue countdown
	// and a little more), the game-over panel's move.
	const float IntroTime = 4f, FadeOutTime = 7f, SuicideTime = 5.5f, PanelMoveTime = 0.3f;
	const int ContinueSeconds = 5;

	public static void Build(bool demo)
	{
		GameObject managers = Make("GameManager");
		GameManager gameManager = Add<GameManager>(managers);
		gameManager.gameMode = demo ? GameManager.GameMode.Demo : GameManager.GameMode.Normal;
		gameManager.musics = new AudioClip[] { null, Clip("music-main", 60), Clip("music-a-happy-trader", 60),
			Clip("music-christmas", 60), Clip("music-hyper-caffeine", 60) };
		gameManager.gainDisplayPrefab = GainPrefab();
		if (demo)
			Add<ArtificialIntelligence>(managers);
		Make<EventManager>("EventManager");
		GameAds ads = Make<GameAds>("GameAds");
		Make<EventsCongratulation>("Congratulations");

		// The scene's animator: fade-in at load (tips shown meanwhile), fade-out to the next scene at game over.
		GameObject sceneObject = Make("Scene");
		Transform scene = sceneObject.transform;
		Collider(sceneObject, 6, 10);
		Animator sceneAnimator = Anim(sceneObject,
			"FadeIn", "OnFadeInFinished", 1f,
			"FadeIn", "OnHideTips", IntroTime,
			"FadeOutToNextScene", "OnPlaySuicideSound", SuicideTime,
			"FadeOutToNextScene", "OnFadeOutFinished", FadeOutTime,
			"BackButtonPressed", "OnLoadScene", 1f);
		GameSceneAnimatorHandler handler = Add<GameSceneAnimatorHandler>(sceneObject);
		handler.sceneToLoadName = "EndScene";
		handler.traderSuicideSound = Clip("trader-suicide", 2);
		handler.elevatorSound = Clip("elevator", 3);
		handler.gameAds = ads;
		sceneAnimator.SetTrigger("FadeIn");

		// A touch anywhere (in front of the cards, behind the buttons) skips the intro or the game over, ends the demo.
		GameObject tapZone = Make("TapZone", scene, 0, 0, -1);
		Collider(tapZone, 6, 10);
		Add<FullScreenTouchHandler>(tapZone).touchHandler = handler;

		// "Tap to skip": shown by the tips, by the game over panel.
		tk2dTextMesh skip = Text("Skip", scene, "Tap to skip", 0, -4.4f);
		Add<MeshRenderer>(skip.gameObject);
		Add<Blink>(skip.gameObject).hiddenDuration = 0.3f;
		skip.gameObject.SetActive(false);
		handler.skip = skip.gameObject;

		DeskLightScreen deskLight;
		OfficeAmbient ambient = BuildOffice(scene, handler, out deskLight);
		BuildTips(scene, handler);
		CardsGenerator generator = BuildPile(scene);

		// After enough right cards in a row, cards turn gold and go by themselves, then the pile is cleared.
		GoldBonus gold = Make<GoldBonus>("GoldBonus", scene);
		gold.tranformSound = Clip("gold-transform");
		gold.deskLightScreen = deskLight;
		gold.minCorrectCardsBeforeGold = new List<int> { 15, 25, 40 };

		gameManager.todayRulesPanel = BuildRules(scene, generator);
		gameManager.specialRulesPanel = BuildSocietiesList(scene);
		GameOverDisplay gameOver = BuildGameOver(scene, skip.gameObject);
		BuildHud(scene, handler);
		BuildBonuses(scene, handler, ads, gameOver, ambient);
	}

	static OfficeAmbient BuildOffice(Transform scene, GameSceneAnimatorHandler handler, out DeskLightScreen deskLight)
	{
		// The office and its cut scene: the intro's clip says when Frank has finished waiting and when it is over; a
		// skip runs it at the "Speed" parameter (100).
		GameObject office = Make("Office", scene, 0, 0, 5);
		Renderer(office, "office");
		Animator officeAnimator = Anim(office, "Intro", "OnFinishedWaiting", IntroTime - 1, "Intro", "OnIntroductionFinished", IntroTime);
		officeAnimator.speedParameter = "Speed";
		handler.officeAnimator = officeAnimator;
		CutSceneManager cutScene = Add<CutSceneManager>(office);
		OfficeAmbient ambient = Add<OfficeAmbient>(office);
		ambient.ambientSound = Add<AudioSource>(office);
		ambient.ambientSound.clip = Clip("office-ambient", 30);

		// Long screens show the window a little lower.
		GameObject screenOffset = Make("ScreenOffset", office.transform);
		Add<ScreenAdjustment>(office).offset = screenOffset.transform;
		GameObject window = Make("Window", screenOffset.transform, 0, 3);
		Renderer(window, "window");
		GameObject broken = Make("BrokenWindow", window.transform);
		Renderer(broken, "broken-window");
		Add<BrokenWindow>(broken).xPositions = new float[] { -1.5f, 0f, 1.5f };
		GameObject cloud = Make("Cloud", window.transform, -2, 0.5f);
		Renderer(cloud, "cloud");
		Move move = Add<Move>(cloud);
		move.direction = new Vector3(1, 0, 0);
		move.speed = 0.05f;

		// Frank, the trader at the next desk: hidden by a skip until the cut scene has finished waiting.
		GameObject frank = Make("Frank", office.transform, -1.6f, -2.5f);
		SpriteRenderer frankRenderer = Renderer(frank, "frank");
		Entity entity = Add<Entity>(frank);
		entity.moveFrameRate = 4;
		handler.frank = cutScene.frank = frankRenderer;
		handler.frankAnimator = Anim(frank);
		SpriteAnim frankShadow = Add<SpriteAnim>(Make("FrankShadow", frank.transform, 0, -0.6f));
		frankShadow.pixelWide = 0.015f;
		frankShadow.pixelOffset = new Vector2(0, -0.6f);
		Renderer(frankShadow.gameObject, "frank-shadow");

		GameObject stock = Make("StockScreen", office.transform, 1.6f, 1.2f);
		Renderer(stock, "stock-screen");
		ColorBlindnessStock stockScreen = Add<ColorBlindnessStock>(stock);
		stockScreen.colorblindnessCard = BlankSprite("stock-screen_colorblindness");
		stockScreen.graph = Renderer(Make("Graph", stock.transform), "stock-graph");

		GameObject light = Make("DeskLight", office.transform, 0, -1);
		Renderer(light).color = Color.clear;
		deskLight = Add<DeskLightScreen>(light);
		officeAnimator.SetTrigger("Intro");
		return ambient;
	}

	static void BuildTips(Transform scene, GameSceneAnimatorHandler handler)
	{
		GameObject tips = Make("Tips", scene, 0, 2.6f, -0.5f);
		// The tips go when their text is hidden at the end of the intro, and "tap to skip" with them.
		tk2dTextMesh tipText = Text("TipText", tips.transform);
		tipText.wordWrapWidth = 400;
		TipsManager manager = Add<TipsManager>(tipText.gameObject);
		manager.skip = handler.skip;
		manager.tipsTextMesh = handler.tipsTextMesh = tipText;
		handler.passTextMesh = Text("PassText", tips.transform, "While the elevator goes up...", 0, -0.8f);
		Add<tk2dTextMeshAnimHelper>(handler.passTextMesh.gameObject).color = Color.white;
	}

	static CardsGenerator BuildPile(Transform scene)
	{
		GameObject pile = Make("Pile", scene, 0, -0.8f);
		Add<CardsPileScale>(pile);
		GameObject cards = Make("Cards", pile.transform);
		CardsManager manager = Add<CardsManager>(cards);
		manager.cardGenerationCurve = linear;
		CardsGenerator generator = Add<CardsGenerator>(cards);
		generator.cardsParent = Make("CardsParent", cards.transform).transform;
		generator.cardTemplate = CardTemplate("Card", false);
		generator.reportCardTemplate = CardTemplate("ReportCard", true);
		generator.numberOfPositiveArrows = generator.numberOfNegativeArrows = 3;
		generator.positiveArrowsPrefix = "arrow-positive-";
		generator.negativeArrowsPrefix = "arrow-negative-";
		generator.numberOfLevels = 8;
		generator.levelsPrefix = "level-";
		generator.positiveBackground = "card-green";
		generator.negativeBackground = "card-red";
		generator.tipsBackground = "card-blue";
		generator.goldBackground = "card-gold";
		// Gold cards show their bonus; the first one's rate is 1 so that one is always chosen.
		generator.bonusNames = new string[] { "gold-bonus-money", "gold-bonus-cards", "gold-bonus-speed" };
		generator.bonusRates = new float[] { 1f, 0.3f, 0.1f };

		SocietyNameGenerator names = Add<SocietyNameGenerator>(cards);
		names.societyName = new string[] { "Northwind", "Bluepeak", "Goldfield", "Ironbridge", "Silverline", "Redrock",
			"Greenvale", "Brightstar", "Oakmont", "Stonegate", "Clearwater", "Highland", "Eastwood", "Westbrook", "Sunhill" };
		names.suffix = new string[] { "Inc.", "Corp.", "Group", "Holdings", "Ltd", "Industries", "Bank", "Energy" };
		names.forcedFirstSocietyNames = new List<string>();
		generator.societyNameGenerator = names;

		// The pile's warning light: red flashes when the pile is near its limit.
		GameObject warning = Make("PileWarning", pile.transform, 0, 2.6f);
		Renderer(warning, "pile-warning");
		TopLimitIndicator indicator = Add<TopLimitIndicator>(warning);
		indicator.tooHighColor = new Color(1, 0, 0, 0.7f);
		indicator.transitionCurve = linear;

		Add<GameOverTrigger>(Make("PileTop", pile.transform, 0, 3.2f));
		return generator;
	}

	// A news card: background, arrow (good or bad news), company, number and level; the far ones hide their details.
	static Transform CardTemplate(string name, bool report)
	{
		GameObject card = Make(name);
		Collider(card, 1.6f, 2.2f).enabled = false;
		Card c = Add<Card>(card);
		c.backgroundRenderer = SceneKit.Sprite("Background", card.transform, "card-green");
		c.glow = Renderer(Make("Glow", card.transform));
		c.arrowSpriteRenderer = SceneKit.Sprite("Arrow", card.transform, "arrow-positive-01", 0, 0.3f);
		c.textMesh = Text("Society", card.transform, "", 0, -0.5f);
		c.cardNumber = Text("Number", card.transform, "", -0.5f, 0.9f);
		c.level = SceneKit.Sprite("Level", card.transform, "level-0", 0.5f, 0.9f);
		c.particles = Add<ParticleSystem>(Make("Particles", card.transform));
		c.particles.gameObject.SetActive(false);
		c.disabledComponents = new List<GameObject> { c.arrowSpriteRenderer.gameObject, c.textMesh.gameObject,
			c.cardNumber.gameObject, c.level.gameObject };
		Add<SimpleDragAndDrop>(card).enabled = false;
		CardDestroy destroy = Add<CardDestroy>(card);
		destroy.background = c.backgroundRenderer;
		destroy.enabled = false;
		if (report)
		{
			GreyCard grey = Add<GreyCard>(card);
			foreach (GreyCardSlotTag.SlotType type in new[] { GreyCardSlotTag.SlotType.ReportStart,
				GreyCardSlotTag.SlotType.Buy, GreyCardSlotTag.SlotType.Sell })
			{
				GreyCardSlotTag slot = Add<GreyCardSlotTag>(Text("Report" + type, card.transform, "REPORT: " + type).gameObject);
				slot.type = type;
				grey.slots.Add(slot);
			}
		}
		return Prefab(card).transform;
	}

	// The money a right card earns, rising from where the card was.
	static GainDisplay GainPrefab()
	{
		GameObject gain = Make("Gain");
		SimpleMovement movement = Add<SimpleMovement>(gain);
		movement.movementCurve = linear;
		GainDisplay display = Add<GainDisplay>(gain);
		display.simpleMovement = movement;
		display.fadeCurve = linear;
		display.textMesh = Text("GainText", gain.transform);
		display.textMeshColor = Text("GainTextColor", gain.transform);
		display.textColor = new Color(0.2f, 0.8f, 0.2f, 1);
		Prefab(gain);
		return display;
	}

	// Today's rules (the tutorial step): a swipe right goes on.
	static GameObject BuildRules(Transform scene, CardsGenerator generator)
	{
		GameObject panel = Make("TodayRules", scene, 0, 0.5f, -0.6f);
		Renderer(panel, "rules-paper");
		Add<GlobalTint>(panel);
		generator.rulesGenerator = Add<TutorialManager>(panel);
		Text("RulesTitle", panel.transform, "TODAY'S RULES", 0, 1.6f);
		tk2dTextMesh rulesText = Text("RulesText", panel.transform, "Swipe right to buy, left to sell.\nGreen card: buy when "
			+ "its arrow rises, sell when it falls.\nRed card: the other way round.\nDon't let the pile grow too high!");
		rulesText.wordWrapWidth = 400;
		Add<TextMeshAnim>(rulesText.gameObject).timeBetweenLetters = 0.02f;
		Text("RulesNext", panel.transform, "Swipe right to go on", 0, -1.6f);
		panel.SetActive(false);
		return panel;
	}

	// The societies of the day (blue cards): which to buy, which to avoid; a swipe left goes on.
	static GameObject BuildSocietiesList(Transform scene)
	{
		GameObject panel = Make("SocietiesList", scene, 0, 0.5f, -0.6f);
		Renderer(panel, "societies-paper");
		Text("SocietiesTitle", panel.transform, "BLUE CARDS: TODAY'S COMPANIES", 0, 1.6f);
		Text("BuyTitle", panel.transform, "Buy (swipe right):", 0, 1);
		Text("AvoidTitle", panel.transform, "Avoid (swipe left):", 0, -0.2f);
		DisplaySocietiesToAvoid list = Add<DisplaySocietiesToAvoid>(panel);
		list.buyTextMeshes = new tk2dTextMesh[] { Text("Buy1", panel.transform, "", 0, 0.6f), Text("Buy2", panel.transform, "", 0, 0.3f) };
		list.skipTextMeshes = new tk2dTextMesh[] { Text("Avoid1", panel.transform, "", 0, -0.6f), Text("Avoid2", panel.transform, "", 0, -0.9f) };
		Text("SocietiesNext", panel.transform, "Swipe left to start", 0, -1.6f);
		panel.SetActive(false);
		return panel;
	}

	// The game over panel: moves in with the explanation and the day's run (its clip shows its content).
	static GameOverDisplay BuildGameOver(Transform scene, GameObject skip)
	{
		GameObject panel = Make("GameOver", scene, 0, 1.8f, -0.7f);
		Anim(panel, "MoveIn", "OnClipSwitch", PanelMoveTime, "MoveOut", "OnClipSwitchBack", PanelMoveTime);
		GameOverDisplay display = Add<GameOverDisplay>(panel);
		display.skip = skip;
		display.buyErrorText = "GAME OVER - Buy error";
		display.notBuyErrorText = "GAME OVER - Sell error";
		display.burnoutText = "GAME OVER - Burnout";

		GameObject content = Make("GameOverContent", panel.transform);
		Renderer(content, "game-over-paper");
		display.explanations = Text("Explanation", content.transform, "", 0, 0.6f);
		display.explanations.wordWrapWidth = 400;
		GameObject infosObject = Make("GameOverInfos", content.transform, 0, -0.4f);
		GameOverInfos infos = Add<GameOverInfos>(infosObject);
		infos.level = Renderer(Make("ReachedLevel", infosObject.transform, -1, 0));
		infos.levelSprites = new Sprite[9];
		for (int i = 0; i < infos.levelSprites.Length; i++)
			infos.levelSprites[i] = BlankSprite("level-" + i);
		infos.infos = Text("BestRun", infosObject.transform, "", 0.3f, 0);
		infos.offset = Text("LevelOffset", infosObject.transform, "", -0.6f, 0);
		Add<ClipSwitch>(panel).shown.Add(content);
		content.SetActive(false);
		return display;
	}

	// Shown while playing: the multiplicator, the highest level reached and the button that quits the day.
	static void BuildHud(Transform scene, GameSceneAnimatorHandler handler)
	{
		GameObject hud = Make("Hud", scene, 0, 3.9f);
		Add<CameraAnchor>(hud);

		GameObject multiplicator = Make("Multiplicator", hud.transform, 1.8f, 0);
		Renderer(multiplicator, "multiplicator-frame");
		int update = (int)Animations.States.UPDATE, broken = (int)Animations.States.BREAK;
		Animator animator = Anim(multiplicator);
		animator.AddClipEvent("State", update, "OnDisplaySpriteMustUpdate", 0.2f);
		animator.AddClipEvent("State", update, "OnUpdateAnimationEnded", 0.4f);
		animator.AddClipEvent("State", broken, "OnBreakAnimationEnded", 0.4f);
		DisplayMultiplicator display = Add<DisplayMultiplicator>(multiplicator);
		display.displaySpriteRenderer = Renderer(Make("MultiplicatorValue", multiplicator.transform));
		display.animationSpriteRenderer = Renderer(Make("MultiplicatorAnimation", multiplicator.transform));
		display.multiplicatorSunrays = Add<MultiplicatorSunrays>(Make("Sunrays", multiplicator.transform));
		display.multiplicatorsIndex = new int[] { 2, 3, 4, 5 };
		display.multiplicatorsSprites = new Sprite[4];
		for (int i = 0; i < 4; i++)
			display.multiplicatorsSprites[i] = BlankSprite("multiplicator-x" + display.multiplicatorsIndex[i]);

		tk2dTextMesh offset = Text("MaxLevelOffset", hud.transform, "", -1.8f, 0);
		Add<DisplayLevelOffset>(offset.gameObject).offset = offset;

		// The running day can be quit (a game over by the user: no continue offer).
		GameObject quit = Make("QuitDay", hud.transform, 0, 0.4f, -2);
		Add<tk2dTextMesh>(quit).text = "Quit the day";
		Collider(quit, 1.6f, 0.4f);
		Add<QuitGameOption>(quit);

		handler.playmodeObjects = new List<GameObject> { multiplicator, offset.gameObject, quit };
	}

	// The bonus bar (card bonus) and the continue offers at game over (bribe, rewarded video).
	static void BuildBonuses(Transform scene, GameSceneAnimatorHandler handler, GameAds ads, GameOverDisplay gameOver,
		OfficeAmbient ambient)
	{
		GameObject bar = Make("Bonuses", scene, 0, -3.8f);
		// Its clips slide the bar in at State 1 and out at State 0: here its row is shown, and in reach, only while in.
		GameObject row = Make("BonusRow", bar.transform);
		Animator slide = Anim(bar);
		slide.AddClipEvent("State", 1, "OnClipSwitch", 0);
		slide.AddClipEvent("State", 0, "OnClipSwitchBack", 0);
		Add<ClipSwitch>(bar).shown.Add(row);
		// The bar starts out: its State 0 clip plays once the row's items are awake.
		slide.SetInteger("State", 1);
		slide.SetInteger("State", 0);
		ScaleForResolution scale = Add<ScaleForResolution>(bar);
		scale.objectsToScale = new List<Transform> { bar.transform };
		scale.scale = 0.9f;
		BonusesManager manager = Add<BonusesManager>(bar);
		manager.gameScene = handler;
		manager.bonusBackgroundLeft = Renderer(Make("BonusBackgroundLeft", row.transform, -1.8f, 0), "bonus-background-left");
		manager.bonusBackgroundRight = Renderer(Make("BonusBackgroundRight", row.transform, 1.8f, 0), "bonus-background-right");

		GameObject square = Make("BonusScreenEffect", null, 0, 0, -0.8f);
		Renderer(square, "white-square").color = Color.clear;
		square.transform.localScale = new Vector3(6, 10, 1);
		Add<ColorTransitionManager>(square);
		Add<BonusScreenEffectHandler>(square);
		Prefab(square);

		CardBonus cards = Item<CardBonus>("CardBonus", row.transform, -1.8f, 0, Bonus.Cards, square);
		Text("Label", cards.transform, "Blue cards", 0, -0.3f);
		cards.transformSound = Clip("card-transform");
		cards.isOnTheLeft = true;
		cards.minRankToUse = 3; // the shop sells it from rank 3
		cards.coolDownTimes = Times(2.5f);

		BribeBonus bribe = Continue<BribeBonus>("Bribe", bar.transform, -0.3f, Bonus.Continue, "Bribe the boss", square, gameOver, ambient);
		VideoBonus video = Continue<VideoBonus>("Video", bar.transform, 0.3f, Bonus.Video, "Watch a video", square, gameOver, ambient);
		video.maxCount = 1;
		video.gameAds = ads;
		video.continueBonus = bribe;
		video.baseColor = Color.white;
		video.failedColor = Color.red;
		video.noConnection = Text("NoConnection", video.transform, "No connection", 0, -0.5f);
		video.noConnectionIcon = Renderer(Make("NoConnectionIcon", video.transform, 0.3f, 0), "no-connection");
		video.noConnection.gameObject.SetActive(false);
		video.noConnectionIcon.gameObject.SetActive(false);
		video.blackZone = Renderer(Make("BlackZone", scene, 0, 0, -3), "black");
		video.blackZone.transform.localScale = new Vector3(6, 10, 1);
		video.blackZone.gameObject.SetActive(false);

		manager.bribeBonus = bribe;
		manager.videoBonus = video;
		manager.items = new List<BonusItem> { cards, bribe, video };
	}

	// A continue offer in its own slot (moved by the manager), with its countdown.
	static T Continue<T>(string name, Transform bar, float x, Bonus bonus, string label, GameObject square,
		GameOverDisplay gameOver, OfficeAmbient ambient) where T : BribeBonus
	{
		Transform slot = Make(name + "Slot", bar, x, 2.3f).transform;
		T item = Item<T>(name + "Bonus", slot, 0, 0, bonus, square);
		item.parent = slot;
		item.gameOver = gameOver;
		item.officeAmbiant = ambient;
		item.worksInPauseMode = true;
		item.coolDownTimes = Times(2.5f);
		item.backgroundColor = new Color(0.2f, 0.8f, 0.2f, 0.5f);
		item.text = Text("Label", item.transform, label, 0, -0.3f);
		tk2dTextMesh count = Text(name + "CountDown", item.transform, "", 0, 0.4f);
		item.countDown = Add<CountDown>(count.gameObject);
		item.countDown.seconds = ContinueSeconds;
		item.countDown.textMesh = count;
		item.countDown.enabled = false;
		return item;
	}

	// A bonus button: its icon (with the cooldown sweep), stock count and label; bought in the shop.
	static T Item<T>(string name, Transform parent, float x, float y, Bonus bonus, GameObject square) where T : BonusItem
	{
		GameObject go = Make(name, parent, x, y, -2);
		SpriteRenderer icon = Renderer(go, "bonus-" + bonus.ToString().ToLowerInvariant());
		Collider(go, 0.5f, 0.5f);
		Anim(go);
		CoolDownEffect cooldown = Add<CoolDownEffect>(go);
		cooldown.normalColor = Color.white;
		cooldown.underlayColor = new Color(0.3f, 0.3f, 0.3f, 1);
		cooldown.overlayColor = new Color(0.5f, 0.5f, 0.5f, 1);
		T item = Add<T>(go);
		item.bonus = bonus;
		item.icon = icon;
		item.bonusSquarePrefab = square;
		item.minRankToUse = 1;
		item.countTextMesh = Text("Count", go.transform, "", 0.3f, -0.3f);
		item.activateBonusSound = Clip("activate-bonus");
		item.backgroundColor = new Color(0.2f, 0.4f, 1f, 0.4f);
		item.activateCurve = item.idleCurve = item.deactivateCurve = linear;
		item.bonusFactors = new float[] { 1f };
		return item;
	}

	// Cooldown per rank (indexed by rank minus one).
	static float[] Times(float seconds)
	{
		float[] times = new float[8];
		for (int i = 0; i < times.Length; i++)
			times[i] = seconds;
		return times;
	}
}
