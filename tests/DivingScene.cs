using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The diving scene as the host builds it: the screen, the manager, both turn controllers, the five
/// divers and the boards they open (result boards, brain report, awards, player cards, headset swap).
/// </summary>
public abstract class DivingScene : BoardsScene
{
	protected DivingUI ui;
	protected DivingManager dm;
	protected DivingPlayer_S single;
	protected DivingPlayer_M multi;

	protected void BuildDiving(string mode, bool firstDive = false)
	{
		PlayerPrefs.SetInt("Diving", firstDive ? 0 : 1);
		Meet(mode, "ssx", 100, "sdk", "mmt");
		EngineLoop.Build(() =>
		{
			Fill(Add<AudioManager>("AudioManager"));
			GameObject[] divers = names.Select(n => Prefab(n, typeof(Animator), typeof(DivingAnimation))).ToArray();

			ui = Add<DivingUI>("DivingUI");
			ui.sceneCamera = Go("sceneCamera", ui.gameObject);
			ui.sceneCamera.AddComponent<Animation>().AddClip(new AnimationClip { length = 5f }, "diving");
			ui.pausePrefab_S = ui.pausePrefab_M = Pause();
			Fill(ui);
			ui.selectedDegree = At<UILabel>(ui.selectDegreeUI, "label");
			ui.med_gameSprite = At<UISprite>(ui.med_game, "progress");
			Go("start", ui.study_heimu); Go("next", ui.study_heimu);
			foreach (GameObject off in new[] { ui.startButton_S, ui.startButton_M, ui.study_heimu, ui.skipBt }) off.SetActive(false);

			dm = Add<DivingManager>("DivingManager");
			dm.divingUI = ui;
			dm.heartAS = At<AudioSource>(dm.gameObject, "heart");
			dm.timeDownAS = At<AudioSource>(dm.gameObject, "timeDown");
			dm.startGameAS = At<AudioSource>(dm.gameObject, "startGame");
			dm.timeDownLabel_10s = Prefab("td_10s", typeof(UILabel), typeof(TweenScale));
			dm.tdStartParent = Go("tdStart");
			dm.playerCardParent = Go("cards").transform;
			dm.mutliPlayerCard_prefab = PlayerCards();
			dm.changeBR_prefab = Handover();

			GameObject players = Go("Players");
			single = players.AddComponent<DivingPlayer_S>();
			multi = players.AddComponent<DivingPlayer_M>();
			single.player = divers.Select(d => d.GetComponent<DivingAnimation>()).ToArray();
			multi.player = single.player.ToArray();
			single.dm = multi.dm = dm;
			single.paihangbang = RankingBoard(); multi.paihangbang = RankingBoardM(3);
			single.showBrain_S = BrainReport(Awards()); multi.awards_M = AwardsM();
			single.roundNumParent = multi.roundNumParent = Go("rounds").transform;
			single.roundNumPrafab = multi.roundNumPrafab = Rounds();
		});
		EngineLoop.Tick();
	}

	/// <summary>Chooses the dive degree on the screen: Add clicks up from 2.4, then its start button.</summary>
	protected void ChooseDegree(int adds)
	{
		for (int i = 0; i < adds; i++) ui.AddDegree();
		ui.StartButton();
	}

	/// <summary>Runs with steady readings until done holds (at most maxSeconds); returns whether it held.</summary>
	protected bool PlayUntil(Func<bool> done, int meditation, float maxSeconds = 120f)
	{
		for (float t = 0; t < maxSeconds && !done(); t += 1f) Play(1f, 50, meditation);
		return done();
	}
}
