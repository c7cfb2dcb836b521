// Scene 1 "TitleScene": the office at morning or night, the start of the day, the agenda and the end-of-game magazine.
using UnityEngine;
using static SceneKit;

static class TitleScene
{
	public static void Build()
	{
		// The scene's animator: fade-out to the next scene, night, credits; a touch speeds its clips up.
		GameObject title = Make("Scene", null, 0, 0, 5);
		Collider(title, 6.4f, 11.4f);
		Animator animator = Anim(title, "FadeOutToNextScene", "OnLoadScene", 1f, "FadeToNight", "OnClipSwitch", 1f,
			"DisplayCredits", "OnCreditsEnded", 6f);
		animator.speedParameter = "Speed";
		TitleSceneInit init = Add<TitleSceneInit>(title);
		TitleSceneAnimatorHandler handler = Add<TitleSceneAnimatorHandler>(title);
		handler.sceneAnimator = animator;
		handler.sceneToLoadName = "GameScene";
		handler.themesMusics = Clips("theme-day", "theme-night", "theme-christmas");
		handler.creditsMusic = Clip("credits-music", 6);
		Add<TitleMenu>(title);

		TitleSceneSwitch scenery = Add<TitleSceneSwitch>(title);
		scenery.morningScene = Make("Morning", title.transform);
		scenery.NightScene = Make("Night", title.transform);
		SpriteRenderer office = Renderer(Make("Office", scenery.morningScene.transform), "office-morning");
		SpriteRenderer night = Renderer(Make("Office", scenery.NightScene.transform), "office-night");
		ClipSwitch toNight = Add<ClipSwitch>(title);
		toNight.shown.Add(scenery.NightScene);
		toNight.hidden.Add(scenery.morningScene);
		// The trader's clips set the sprite of its SpriteRenderer; its tk2d sprite below draws that sprite instead.
		SpriteRenderer trader = Renderer(Make("Trader", scenery.morningScene.transform, 0, -1), "trader");
		GameObject traderSprite = Sprite("TraderSprite", trader.transform, "trader").gameObject;
		traderSprite.AddComponent<MeshRenderer>();
		Add<Tk2dForMecanim>(traderSprite);
		Move cloud = Add<Move>(Renderer(Make("Cloud", scenery.morningScene.transform, -2, 3), "cloud").gameObject);
		cloud.direction = new Vector3(1, 0, 0);
		cloud.speed = 0.05f;
		Add<ScreenAdjustment>(title).camera = Camera.main.GetComponent<tk2dCamera>();

		tk2dTextMesh logo = Text("Logo", null, "TITLE", 0, 4);
		Add<tk2dTextMeshAnimHelper>(logo.gameObject);
		LoadSceneTouchButton start = Button<LoadSceneTouchButton>("Start", null, "Tap to start the day", 0, -3, 4, 1);
		start.sceneToLoadName = "GameScene";
		start.sceneAnimator = animator;
		Add<Blink>(Renderer(Make("Arrow", start.transform, 0, -0.5f), "tap-arrow").gameObject);

		PanelFading fading = Add<PanelFading>(Make("Fade", null, 0, 0, -8));
		Renderer(fading.gameObject, "fade-panel").color = Color.clear;
		fading.objects.Add(office);
		fading.objects.Add(night);

		EndGameMagazine magazine = Magazine(fading);
		Agenda agenda = new Agenda(animator, magazine, init, start);
		init.agenda = agenda.menu;
		init.profilesListPage = agenda.profilesPage;
		init.objectsToHide.Add(logo.gameObject);
		init.objectsToHide.Add(start.gameObject);
		handler.agenda = handler.shop = agenda.menu;
		handler.panelFading = fading;
		handler.profilePageHandler = agenda.profileHandler;
		WebUpdate(agenda.newsBanner);
	}

	// The news update: downloads the update file, the news and its banner (shown on the news page).
	public static void WebUpdate(SpriteRenderer banner)
	{
		Add<IxvitorWebUpdate>(Make("WebUpdate")).bannerRenderer = banner;
	}

	// The magazine shown when the game is finished (after the profile's stamp); closed by the back key.
	static EndGameMagazine Magazine(PanelFading fading)
	{
		GameObject go = Make("Magazine", null, 0, 0, -4);
		EndGameMagazine magazine = Add<EndGameMagazine>(go);
		magazine.boxCollider = Collider(go, 6.4f, 11.4f);
		magazine.panelFading = fading;
		magazine.victoryJingle = Clip("victory-jingle", 3);
		magazine.magazineAnimator = Anim(go, "MagazineMoveIn", "OnClipSwitch", 0f, "MagazineMoveIn", "OnPlayJingle", 0.5f,
			"MagazineMoveIn", "OnMagazineMoveInFinished", 1f, "MagazineMoveOut", "OnMagazineMoveOutFinished", 1f);
		EndGameAnim anim = Add<EndGameAnim>(go);
		anim.magazine = magazine;
		anim.magazineAnimator = magazine.magazineAnimator;
		anim.magazineJingle = Clip("magazine-jingle", 2);
		magazine.closeButton = Anim(Make("MagazineClose", go.transform));

		GameObject page = Make("MagazinePage", go.transform, 0, 0, -0.1f);
		magazine.menuPages.Add(page);
		Text("Headline", page.transform, "The new Chairman!", 0, 3);
		TouchToZoomButton zoom = Add<TouchToZoomButton>(Sprite("MagazineCover", page.transform, "magazine-cover").gameObject);
		Collider(zoom.gameObject, 3, 4);
		zoom.menu = magazine;
		zoom.zoomScale = new Vector3(1.5f, 1.5f, 1);
		Add<ClipSwitch>(go).shown.Add(page);
		page.SetActive(false);
		return magazine;
	}
}
