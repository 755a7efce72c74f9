using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the weightlifting scene as the editor holds it: LiftingManager with its UI and prefabs, both
/// controllers, the five lifters, and small results board, brain report and awards prefabs.
/// </summary>
public abstract class LiftingHost : Host
{
	protected LiftingManager lm;
	protected LiftingSingle single;
	protected LiftingMultiplay multi;
	static readonly string[] names = { "sdk", "bj", "mmt", "ddh", "ssx" };

	/// <summary>Resets the GameHelp statics the jobs read, writes the save as the menu does, builds the scene.</summary>
	protected void Lifting(string mode, string user, params string[] picks)
	{
		GameHelp.playMode = mode;
		GameHelp.eventDifficult = 0;
		GameHelp.WinnerName = null;
		GameHelp.seed = new[] { 1, 2, 3, 4 };
		GameHelp.curEventSpriteName = "eventName1";
		GameKey.isLogin = false;
		foreach (List<float> l in new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4,
			GameHelp.singlePlayScore5, GameHelp.MultiPlayScore1, GameHelp.MultiPlayScore2, GameHelp.MultiPlayScore3, GameHelp.MultiPlayScore4, GameHelp.MultiPlayScore5 }) l.Clear();
		GameHelp.singlePlayerName.Clear();
		GameHelp.liftingWeight.Clear();
		GameHelp.liftingWeightSpell.Clear();
		GameHelp.MultiPlayName.Clear();
		GameHelp.MultiPlayName.AddRange(picks);
		XmlManager.ObjectToXml("dd", new GameData { UserName = user, eventName = "", Medal = "" }, typeof(GameData));
		PlayerPrefs.SetInt("Lifting", 1);
		Headset();
		EngineLoop.Build(() =>
		{
			Fill(Add<AudioManager>("AudioManager"));
			LiftingAnimation[] lifters = names.Select(n => Lifter(n)).ToArray();
			GameObject root = Go("Lifting"), pause = Pause();
			lm = root.AddComponent<LiftingManager>();
			lm.curWeight = Make(root, "curWeight", typeof(UILabel));
			lm.heimu = Make(root, "heimu", typeof(UIPanel));
			lm.mindFilled = Make(root, "mindFilled");
			Make(lm.mindFilled, "progress", typeof(UISprite));
			lm.startNext = Make(root, "startNext");
			lm.barbellUI = Enumerable.Range(0, 6).Select(i => Make(root, "barbellUI" + i)).ToArray();
			lm.barbell = Enumerable.Range(0, 6).Select(i => Prefab(Make(null, "barbell" + i))).ToArray();
			lm.playerBarbell = names.Select(n => Lifter(n + "Barbell")).ToArray();
			lm.timeDownLabel_10s = Prefab(Make(null, "td10", typeof(UILabel), typeof(TweenScale)));
			lm.timeDownLabel_30s = Make(null, "td30");
			Prefab(Make(lm.timeDownLabel_30s, "timeLabel", typeof(UILabel), typeof(TweenScale), typeof(TweenRotation)).transform.parent.gameObject);
			lm.attChangeTip = Prefab(Make(null, "attTip", typeof(UIWidget), typeof(ChangeAttTip)));
			lm.pausePrefab_S = lm.pausePrefab_M = pause;
			GameObject card = Make(null, "card");
			card.AddComponent<MutliPlayerCard>().playerCards = Enumerable.Range(0, 5).Select(i =>
				Kids(Make(card, "p" + i, typeof(UISprite)), typeof(UILabel), "score", "indexLabel", "name/l")).ToArray();
			lm.mutliPlayerCard_prefab = Prefab(card);
			ChangeBr change = Make(null, "changeBR").AddComponent<ChangeBr>();
			change.startButton = Make(change.gameObject, "start");
			change.pausePrefab = pause;
			lm.changeBR_prefab = Prefab(change.gameObject);
			Fill(lm, "td_10s", "td_30s", "act");
			GameObject round = Prefab(Fill(Make(null, "round").AddComponent<RoundTip>()).gameObject);

			single = Add<LiftingSingle>("single");
			multi = Add<LiftingMultiplay>("multi");
			single.player = multi.player = lifters;
			single.liftingManager = multi.liftingManager = lm;
			single.singleStartButton = multi.singleStartButton = Make(lm.startNext, "single");
			single.mutliStartButton = multi.mutliStartButton = Make(lm.startNext, "multi");
			single.roundNumParent = multi.roundNumParent = root.transform;
			single.roundNumPrafab = multi.roundNumPrafab = round;
			single.paihangbang = Board();
			single.showBrain_S = Brain(Players(Make(null, "awards").AddComponent<awards>(), lifters));
			multi.paihangbang = BoardM();
			multi.awards_M = Players(Make(null, "awards_M").AddComponent<awards_mutilplay>(), lifters);
			Make(multi.awards_M, "Camera 1");
		});
		EngineLoop.Tick();
	}

	/// <summary>Sends one reading a second until the condition holds (at most max seconds).</summary>
	protected bool Hold(int attention, int meditation, Func<bool> until, float max = 60f, int poor = 0)
	{
		for (float t = 0f; t < max; t += 1f)
		{
			Reading(attention, meditation, poor);
			if (EngineLoop.RunUntil(until, 1f)) return true;
		}
		return until();
	}

	protected static GameObject Prefab(GameObject go) { return EngineLoop.Prefab(go); }

	/// <summary>The object at path under root (made where missing), with the given components added.</summary>
	protected static GameObject Make(GameObject root, string path, params Type[] components)
	{
		foreach (string part in path.Split('/'))
		{
			Transform found = root == null ? null : root.transform.FindChild(part);
			root = found != null ? found.gameObject : Go(part, root);
		}
		foreach (Type t in components) root.AddComponent(t);
		return root;
	}

	/// <summary>The pause overlay prefab (pauseManager with one tip).</summary>
	protected static GameObject Pause()
	{
		GameObject pause = Make(null, "pause");
		pause.AddComponent<pauseManager>().tips = new[] { Make(pause, "tip") };
		return Prefab(pause);
	}

	/// <summary>root, with a child holding a component of type t at each path.</summary>
	protected static GameObject Kids(GameObject root, Type t, params string[] paths)
	{
		foreach (string path in paths) Make(root, path, t);
		return root;
	}

	/// <summary>Wires every empty public GameObject, Transform and engine/NGUI component field with a child, as the inspector would.</summary>
	protected static T Fill<T>(T c, params string[] leaveEmpty) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (leaveEmpty.Contains(f.Name) || f.GetValue(c) as UnityEngine.Object != null || t.Assembly != typeof(GameObject).Assembly || !(t == typeof(GameObject) || t.IsSubclassOf(typeof(Component)))) continue;
			GameObject go = Go(f.Name, c.gameObject);
			f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
		}
		return c;
	}

	static LiftingAnimation Lifter(string name)
	{
		GameObject go = Make(null, name, typeof(Animator), typeof(LiftingAnimation));
		go.GetComponent<LiftingAnimation>().barbellParent = Make(go, "hand");
		Prefab(go);
		return go.GetComponent<LiftingAnimation>();
	}

	static GameObject Players(MonoBehaviour screen, LiftingAnimation[] lifters)
	{
		foreach (LiftingAnimation la in lifters) screen.GetType().GetField("player_" + la.name).SetValue(screen, la.gameObject);
		return Prefab(Fill(screen).gameObject);
	}

	/// <summary>The single-player results board: rankings with its rows and the Next button.</summary>
	static GameObject Board()
	{
		rankings board = Make(null, "paihangbang", typeof(rankings)).GetComponent<rankings>();
		Make(board.gameObject, "Camera/Panel_BR/NextButton", typeof(UIButton));
		RankSeed row = Fill(Make(null, "rankSeed", typeof(TweenPosition), typeof(RankSeed)).GetComponent<RankSeed>());
		row.lift = Enumerable.Range(0, 4).Select(i => Make(row.gameObject, "lift" + i, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
		board.rankSeed = Prefab(row.gameObject);
		return Prefab(Fill(board).gameObject);
	}

	/// <summary>The two-player results board: Ranking_M with its row, name and total prefabs.</summary>
	static GameObject BoardM()
	{
		Ranking_M board = Make(null, "paihangbang_M", typeof(Ranking_M)).GetComponent<Ranking_M>();
		Make(board.gameObject, "Camera/Panel_BR/NextButton", typeof(UIButton));
		board.playerInfo = Prefab(Kids(Kids(Make(null, "playerInfo"), typeof(UISprite), "Player1", "Player2"), typeof(UILabel), "Player1/Label", "Player2/Label"));
		board.scorePrefab = Prefab(Kids(Make(null, "scores"), typeof(UILabel), "Sprite_bottom/player1Score", "Sprite_bottom 1/player2Score"));
		board.seed_M = Prefab(Kids(Make(null, "seed_M"), typeof(UILabel), "Label", "Score 1", "Score 2"));
		board.sm_other = new Vector3[3];
		return Prefab(Fill(board).gameObject);
	}

	/// <summary>The brain report: BRManager with its seven ability rows, the info panel prefab and the awards prefab.</summary>
	static GameObject Brain(GameObject awards)
	{
		BRManager brain = Make(null, "showBrain", typeof(BRManager)).GetComponent<BRManager>();
		brain.abilityInfo = Prefab(Kids(Make(null, "abilityInfo"), typeof(UILabel), "abilityLabel", "infoLabel", "improve"));
		brain.myGrid = Make(brain.gameObject, "scroll/grid", typeof(UIGrid));
		brain.abilityProgress = Enumerable.Range(0, 7).Select(i => Kids(Make(brain.gameObject, "ab" + i + "/Sprite").transform.parent.gameObject, typeof(UILabel), "Label", "Label 1")).ToArray();
		brain.awards_S = awards;
		return Prefab(Fill(brain).gameObject);
	}
}
