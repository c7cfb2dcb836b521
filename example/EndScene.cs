// Scene 3 "EndScene": the day's result, replay or back to the title, the agenda (rating page, promotion, shop).
using UnityEngine;
using static SceneKit;

static class EndScene
{
	public static void Build()
	{
		// The scene's animator: its first clip shows the day's money, the buttons, then checks for the rating request.
		GameObject end = Make("Scene", null, 0, 0, 5);
		// A full-screen collider, the same 6.4 by 11.4 as the agenda's.
		Collider(end, 6.4f, 11.4f);
		// Enter shows the score at 1 s, the buttons at 1.5 s, and the notification check at 2 s.
		// FadeOutToNextScene raises OnLoadScene after 1 s.
		Animator animator = Anim(end, "Enter", "OnDisplayPlayerScore", 1f, "Enter", "OnDisplayAllButtons", 1.5f,
			"Enter", "OnNotificationCheck", 2f, "FadeOutToNextScene", "OnLoadScene", 1f);
		EndSceneAnimatorHandler handler = Add<EndSceneAnimatorHandler>(end);
		handler.sceneAnimator = animator;
		handler.sceneToLoadName = "GameScene";
		handler.musics = Clips("end-day", "end-night", "end-christmas");
		handler.frank = Renderer(Make("Frank", end.transform, -1.5f, 1), "frank").gameObject;

		Add<TextMeshAnim>(Text("Result", null, "End of the day", 0, 4.5f).gameObject);
		Display("LastScore", null, "Profile", "LastScore", "Today: ${0}", 0, 4);
		Display("MoneyEarned", null, "Profile", "MoneyEarned", "Earned: ${0}", 0, 3.5f);
		Display("HighScore", null, "Profile", "HighScore", "Best day: ${0}", 0, 3);
		Display("NextPromotion", null, "Profile", "NextPromotionLimit", "Next rank at: ${0}", 0, 2.5f);

		ReplayButtonHandler replay = Button<ReplayButtonHandler>("Replay", null, "Replay", -1.5f, -4, 1.6f, 0.8f);
		replay.sceneAnimator = animator;
		// The handler keeps the replay button's GlobalTint.
		handler.replay = Add<GlobalTint>(replay.gameObject);
		Renderer(Make("Arrow", replay.transform, 0, 0.5f), "replay-arrow");
		LoadSceneTouchButton toTitle = Button<LoadSceneTouchButton>("BackToTitle", null, "Title", 1.5f, -4, 1.6f, 0.8f);
		toTitle.sceneToLoadName = "TitleScene";
		toTitle.sceneAnimator = animator;
		Button<EndScreen>("PlayAgain", null, "Play again now", 0, -4.8f, 2, 0.5f);

		// At z -8 the fade panel lies in front of the rest of the scene; it starts fully clear.
		PanelFading fading = Add<PanelFading>(Make("Fade", null, 0, 0, -8));
		Renderer(fading.gameObject, "fade-panel").color = Color.clear;

		// Passing no magazine, title init or start button means the profile page gets no "Start
		// the day" button here.
		Agenda agenda = new Agenda(animator, null, null, null);
		handler.agenda = handler.shop = agenda.menu;
		handler.ratingPage = agenda.ratingPage;
		TitleScene.WebUpdate(agenda.newsBanner);
		// Triggered last, once every field that the clip's events read has been set.
		animator.SetTrigger("Enter");
	}
}
