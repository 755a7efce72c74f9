using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part for archery: the scene shejianControl runs in and the prefabs it opens (boards,
/// report, awards, cards, handover), built and wired as the scene holds them, and a finger on the screen.
/// </summary>
public abstract class ArcheryScene : Host
{
	protected shejianControl game;
	protected static readonly string[] names = { "sdk", "ssx", "bj", "mmt", "ddh" };
	GameObject[] archers;

	/// <summary>The child at path under root (made when missing), with a T on it.</summary>
	protected static T P<T>(GameObject root, string path) where T : Component
	{
		foreach (string n in path.Split('/'))
		{
			Transform t = root.transform.Find(n);
			root = t != null ? t.gameObject : Go(n, root);
		}
		return root.GetComponent<T>() ?? root.AddComponent<T>();
	}

	static object Make(Type t, string name, GameObject parent)
	{
		GameObject go = Go(name, parent);
		return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t);
	}

	/// <summary>Wires every public field left empty with a child of its name holding its type, as the inspector would.</summary>
	protected static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType, e = t.GetElementType();
			object v = f.GetValue(c);
			if (v == null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) f.SetValue(c, Make(t, f.Name, c.gameObject));
			else if (v is Array a && typeof(Component).IsAssignableFrom(e))
				for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Make(e, f.Name + i, c.gameObject), i);
		}
		return c;
	}

	protected static GameObject Prefab(string name, Action<GameObject> fill)
	{
		GameObject go = Go(name);
		fill(go);
		return EngineLoop.Prefab(go);
	}

	static GameObject Archer(string name)
	{
		return Prefab(name, go =>
		{
			go.AddComponent<Animator>();
			Animation bow = P<Animation>(go, "bow");
			bow.AddClip(new AnimationClip { length = 1f }, "lagong");
			go.AddComponent<PlayerGj>().gj = bow.gameObject;
		});
	}

	/// <summary>The five character models a screen holds as player_sdk ... player_ddh.</summary>
	void Models(Component screen)
	{
		for (int i = 0; i < names.Length; i++) screen.GetType().GetField("player_" + names[i]).SetValue(screen, archers[i]);
		Fill(screen);
	}

	/// <summary>The archery scene for the saved user, alone or for the players in pick order.</summary>
	protected void BuildArchery(string user, string mode = GameHelp.SingleMode, params string[] picks)
	{
		GameHelp.playMode = mode;
		GameHelp.eventTypeIndex = 3;
		GameHelp.eventDifficult = 0;
		GameHelp.userIndex = 0;
		GameHelp.WinnerName = null;
		GameKey.isLogin = false;
		GameHelp.seed = new[] { 1, 2, 3, 4 };
		GameHelp.singlePlayerName.Clear();
		GameHelp.MultiPlayName.Clear();
		GameHelp.MultiPlayName.AddRange(picks);
		foreach (var list in new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4,
			GameHelp.singlePlayScore5, GameHelp.MultiPlayScore1, GameHelp.MultiPlayScore2 }) list.Clear();
		XmlManager.ObjectToXml("dd", new GameData { UserName = user, Money = 1000, eventName = "", Medal = "" }, typeof(GameData));
		Headset();
		EngineLoop.Build(() =>
		{
			AudioManager audio = Add<AudioManager>("AudioManager");
			audio.bgAudioSource = audio.otherAudioSource = audio.winAS = audio.gameObject.AddComponent<AudioSource>();
			archers = names.Select(Archer).ToArray();
			game = Add<shejianControl>("archery");
			GameObject g = game.gameObject;
			Go("Camera", g);
			game.player = archers;
			game.ScrollBar = P<UIScrollBar>(g, "ScrollBar").gameObject;
			game.baUI = P<UISprite>(g, "baUI").gameObject;
			game.jianUI = P<TweenRotation>(g, "jianUI").gameObject;
			game.TimeLabel = P<UILabel>(g, "TimeLabel").gameObject;
			P<TweenScale>(g, "TimeLabel");
			foreach (string s in new[] { "start", "over", "middleLabel" }) game.study_heimu = P<Transform>(g, "study/" + s).parent.gameObject;
			game.arrow = Prefab("arrow", a => { P<Transform>(a, "joint1/GameObject"); P<Transform>(a, "joint1/spark 09"); });
			game.roundNumPrafab = Prefab("roundNum", r => { r.AddComponent<RoundTip>().roundNum = P<UILabel>(r, "num"); r.AddComponent<TweenScale>(); });
			game.texiao = Enumerable.Range(1, 10).Select(i => Prefab("ring" + i, r => { })).ToArray();
			game.pausePrefab_S = Prefab("pause", p => Fill(p.AddComponent<pauseManager>()).tips = new[] { Go("tip", p) });
			game.ssxSkill_tip = Prefab("ssxTip", t => { });
			game.ChangeBR = Prefab("ChangeBR", c => Fill(c.AddComponent<ChangeBr>()));
			game.paihangbang_S = Prefab("paihangbang_S", b =>
			{
				P<UIButton>(b, "Camera/Panel_BR/NextButton");
				Fill(b.AddComponent<rankings>()).rankSeed = Prefab("rankSeed", s => { Fill(s.AddComponent<RankSeed>()); s.AddComponent<TweenPosition>(); });
			});
			game.brainShow_single = Prefab("brainShow", b =>
			{
				BRManager br = b.AddComponent<BRManager>();
				br.abilityInfo = Prefab("abilityInfo", i => { foreach (string n in new[] { "abilityLabel", "infoLabel", "improve" }) P<UILabel>(i, n); });
				br.abilityProgress = Enumerable.Range(0, 7).Select(k => { P<Transform>(b, k + "/Sprite"); P<UILabel>(b, k + "/Label"); return P<UILabel>(b, k + "/Label 1").transform.parent.gameObject; }).ToArray();
				br.awards_S = Prefab("awards", a => Models(a.AddComponent<awards>()));
				Fill(br);
			});
			game.paihangbang_M = Prefab("paihangbang_M", b =>
			{
				P<UIButton>(b, "Camera/Panel_BR/NextButton");
				Ranking_M r = b.AddComponent<Ranking_M>();
				r.seed_M = Prefab("seed_M", s => { foreach (string n in new[] { "Label", "Score 1", "Score 2" }) P<UILabel>(s, n); });
				r.playerInfo = Prefab("playerInfo", s => { foreach (string n in new[] { "Player1", "Player2" }) { P<UISprite>(s, n); P<UILabel>(s, n + "/Label"); } });
				r.scorePrefab = Prefab("score", s => { P<UILabel>(s, "Sprite_bottom/player1Score"); P<UILabel>(s, "Sprite_bottom 1/player2Score"); });
				r.sm_sj = new Vector3[5];
				Fill(r);
			});
			game.awards_mutilplay = Prefab("awards_M", a => { Models(a.AddComponent<awards_mutilplay>()); Go("Camera 1", a); });
			game.mutliPlayerCard_prefab = Prefab("cards", c => c.AddComponent<MutliPlayerCard>().playerCards = Enumerable.Range(0, 5).Select(k =>
			{
				foreach (string n in new[] { "score", "indexLabel", "name" }) P<UILabel>(c, k + "/" + n);
				return P<UISprite>(c, k.ToString()).gameObject;
			}).ToArray());
			Fill(game);
		});
	}

	/// <summary>One frame with the finger at x in the given phase, while the headset reads att.</summary>
	protected void Finger(float x, TouchPhase phase, int att)
	{
		Reading(att, 50);
		Input.touches.Clear();
		Input.touches.Add(new Touch(new Vector2(x, 400), phase));
		EngineLoop.Tick();
		if (phase == TouchPhase.Ended) Input.touches.Clear();
	}

	/// <summary>A right-to-left swipe of pull pixels, held for hold seconds, then lifted unless told not to.</summary>
	protected void Shoot(int att, float pull = 600f, float hold = 1.2f, bool release = true)
	{
		Finger(1200f, TouchPhase.Began, att);
		for (int i = 1; i <= 4; i++) Finger(1200f - pull * i / 4, TouchPhase.Moved, att);
		for (float t = 0f; t < hold; t += EngineLoop.FrameTime) Finger(1200f - pull, TouchPhase.Stationary, att);
		if (release) Finger(1200f - pull, TouchPhase.Ended, att);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>Clicks the Next button of the results board on screen.</summary>
	protected static void Next(string board = "paihangbang_S(Clone)")
	{
		GameObject.Find(board).transform.Find("Camera/Panel_BR/NextButton").GetComponent<UIButton>().OnClick();
		EngineLoop.Tick();
	}
}
