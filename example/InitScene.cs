// Scene 0 "Init": the managers that live for the whole run, then InitPlatformSpecifics loads the title.
using UnityEngine;
using static SceneKit;

static class InitScene
{
	public static void Build()
	{
		// Kept across scenes: the sounds and the sign-in (found by Singleton<T>.Instance).
		SoundManager sound = Make<SoundManager>("SoundManager");
		Keep(sound.gameObject);
		sound.useBonusClip = Clip("use-bonus");
		sound.endBonusClip = Clip("end-bonus");
		sound.buyClip = Clip("buy");
		sound.levelUpClip = Clip("level-up");
		sound.newRankClip = Clip("new-rank", 2);
		sound.pileTooHighClip = Clip("pile-too-high");

		Keep(Make<LeaderboardsManager>("LeaderboardsManager").gameObject);

		GameObject init = Make("Init");
		Add<InitPlatformSpecifics>(init).screenOrientation = ScreenOrientation.Portrait;
		Add<UpdateManager>(init).updateFrom1_0 = true;
		Add<LeaderboardConnectionChecking>(init);

		// The studio logo: its clip plays the jingle at once.
		GameObject logo = Make("StudioLogo");
		Renderer(logo, "studio-logo");
		Add<IxvitorAnimationHandler>(logo).ixvitorIntroductionClip = Clip("studio-intro", 2);
		Anim(logo, "Intro", "OnPlayAnimationSound", 0f).SetTrigger("Intro");
	}
}
