using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the weightlifting scene as the editor holds it: LiftingManager with its UI and prefabs, both
/// controllers, the five lifters, and plain results board, brain report and awards prefabs.
/// </summary>
public abstract class LiftingHost : Host
{
	protected LiftingManager lm;
	protected LiftingSingle single;
	protected LiftingMultiplay multi;

	/// <summary>Resets the GameHelp statics the jobs read, writes the save as the menu does, builds the scene.</summary>
	protected void Lifting(string mode, string user, params string[] picks)
	{
		foreach (FieldInfo f in typeof(GameHelp).GetFields()) if (f.FieldType.IsGenericType) ((System.Collections.IList)f.GetValue(null)).Clear();
		GameHelp.MultiPlayName.AddRange(picks);
		GameHelp.playMode = mode;
		GameHelp.eventDifficult = 0;
		GameHelp.WinnerName = null;
		GameHelp.seed = new[] { 1, 2, 3, 4 };
		GameHelp.curEventSpriteName = "eventName1";
		GameKey.isLogin = false;
		XmlManager.ObjectToXml("dd", new GameData { UserName = user, eventName = "", Medal = "" }, typeof(GameData));
		PlayerPrefs.SetInt("Lifting", 1);
		Headset();
		EngineLoop.Build(() =>
		{
			Fill(Add<AudioManager>("AudioManager"));
			LiftingAnimation[] lifters = new[] { "sdk", "bj", "mmt", "ddh", "ssx" }.Select(n => Make(Prefab(n, typeof(Animator)), "", typeof(LiftingAnimation)).GetComponent<LiftingAnimation>()).ToArray();
			GameObject root = Go("Lifting"), pause = Pause(), card = Prefab("card", typeof(MutliPlayerCard));
			lm = root.AddComponent<LiftingManager>();
			lm.curWeight = Make(root, "curWeight", typeof(UILabel));
			lm.heimu = Make(root, "heimu", typeof(UIPanel));
			lm.mindFilled = Make(root, "mindFilled/progress", typeof(UISprite)).transform.parent.gameObject;
			lm.barbellUI = Enumerable.Range(0, 6).Select(i => Make(root, "barbellUI" + i)).ToArray();
			lm.barbell = Enumerable.Range(0, 6).Select(i => Prefab("barbell" + i)).ToArray();
			lm.playerBarbell = lifters;
			lm.timeDownLabel_10s = Prefab("td10", typeof(UILabel), typeof(TweenScale));
			lm.timeDownLabel_30s = Make(Prefab("td30"), "timeLabel", typeof(UILabel), typeof(TweenScale), typeof(TweenRotation)).transform.parent.gameObject;
			lm.attChangeTip = Prefab("attTip", typeof(UIWidget), typeof(ChangeAttTip));
			lm.pausePrefab_S = lm.pausePrefab_M = pause;
			card.GetComponent<MutliPlayerCard>().playerCards = Enumerable.Range(0, 5).Select(i => Kids(Make(card, "p" + i, typeof(UISprite)), typeof(UILabel), "score", "indexLabel", "name/l")).ToArray();
			lm.mutliPlayerCard_prefab = card;
			ChangeBr change = Prefab("changeBR", typeof(ChangeBr)).GetComponent<ChangeBr>();
			change.startButton = Make(change.gameObject, "start");
			change.pausePrefab = pause;
			lm.changeBR_prefab = change.gameObject;
			Fill(lm, "td_10s", "td_30s", "act");

			single = Add<LiftingSingle>("single");
			multi = Add<LiftingMultiplay>("multi");
			single.player = multi.player = lifters;
			single.liftingManager = multi.liftingManager = lm;
			single.singleStartButton = multi.singleStartButton = Make(lm.startNext, "single");
			single.mutliStartButton = multi.mutliStartButton = Make(lm.startNext, "multi");
			single.roundNumParent = multi.roundNumParent = root.transform;
			single.roundNumPrafab = multi.roundNumPrafab = Fill(Prefab("round", typeof(RoundTip)).GetComponent<RoundTip>()).gameObject;
			single.paihangbang = Board();
			single.showBrain_S = Brain(Players(Prefab("awards", typeof(awards)), lifters));
			multi.paihangbang = BoardM();
			multi.awards_M = Make(Players(Prefab("awards_M", typeof(awards_mutilplay)), lifters), "Camera 1").transform.parent.gameObject;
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

	/// <summary>A new prefab asset with the given components; children made under it are part of it.</summary>
	protected static GameObject Prefab(string name, params Type[] components) { return EngineLoop.Prefab(Make(null, name, components)); }

	/// <summary>The object at path under root (made where missing), with the components added.</summary>
	protected static GameObject Make(GameObject root, string path, params Type[] components)
	{
		foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
		{
			Transform found = root == null ? null : root.transform.FindChild(part);
			root = found != null ? found.gameObject : Go(part, root);
		}
		foreach (Type t in components) root.AddComponent(t);
		return root;
	}

	/// <summary>root, with a child holding a component of type t at each path.</summary>
	protected static GameObject Kids(GameObject root, Type t, params string[] paths)
	{
		foreach (string path in paths) Make(root, path, t);
		return root;
	}

	/// <summary>The pause overlay prefab: pauseManager with one tip.</summary>
	protected static GameObject Pause()
	{
		GameObject pause = Prefab("pause", typeof(pauseManager));
		pause.GetComponent<pauseManager>().tips = new[] { Make(pause, "tip") };
		return pause;
	}

	/// <summary>Wires each empty public GameObject, Transform or engine/NGUI component field to a new child.</summary>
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

	/// <summary>An awards screen with its five player models (the lifters).</summary>
	static GameObject Players(GameObject screen, LiftingAnimation[] lifters)
	{
		MonoBehaviour s = screen.GetComponent<MonoBehaviour>();
		foreach (LiftingAnimation la in lifters) s.GetType().GetField("player_" + la.name).SetValue(s, la.gameObject);
		return Fill(s).gameObject;
	}

	static GameObject Board()
	{
		rankings board = Make(Prefab("paihangbang", typeof(rankings)), "Camera/Panel_BR/NextButton", typeof(UIButton)).transform.root.GetComponent<rankings>();
		RankSeed row = Fill(Prefab("rankSeed", typeof(TweenPosition), typeof(RankSeed)).GetComponent<RankSeed>());
		row.lift = Enumerable.Range(0, 4).Select(i => Make(row.gameObject, "lift" + i, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
		board.rankSeed = row.gameObject;
		return Fill(board).gameObject;
	}

	static GameObject BoardM()
	{
		Ranking_M board = Make(Prefab("paihangbang_M", typeof(Ranking_M)), "Camera/Panel_BR/NextButton", typeof(UIButton)).transform.root.GetComponent<Ranking_M>();
		board.playerInfo = Kids(Kids(Prefab("playerInfo"), typeof(UISprite), "Player1", "Player2"), typeof(UILabel), "Player1/Label", "Player2/Label");
		board.scorePrefab = Kids(Prefab("scores"), typeof(UILabel), "Sprite_bottom/player1Score", "Sprite_bottom 1/player2Score");
		board.seed_M = Kids(Prefab("seed_M"), typeof(UILabel), "Label", "Score 1", "Score 2");
		board.sm_other = new Vector3[3];
		return Fill(board).gameObject;
	}

	static GameObject Brain(GameObject awards)
	{
		BRManager brain = Prefab("showBrain", typeof(BRManager)).GetComponent<BRManager>();
		brain.abilityInfo = Kids(Prefab("abilityInfo"), typeof(UILabel), "abilityLabel", "infoLabel", "improve");
		brain.myGrid = Make(brain.gameObject, "scroll/grid", typeof(UIGrid));
		brain.abilityProgress = Enumerable.Range(0, 7).Select(i => Kids(Make(brain.gameObject, "ab" + i + "/Sprite").transform.parent.gameObject, typeof(UILabel), "Label", "Label 1")).ToArray();
		brain.awards_S = awards;
		return Fill(brain).gameObject;
	}
}
