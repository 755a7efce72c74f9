using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the prefabs of the screens all four sports share (results board, brain report, awards, round tip, and for two or
/// more players the score cards, handover, board and awards) as the game's prefabs hold them, and resets the meet before a
/// sport's scene. Call the builders inside EngineLoop.Build.
/// </summary>
public abstract class BoardsScene : Host
{
	protected static readonly string[] names = { "sdk", "ssx", "bj", "mmt", "ddh" };

	protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	/// <summary>Resets the GameHelp statics the sports read, writes the save as the menu does and puts the headset on.</summary>
	protected void Meet(string mode, string user, int money, params string[] picks)
	{
		foreach (FieldInfo f in typeof(GameHelp).GetFields()) if (f.FieldType.IsGenericType) ((System.Collections.IList)f.GetValue(null)).Clear();
		GameHelp.MultiPlayName.AddRange(picks);
		GameHelp.playMode = mode;
		GameHelp.eventDifficult = 0;
		GameHelp.WinnerName = null;
		GameHelp.seed = new[] { 1, 2, 3, 4 };
		GameKey.isLogin = false;
		XmlManager.ObjectToXml("dd", new GameData { UserName = user, Money = money, eventName = "", Medal = "" }, typeof(GameData));
		Headset();
	}

	/// <summary>A new prefab asset with the given components; children made under it are part of it.</summary>
	protected static GameObject Prefab(string name, params System.Type[] components)
	{
		GameObject go = Go(name);
		foreach (System.Type t in components) go.AddComponent(t);
		return EngineLoop.Prefab(go);
	}

	/// <summary>The round number tip (RoundTip).</summary>
	protected static GameObject Rounds() { return EngineLoop.Prefab(Fill(Add<RoundTip>("roundNum")).gameObject); }

	/// <summary>A prefab with a label at each path.</summary>
	protected static GameObject Labels(string name, params string[] paths)
	{
		GameObject go = Go(name);
		foreach (string p in paths) At<UILabel>(go, p);
		return EngineLoop.Prefab(go);
	}

	/// <summary>The awards screens' character models, with their Animators.</summary>
	static T Models<T>(T screen) where T : Component
	{
		foreach (string n in names)
			typeof(T).GetField("player_" + n).SetValue(screen, EngineLoop.Prefab(Add<Animator>(n).gameObject));
		return Fill(screen);
	}

	/// <summary>Clicks a board's Next button.</summary>
	protected static void Next(Component board) { board.transform.Find("Camera/Panel_BR/NextButton").GetComponent<UIButton>().OnClick(); }

	static GameObject WithNext(Component board)
	{
		At<UIButton>(board.gameObject, "Camera/Panel_BR/NextButton");
		return EngineLoop.Prefab(board.gameObject);
	}

	/// <summary>The results board (rankings) with its row prefab (RankSeed) and Next button.</summary>
	protected static GameObject RankingBoard()
	{
		RankSeed row = Fill(Add<RankSeed>("seed"));
		row.gameObject.AddComponent<TweenPosition>().enabled = false;
		rankings board = Add<rankings>("phb_S");
		board.rankSeed = EngineLoop.Prefab(row.gameObject);
		return WithNext(Fill(board));
	}

	/// <summary>The brain report (BRManager): seven ability rows, unlit, and the awards it opens.</summary>
	protected static GameObject BrainReport(GameObject awardsPrefab)
	{
		BRManager br = Add<BRManager>("showBrain");
		br.abilityInfo = Labels("abilityInfo", "abilityLabel", "infoLabel", "improve");
		br.awards_S = awardsPrefab;
		br.myGrid = Add<UIGrid>("grid", Go("scroll", br.gameObject)).gameObject;
		br.abilityProgress = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject row = br.abilityProgress[i] = Go("ability" + i, br.gameObject);
			At<UILabel>(row, "Label");
			At<UILabel>(row, "Label 1");
			Go("Sprite", row).SetActive(false);
		}
		return EngineLoop.Prefab(Fill(br).gameObject);
	}

	/// <summary>The single-player awards screen.</summary>
	protected static GameObject Awards() { return EngineLoop.Prefab(Models(Add<awards>("awards")).gameObject); }

	/// <summary>The score cards of up to five players (MutliPlayerCard).</summary>
	protected static GameObject PlayerCards()
	{
		MutliPlayerCard cards = Add<MutliPlayerCard>("playerCard");
		cards.playerCards = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject card = cards.playerCards[i] = At<UISprite>(cards.gameObject, "card" + i).gameObject;
			foreach (string n in new[] { "score", "indexLabel", "name" }) At<UILabel>(card, n);
		}
		return EngineLoop.Prefab(cards.gameObject);
	}

	/// <summary>The two-player board (Ranking_M) with a row for each of the given tries.</summary>
	protected static GameObject RankingBoardM(int tries)
	{
		Ranking_M board = Add<Ranking_M>("phb_M");
		board.seed_M = Labels("seed_M", "Label", "Score 1", "Score 2");
		board.playerInfo = Labels("playerInfo", "Player1/Label", "Player2/Label");
		for (int p = 1; p <= 2; p++) At<UISprite>(board.playerInfo, "Player" + p);
		board.scorePrefab = Labels("score", "Sprite_bottom/player1Score", "Sprite_bottom 1/player2Score");
		board.rootPanel = board.gameObject;
		board.sm_sj = new Vector3[tries];
		board.sm_other = new Vector3[tries];
		return WithNext(Fill(board));
	}

	/// <summary>The headset handover between two players (ChangeBr), with the pause it opens.</summary>
	protected static GameObject Handover(GameObject pause = null)
	{
		ChangeBr handover = Add<ChangeBr>("changeBr");
		handover.pausePrefab = pause;
		return EngineLoop.Prefab(Fill(handover).gameObject);
	}

	/// <summary>The headset changes heads: off for five seconds the handover's start button stays hidden; on again it
	/// shows, and is clicked.</summary>
	protected void HandOver()
	{
		ChangeBr handover = Find<ChangeBr>();
		for (int frame = 0; frame < 300; frame++)
		{
			if (frame % 60 == 0) Reading(0, 0, 200);
			EngineLoop.Tick();
			Assert.False(handover.startButton.activeSelf);
		}
		Reading(0, 0, 0);
		EngineLoop.Tick();
		Assert.True(handover.startButton.activeSelf);
		handover.ClickStartButton();
	}

	/// <summary>The awards screen for two or more players (awards_mutilplay).</summary>
	protected static GameObject AwardsM()
	{
		awards_mutilplay screen = Add<awards_mutilplay>("awards_M");
		Go("Camera 1", screen.gameObject);
		return EngineLoop.Prefab(Models(screen).gameObject);
	}
}
