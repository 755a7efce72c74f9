using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The diving scene as the host builds it: the screen, the manager, both turn controllers, the five
/// divers and the boards they open (result boards, brain report, awards, player cards, headset swap).
/// </summary>
public abstract class DivingScene : Host
{
	protected DivingUI ui;
	protected DivingManager dm;
	protected DivingPlayer_S single;
	protected DivingPlayer_M multi;
	protected static readonly string[] names = { "sdk", "ssx", "bj", "mmt", "ddh" };

	/// <summary>The object at path under root, made when missing.</summary>
	protected static GameObject G(GameObject root, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform t = root.transform.Find(part);
			root = t != null ? t.gameObject : Go(part, root);
		}
		return root;
	}

	protected static T C<T>(GameObject root, string path) where T : Component
	{
		GameObject go = G(root, path);
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	/// <summary>Fills a screen's unset object, widget and sound fields with children named like them.</summary>
	static T Wire<T>(T c) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, G(c.gameObject, f.Name));
			else if (f.FieldType == typeof(UILabel) || f.FieldType == typeof(UISprite) || f.FieldType == typeof(AudioSource))
				f.SetValue(c, G(c.gameObject, f.Name).AddComponent(f.FieldType));
		}
		return c;
	}

	protected void BuildDiving(string mode, bool firstDive = false)
	{
		GameHelp.playMode = mode;
		GameHelp.eventDifficult = 0;
		GameHelp.WinnerName = null;
		GameHelp.seed = new[] { 1, 2, 3, 4 };
		foreach (var l in new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5,
			GameHelp.MultiPlayScore1, GameHelp.MultiPlayScore2, GameHelp.MultiPlayScore3, GameHelp.MultiPlayScore4, GameHelp.MultiPlayScore5, GameHelp.divingDegree }) l.Clear();
		GameHelp.singlePlayerName.Clear();
		GameHelp.MultiPlayName = new List<string> { "sdk", "mmt" };
		PlayerPrefs.SetInt("Diving", firstDive ? 0 : 1);
		XmlManager.ObjectToXml("dd", new GameData { UserName = "ssx", Money = 100, eventName = "", Medal = "" }, typeof(GameData));
		Headset();
		EngineLoop.Build(() =>
		{
			var prefabs = new List<GameObject>();
			Func<string, GameObject> pf = n => { GameObject g = Go(n); prefabs.Add(g); return g; };
			AudioManager am = Add<AudioManager>("AudioManager");
			am.bgAudioSource = C<AudioSource>(am.gameObject, "bg");
			am.otherAudioSource = C<AudioSource>(am.gameObject, "other");

			GameObject[] divers = names.Select(n => { GameObject d = pf(n); d.AddComponent<Animator>(); d.AddComponent<DivingAnimation>(); return d; }).ToArray();
			GameObject round = pf("roundNum");
			round.AddComponent<RoundTip>().roundNum = C<UILabel>(round, "num");

			ui = Add<DivingUI>("DivingUI");
			ui.sceneCamera = G(ui.gameObject, "sceneCamera");
			ui.sceneCamera.AddComponent<Animation>().AddClip(new AnimationClip { length = 5f }, "diving");
			Wire(ui);
			ui.selectedDegree = C<UILabel>(ui.selectDegreeUI, "label");
			ui.med_gameSprite = C<UISprite>(ui.med_game, "progress");
			G(ui.study_heimu, "start"); G(ui.study_heimu, "next");
			foreach (GameObject off in new[] { ui.startButton_S, ui.startButton_M, ui.study_heimu, ui.skipBt }) off.SetActive(false);

			dm = Add<DivingManager>("DivingManager");
			dm.divingUI = ui;
			dm.heartAS = C<AudioSource>(dm.gameObject, "heart");
			dm.timeDownAS = C<AudioSource>(dm.gameObject, "timeDown");
			dm.startGameAS = C<AudioSource>(dm.gameObject, "startGame");
			dm.timeDownLabel_10s = pf("td_10s");
			dm.timeDownLabel_10s.AddComponent<UILabel>(); dm.timeDownLabel_10s.AddComponent<TweenScale>();
			dm.tdStartParent = Go("tdStart");
			dm.playerCardParent = Go("cards").transform;
			GameObject card = dm.mutliPlayerCard_prefab = pf("card");
			card.AddComponent<MutliPlayerCard>().playerCards = Enumerable.Range(0, 5).Select(i =>
			{
				GameObject c = G(card, "card" + i); c.AddComponent<UISprite>();
				C<UILabel>(c, "score"); C<UILabel>(c, "indexLabel"); C<UILabel>(c, "name");
				return c;
			}).ToArray();
			GameObject swap = dm.changeBR_prefab = pf("changeBR");
			swap.AddComponent<ChangeBr>().startButton = G(swap, "start");

			GameObject info = pf("abilityInfo");
			foreach (string n in new[] { "abilityLabel", "infoLabel", "improve" }) C<UILabel>(info, n);
			GameObject brain = pf("showBrain");
			BRManager br = brain.AddComponent<BRManager>();
			br.abilityInfo = info;
			br.myGrid = G(brain, "scroll/grid"); br.myGrid.AddComponent<UIGrid>();
			br.abilityProgress = Enumerable.Range(0, 7).Select(i =>
			{
				GameObject p = G(brain, "progress" + i);
				C<UISprite>(p, "Sprite"); C<UILabel>(p, "Label"); C<UILabel>(p, "Label 1");
				return p;
			}).ToArray();
			GameObject aw = br.awards_S = pf("awards_S");
			GameObject awM = pf("awards_M");
			G(awM, "Camera 1");
			foreach (Component a in new Component[] { aw.AddComponent<awards>(), awM.AddComponent<awards_mutilplay>() })
				foreach (string n in names) a.GetType().GetField("player_" + n).SetValue(a, divers[Array.IndexOf(names, n)]);
			Wire(aw.GetComponent<awards>()); Wire(awM.GetComponent<awards_mutilplay>()); Wire(br);

			GameObject board = pf("paihangbang");
			C<UIButton>(board, "Camera/Panel_BR/NextButton");
			rankings r = board.AddComponent<rankings>();
			r.seedParent = G(board, "seeds").transform;
			GameObject seed = r.rankSeed = pf("rankSeed");
			seed.AddComponent<TweenPosition>();
			RankSeed rs = Wire(seed.AddComponent<RankSeed>());
			for (int i = 0; i < 4; i++) rs.lift[i] = C<UILabel>(seed, "lift" + i);
			for (int i = 0; i < 6; i++) rs.archery[i] = C<UILabel>(seed, "archery" + i);
			Wire(r);

			GameObject boardM = pf("paihangbang_M");
			C<UIButton>(boardM, "Camera/Panel_BR/NextButton");
			Ranking_M rm = boardM.AddComponent<Ranking_M>();
			rm.sm_other = new Vector3[3];
			rm.seed_M = pf("seed_M");
			foreach (string n in new[] { "Label", "Score 1", "Score 2" }) C<UILabel>(rm.seed_M, n);
			rm.playerInfo = pf("playerInfo");
			foreach (string n in new[] { "Player1", "Player2" }) { C<UISprite>(rm.playerInfo, n); C<UILabel>(rm.playerInfo, n + "/Label"); }
			rm.scorePrefab = pf("score");
			C<UILabel>(rm.scorePrefab, "Sprite_bottom/player1Score"); C<UILabel>(rm.scorePrefab, "Sprite_bottom 1/player2Score");
			Wire(rm);

			GameObject players = Go("Players");
			single = players.AddComponent<DivingPlayer_S>();
			multi = players.AddComponent<DivingPlayer_M>();
			single.player = divers.Select(d => d.GetComponent<DivingAnimation>()).ToArray();
			multi.player = single.player.ToArray();
			single.dm = multi.dm = dm;
			single.paihangbang = board; multi.paihangbang = boardM;
			single.showBrain_S = brain; multi.awards_M = awM;
			single.roundNumParent = multi.roundNumParent = Go("rounds").transform;
			single.roundNumPrafab = multi.roundNumPrafab = round;
			foreach (GameObject p in prefabs) EngineLoop.Prefab(p);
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

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}
