/*
 * Plays the race event through a scene wired by hand and feeds one headset reading per simulated
 * second. Each runner's run-clip time decides when the Final100 marker and the finish-line
 * triggers fire. Scene builds five runners that share one face, one camera and one flash prefab.
 * It links raceManager to its single and multiplayer controllers, the finish line and Final100.
 * Race then ticks 60 frames per reading and does the clicking and trigger calls a player and the
 * physics would. The other facts call private methods by reflection to pin the false-start
 * average, tiredness bands, board order and time format, prizes, growth and MixArray.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests : BoardsScene
{
	/// <summary>
	/// These fields are set by Scene, so every fact that uses Race must call Scene first.
	/// </summary>
	raceManager rm;
	raceSingle rs;
	raceMultiplay rmu;
	ending end;
	Final100 final;
	raceAnimator[] runners;
	/// <summary>
	/// Last normalized run time seen per runner. A marker fires on the one frame a runner crosses
	/// it; a runner not yet seen counts as 0.
	/// </summary>
	readonly Dictionary<raceAnimator, float> was = new Dictionary<raceAnimator, float>();

	/// <summary>The race scene as the host builds it, with the headset on and sdk saved as the character.</summary>
	void Scene(string mode, float runLength, params string[] players)
	{
		GameHelp.eventTypeIndex = 2;
		GameHelp.curEventSpriteName = "eventName3";
		PlayerPrefs.SetString("loadlevelName", "race");
		// The third argument shows up later as the 100 money a fresh save holds, which the prize
		// totals of 800 and 100 build on.
		Meet(mode, "sdk", 100, players);
		EngineLoop.Build(() =>
		{
			Fill(Add<AudioManager>("AudioManager"));
			rm = Add<raceManager>("raceManager");
			GameObject face = Go("face"), cam = Go("userCamera"), flash = EngineLoop.Prefab(Go("flash"));
			// The face prefab gets four expression children, ep0 to ep3.
			face.AddComponent<ExpressinManager>().ep = Enumerable.Range(0, 4).Select(i => Go("ep" + i, face)).ToArray();
			face.AddComponent<SmoothLookAt>();
			cam.AddComponent<TweenRotation>().enabled = false;
			Go("Camera01", cam);
			// sdk is third here; the single controller moves the user's runner to players[0],
			// which the first fact asserts after start-up.
			runners = new[] { "ssx", "bj", "sdk", "mmt", "ddh" }.Select(n =>
			{
				GameObject go = Go(n);
				go.tag = "chongci";
				go.AddComponent<Animator>();
				go.AddComponent<BoxCollider>();
				Animation anim = go.AddComponent<Animation>();
				// Clip length sets how long a runner takes at speed 1. With 26, the 80% marker is
				// reached at 20.8 s and the finish at 26 s. ClampForever keeps normalizedTime from
				// wrapping back under the markers.
				anim.AddClip(new AnimationClip { length = runLength }, "run");
				anim["run"].wrapMode = WrapMode.ClampForever;
				anim.Play("run");
				raceAnimator r = go.AddComponent<raceAnimator>();
				r.at = anim;
				r.expressionPrefab = EngineLoop.Prefab(face);
				r.expressionParent = Go("head", go);
				r.flashEffects = flash;
				return r;
			}).ToArray();
			rs = Add<raceSingle>("single");
			rmu = Add<raceMultiplay>("multi");
			// The clones give the single controller separate arrays, so reordering them leaves
			// runners and the multiplayer arrays as they were.
			rs.players = (raceAnimator[])runners.Clone();
			rmu.player = runners;
			rs.playerAnimation = runners.Select(r => r.at).ToArray();
			rmu.playerAnimation = (Animation[])rs.playerAnimation.Clone();
			rs.userCameraPrefab = rmu.userCameraPrefab = EngineLoop.Prefab(cam);
			rmu.mutliPlayerCard_prefab = PlayerCards();
			rmu.phb_M = RankingBoardM(3);
			rmu.awards_M = AwardsM();
			rmu.changeBrPrefab = Handover();
			rmu.roundNumPrafab = Rounds();
			rmu.playerCardParent = Go("cards").transform;
			rmu.roundNumParent = Go("rounds").transform;
			rs.RM = rmu.RM = rm;
			rm.RS = rs;
			rm.rMulti = rmu;
			rm.singlePlay = rs.gameObject;
			rm.MultiPlay = rmu.gameObject;
			rm.awards_s = Awards();
			rm.attChangeTip = Prefab("attTip", typeof(ChangeAttTip));
			rm.pausePrefab_M = Pause();
			// Starts hidden; the false-start fact expects it shown once the user jumps the gun.
			Fill(rm).falseStartTip.SetActive(false);
			rm.falseStartTip.AddComponent<FalseStartTip>();
			rm.heimu.AddComponent<UIPanel>();
			rm.timeDownLabel.AddComponent<UILabel>();
			rm.timeDownLabel.AddComponent<TweenScale>();
			At<UILabel>(rm.topTimeLabel, "raceTime");
			Go("start", rm.study_heimu);
			Go("run", rm.study_heimu);
			end = Add<ending>("finishLine");
			final = Add<Final100>("final100");
			end.rm = final.rm = rm;
			end.phb_S = RankingBoard();
			end.showBrain_S = BrainReport(rm.awards_s);
		});
		EngineLoop.Tick();
	}

	/// <summary>Plays whole seconds, a reading a second; each frame the host clicks the tutorial away, enters the
	/// controller's false-start state, and fires Final100 at 80% of a runner's run clip and the finish line at 100%.</summary>
	void Race(float seconds, int attention, int meditation)
	{
		// Runs whole seconds: a fraction rounds up, so 0.5 runs one full second.
		for (int s = 0; s < seconds; s++)
		{
			Reading(attention, meditation);
			for (int f = 0; f < 60; f++)
			{
				EngineLoop.Tick();
				// rm is destroyed when the scene moves on, for example to the awards menu. After
				// that the loop only ticks.
				if (rm == null) continue;
				if (rm.study_heimu.activeSelf) rm.StudyNextButton();
				foreach (raceAnimator r in runners.Where(r => r.gameObject.activeInHierarchy))
				{
					if (r.am.GetBool("isQiangpao") && !r.am.GetCurrentAnimatorStateInfo(0).IsName("qiangpao")) r.am.Play("qiangpao");
					// before defaults to 0 for a runner seen for the first time.
					float before, now = r.at["run"].normalizedTime;
					was.TryGetValue(r, out before);
					was[r] = now;
					// Final100 is only triggered while its object is still active.
					if (before < 0.8f && now >= 0.8f && final.gameObject.activeSelf) EngineLoop.Call(final, "OnTriggerEnter", r.GetComponent<Collider>());
					if (before < 1f && now >= 1f) EngineLoop.Call(end, "OnTriggerEnter", r.GetComponent<Collider>());
				}
			}
		}
	}

	[Fact]
	public void RaceAloneRunsThroughTheBoardAndBrainReportToTheAwards()
	{
		Scene(GameHelp.SingleMode, 26f);
		raceAnimator user = rs.players[0];
		Assert.Equal("sdk", user.name);
		// Compared sorted so the order of the four ranges does not matter.
		Assert.Equal(new[] { "30-45", "45-55", "45-55", "55-70" }, rs.minRandom.Select((m, i) => m + "-" + rs.maxRandom[i]).OrderBy(r => r));
		rs.IsStart();
		// After 11 s every runner is running and the attention tip is up. With attention held at
		// 75 the user reaches speed 1.1, then the flash state at 1.3.
		Race(11f, 75, 60);
		Assert.All(runners, r => Assert.Equal(raceManager.RaceStay.run, r.playerStay));
		Assert.NotNull(Find<ChangeAttTip>());
		Race(4f, 75, 60);
		Assert.Equal(1.1f, user.at["run"].speed);
		Race(15f, 75, 60);
		Assert.Equal(raceManager.RaceStay.flash, user.playerStay);
		Assert.Equal(1.3f, user.at["run"].speed);
		Race(6f, 75, 60);
		Assert.Equal(5, GameHelp.singlePlayerName.Distinct().Count());
		// All five finished under distinct names and the user has the lowest time, so sdk wins.
		Assert.Equal(GameHelp.singlePlayScore.Min(), GameHelp.singlePlayScore[0]);
		rankings board = Find<rankings>();
		Assert.Equal("sdk", GameHelp.WinnerName);
		RankSeed top = board.peopleRanking[0].GetComponent<RankSeed>();
		Assert.Equal("SDK", top.playerName.text);
		Assert.Equal(241f / 255, top.ScoreLabel.color.g);
		Next(board);
		EngineLoop.Tick();
		BRManager report = Find<BRManager>();
		Assert.True(report.abilityProgress[1].transform.Find("Sprite").gameObject.activeSelf);
		// Gold at difficulty 0 gives 0.03 growth, the first cell of the growth table below. It is
		// shown as +0.03% and saved.
		Assert.Equal("+0.03%", report.abilityProgress[4].transform.Find("Label 1").GetComponent<UILabel>().text);
		Assert.Equal(0.03f, Saved().zhuanzhuwendingAbility);
		report.ShowAwards_S();
		EngineLoop.Tick();
		awards prize = Find<awards>();
		Assert.Equal("jinpai", prize.model.spriteName);
		// 800 is the save's starting 100 plus the 700 prize for gold at difficulty 0.
		Assert.Equal(800, Saved().Money);
		Assert.Equal("jinpai", Saved().Medal);
		prize.menu();
		EngineLoop.Tick();
		Assert.Equal("gameLoading", EngineLoop.currentScene);
		// Going to the menu loads gameLoading and empties the static name and score lists.
		Assert.Empty(GameHelp.singlePlayerName);
		Assert.Empty(GameHelp.singlePlayScore);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void TheSecondFalseStartEndsTheRaceInLastPlace()
	{
		Scene(GameHelp.SingleMode, 26f);
		rs.IsStart();
		// With meditation 30, the readings average under 40, the bound the FalseStart fact pins,
		// so the user jumps the gun.
		Race(11f, 80, 30);
		Assert.Equal(raceManager.RaceStay.qiangpao, rs.players[0].playerStay);
		Assert.True(rm.falseStartTip.activeSelf);
		// The game is frozen while the tip is up. SureBt resumes it and brings back the start
		// button with every clip rewound to 0.
		Assert.Equal(0f, Time.timeScale);
		rm.falseStartTip.GetComponent<FalseStartTip>().SureBt();
		Race(5f, 80, 30);
		Assert.True(rm.startButton_S.activeSelf);
		Assert.All(runners, r => Assert.Equal(0f, r.at["run"].time));
		rs.IsStart();
		// The second false start ends the race with the user last, index 4. Last place wins the
		// wooden medal and no money, so the save keeps its 100.
		Race(12f, 80, 30);
		Assert.Equal(4, GameHelp.userIndex);
		Assert.Equal("mupai", Find<awards>().model.spriteName);
		Assert.Equal(100, Saved().Money);
		Assert.Equal("mupai", Saved().Medal);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void RaceForTwoTakesThreeTriesEachAndNamesTheFasterWinner()
	{
		Scene(GameHelp.MultiMode, 8f, "sdk", "bj");
		// Left after sdk's first try through the pause overlay's main menu, the race leaves no names for a solo race.
		rmu.IsStart();
		Race(22f, 45, 60);
		rm.ClickPauseButton();
		Find<pauseManager>().ToMainmune();
		Assert.Empty(GameHelp.singlePlayerName);
		// The scene and the static headset instance are both cleared, so the second Scene starts
		// as fresh as the first.
		EngineLoop.Reset();
		ThinkGearManager.instance = null;
		Scene(GameHelp.MultiMode, 8f, "sdk", "bj");
		string firstTry = null;
		for (int player = 0; player < 2; player++)
		{
			for (int round = 0; round < 3; round++)
			{
				rmu.IsStart();
				// A second at attention 0 brings up the round tip, counted from 1.
				Race(1f, 0, 60);
				Assert.Equal((round + 1).ToString(), Find<RoundTip>().roundNum.text);
				// sdk runs at 45 and then 55 while bj runs at 90. Every bj time is therefore
				// lower, which the final max-and-min check relies on.
				Race(10f, player == 0 ? 45 : 90, 60);
				// A second after the gun: at 45 no band judges the runner tired yet, on each try's own clock.
				Assert.Equal(raceManager.RaceStay.run, runners.Single(r => r.gameObject.activeSelf).playerStay);
				Race(11f, player == 0 ? 55 : 90, 60);
				// Each try adds one score to its player's list.
				Assert.Equal(round + 1, (player == 0 ? GameHelp.MultiPlayScore1 : GameHelp.MultiPlayScore2).Count);
				// sdk's first try is read off the card to compare with the board's first row
				// later.
				if (player + round == 0) firstTry = Find<MutliPlayerCard>().playerCards[0].transform.Find("score").GetComponent<UILabel>().text;
			}
			// Stops before a hand-over after bj's last try, so the two-player board comes up
			// instead.
			if (player == 1) break;
			Assert.Equal("bj", runners.Single(r => r.gameObject.activeSelf).name);
			HandOver();
		}
		Ranking_M board = Find<Ranking_M>();
		Assert.Equal("bj", GameHelp.WinnerName);
		Assert.True(GameHelp.MultiPlayScore2.Max() < GameHelp.MultiPlayScore1.Min());
		Assert.Equal(firstTry, board.smPanel.transform.GetChild(0).Find("Score 1").GetComponent<UILabel>().text);
		Next(board);
		EngineLoop.Tick();
		awards_mutilplay prize = Find<awards_mutilplay>();
		Assert.Equal("BJ", prize.winLabel.text);
		prize.menu();
		EngineLoop.Tick();
		Assert.Equal("gameLoading", EngineLoop.currentScene);
		Assert.Empty(GameHelp.MultiPlayName);
		Assert.Empty(GameHelp.singlePlayerName);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void FalseStartAverageAndSpeedAndTirednessBands()
	{
		Scene(GameHelp.SingleMode, 26f);
		rs.IsStart();
		// Nine readings of 40 average exactly 40 and pass with "". Eight of 40 and one of 39
		// average 359/9, about 39.9, so sdk's name comes back.
		Assert.Equal("", Call(rm, "FalseStart", Enumerable.Repeat(40, 9).ToList(), "sdk"));
		Assert.Equal("sdk", Call(rm, "FalseStart", Enumerable.Repeat(40, 8).Append(39).ToList(), "sdk"));
		raceAnimator r = rs.players[1];
		r.playerStay = raceManager.RaceStay.run;
		// Each row sets playTime, calls the single (S) or multiplayer (M) method twice, and checks
		// speed. 0.5 always comes with isTired set. At 15 s, attention 34 is tired but 35 runs at
		// 0.9. In multiplayer the same cuts fall at 3, 5 and 8 s.
		foreach (var (method, time, att, speed) in new[] { ("S", 5f, 95, 1.3f), ("S", 5f, 20, .8f), ("S", 15f, 34, .5f), ("S", 15f, 35, .9f), ("S", 25f, 44, .5f),
			("S", 25f, 60, 1f), ("S", 35f, 49, .5f), ("S", 35f, 85, 1.2f), ("S", 35f, 75, 1.1f), ("M", 3f, 34, .5f), ("M", 5f, 44, .5f),
			("M", 8f, 49, .5f), ("M", 8f, 50, 1f), ("M", 1f, 20, .8f) })
		{
			rm.playTime = time;
			Call(rm, "TiredTrasition_" + method, r, att);
			Call(rm, "TiredTrasition_" + method, r, att);
			Assert.Equal(speed, r.at["run"].speed);
			Assert.Equal(speed == .5f, r.am.GetBool("isTired"));
		}
	}

	[Fact]
	public void BoardRanksTimesUpAndScoresDownWithTiesInEntryOrderAndTimesReadMmSsCc()
	{
		GameObject prefab = null;
		EngineLoop.Build(() => prefab = RankingBoard());
		GameHelp.eventTypeIndex = 2;
		GameHelp.playMode = GameHelp.SingleMode;
		GameHelp.singlePlayerName = new List<string> { "sdk", "ssx", "bj", "mmt", "ddh" };
		// Times rank upward and ties keep entry order. ssx and mmt both have 20 and ssx entered
		// first. sdk at 30 lands fourth, so userIndex is 3.
		GameHelp.singlePlayScore = new List<float> { 30f, 20f, 25f, 20f, 40f };
		rankings board = Open<rankings>(prefab);
		Assert.Equal(new[] { "SSX", "MMT", "BJ", "SDK", "DDH" }, Rows(board));
		Assert.Equal("00:20:00", board.peopleRanking[0].GetComponent<RankSeed>().ScoreLabel.text);
		Assert.Equal(3, GameHelp.userIndex);
		foreach (Component c in new Component[] { board, Add<MutliPlayerCard>("cards"), Add<Ranking_M>("phb_M") })
			Assert.Equal(new[] { "00:00:05", "00:05:25", "01:15:50", "10:00:75", "01:01:50" },
				new[] { .05f, 5.25f, 75.5f, 600.75f, 3661.5f }.Select(t => Call(c, "RunTimer", t)));
		// Event 0 ranks summed scores downward: ssx 140, sdk 130, bj 120, ddh 120, mmt 0. bj and
		// ddh tie and keep entry order. A try of 0 shows as x, and the user's total 130 is stored
		// as liftingScore.
		GameHelp.eventTypeIndex = 0;
		GameHelp.singlePlayScore1 = new List<float> { 50, 0, 80 };
		GameHelp.singlePlayScore2 = new List<float> { 70, 70, 0 };
		GameHelp.singlePlayScore3 = new List<float> { 40, 40, 40 };
		GameHelp.singlePlayScore4 = new List<float> { 0, 0, 0 };
		GameHelp.singlePlayScore5 = new List<float> { 100, 20, 0 };
		board = Open<rankings>(prefab);
		Assert.Equal(new[] { "SSX", "SDK", "BJ", "DDH", "MMT" }, Rows(board));
		Assert.Equal(new[] { "50.0", "x", "80.0", "130.0" }, board.peopleRanking[1].GetComponent<RankSeed>().lift.Select(l => l.text));
		Assert.Equal(130f, GameHelp.liftingScore);
		Assert.Equal(1, GameHelp.userIndex);
	}

	[Fact]
	public void TwoPlayerBoardNamesTheLowerBestTimeOrHigherTotalAndAPlayerWithNoTimeLoses()
	{
		GameObject prefab = null;
		EngineLoop.Build(() => prefab = RankingBoardM(3));
		GameHelp.MultiPlayName = new List<string> { "sdk", "bj" };
		// In timed events (2) the lower best non-zero time wins: 10 against 9.5 names bj. A player
		// with no time loses, and when neither has one, or on a tie, sdk is named. In event 0 the
		// higher total wins: 10 against 10 goes to sdk, and 4 against 7 to bj.
		foreach (var (type, one, two, winner) in new[] { (2, new[] { 10f, 0, 12 }, new[] { 11f, 9.5f, 0 }, "bj"), (2, new[] { 10f, 11, 12 }, new[] { 12f, 10, 11 }, "sdk"),
			(2, new[] { 0f, 0, 0 }, new[] { 20f, 0, 0 }, "bj"), (2, new[] { 20f, 0, 0 }, new[] { 0f, 0, 0 }, "sdk"), (2, new[] { 0f, 0, 0 }, new[] { 0f, 0, 0 }, "sdk"),
			(0, new[] { 5f, 0, 5 }, new[] { 4f, 4, 2 }, "sdk"), (0, new[] { 1f, 0, 3 }, new[] { 3f, 3, 1 }, "bj") })
		{
			GameHelp.eventTypeIndex = type;
			GameHelp.MultiPlayScore1 = one.ToList();
			GameHelp.MultiPlayScore2 = two.ToList();
			Ranking_M board = Open<Ranking_M>(prefab);
			Assert.Equal(winner, GameHelp.WinnerName);
			// Checks the second try's cell: x where it is 0, and 00:11:00 for 11 s.
			Assert.Equal(one[1] == 0 ? "x" : "00:11:00", board.smPanel.transform.GetChild(1).Find("Score 1").GetComponent<UILabel>().text);
			// Destroyed so the next Open's board is the only one on screen.
			Object.DestroyImmediate(board.gameObject);
		}
	}

	[Fact]
	public void PrizeAndMedalByPlaceAndDifficultyAndBrainGrowthTable()
	{
		Headset();
		GameObject prefab = null;
		EngineLoop.Build(() => { Fill(Add<AudioManager>("audio")); prefab = Awards(); });
		XmlManager.ObjectToXml("dd", new GameData { Money = 0, eventName = "", Medal = "" }, typeof(GameData));
		GameHelp.singlePlayerName = new List<string> { "sdk" };
		GameHelp.eventTypeIndex = 2;
		int money = 0;
		// Each row gives difficulty, place, prize and medal. Gold pays 700 at difficulty 0 and
		// 5000 at 2, silver pays 1000 at 1, and bronze pays 1400 at 2. Fourth place gets nothing
		// and the wooden medal. money adds up across rows, as the save does.
		foreach (var (difficulty, place, prize, medal) in new[] { (0, 0, 700, "jinpai"), (1, 1, 1000, "yinpai"), (2, 2, 1400, "tongpai"), (2, 0, 5000, "jinpai"), (1, 3, 0, "mupai") })
		{
			GameHelp.eventDifficult = difficulty;
			GameHelp.userIndex = place;
			awards screen = Open<awards>(prefab);
			Assert.Equal(money += prize, Saved().Money);
			Assert.Equal(medal, screen.model.spriteName);
			// Each medal also sets a counter named runing plus the medal and difficulty to 1.
			if (place < 3) Assert.Equal(1, typeof(GameHelp).GetField("runing" + new[] { "Gold", "Silver", "Bronze" }[place] + "_" + difficulty).GetValue(null));
			Object.DestroyImmediate(screen.gameObject);
		}
		BRManager report = Add<BRManager>("report");
		// Rows are difficulty 0 to 2 and columns are place 0 to 3. Fourth place never grows.
		float[,] growth = { { .03f, .01f, .005f, 0 }, { .05f, .03f, .01f, 0 }, { .1f, .05f, .03f, 0 } };
		for (int d = 0; d < 3; d++)
			for (GameHelp.userIndex = 0; GameHelp.userIndex < 4; GameHelp.userIndex++)
			{
				GameHelp.eventDifficult = d;
				Assert.Equal(growth[d, GameHelp.userIndex], Call(report, "AbilityGrowth"));
			}
	}

	[Fact]
	public void MixArrayKeepsTheSeedsValues()
	{
		int[] seed = { 1, 2, 3, 4 };
		for (int i = 0; i < 20; i++)
		{
			// The shuffled copy must hold the same four values, and the seed must too. Twenty runs
			// cover several shuffles.
			Assert.Equal(new[] { 1, 2, 3, 4 }, ((int[])GameHelp.MixArray(seed, typeof(int))).OrderBy(v => v));
			Assert.Equal(new[] { 1, 2, 3, 4 }, seed.OrderBy(v => v));
		}
	}

	static T Open<T>(GameObject prefab) where T : Component
	{
		// Ticks once so the screen's start code has filled its labels before the caller reads
		// them.
		T screen = ((GameObject)Object.Instantiate(prefab)).GetComponent<T>();
		EngineLoop.Tick();
		return screen;
	}

	static string[] Rows(rankings board) { return board.peopleRanking.Select(p => p.GetComponent<RankSeed>().playerName.text).ToArray(); }

	static object Call(object o, string method, params object[] args)
	{
		// Finds public or private instance methods by name, so the facts can pin private rules
		// directly.
		return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args);
	}
}
