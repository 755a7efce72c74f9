/*
 * xUnit tests that drive the archery scene frame by frame. Each test calls BuildArchery first,
 * then Play, then SkipCurScene before its first shot. It shoots with simulated swipes through
 * Shoot and Finger and moves the simulated clock with EngineLoop.Run, RunUntil or Tick. It then
 * asserts on the GameHelp score lists, on labels, on the save and on an empty EngineLoop.errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArcheryTests : ArcheryScene
{
	/// <summary>
	/// Copies the five single-player score lists into arrays in player order, with the user's list
	/// first. A later round then cannot change a snapshot the test is asserting on.
	/// </summary>
	static float[][] Single()
	{
		return new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5 }.Select(l => l.ToArray()).ToArray();
	}

	[Fact]
	public void ArcheryAloneRunsFiveRoundsThenTheReportAndTheAwards()
	{
		BuildArchery("sdk");
		Play(1f, 95, 50);
		game.SkipCurScene();
		Assert.False(game.skipCutSceneBt.activeSelf);
		// Round r must leave r scores in every list and show the user's total as 10·r; for
		// example, round 3 gives "30.0".
		for (int round = 1; round <= 5; round++)
		{
			Shoot(95);
			Assert.True(EngineLoop.RunUntil(() => Find<rankings>() != null, 40f));
			// One more frame after the board appears, before its rows are read.
			EngineLoop.Tick();
			Assert.All(Single(), s => Assert.Equal(round, s.Length));
			Assert.Equal((10 * round).ToString("0.0"), Find<rankings>().rs[0].archery[5].text);
			Next();
		}
		// Opens the awards directly instead of waiting for the brain report to open them.
		Find<BRManager>().ShowAwards_S();
		EngineLoop.Tick();
		Assert.Equal(new float[] { 10, 10, 10, 10, 10 }, GameHelp.singlePlayScore1);
		Assert.All(Single().Skip(1).SelectMany(s => s), s => Assert.InRange(s, 1, 7));
		Assert.Equal("sdk", GameHelp.WinnerName);
		Assert.Equal("jinpai", Find<awards>().model.spriteName);
		GameData saved = Saved();
		// Meet wrote Money = 1000, so the test expects 700 to be added.
		Assert.Equal(1700, saved.Money);
		Assert.Equal(0.03f, saved.shunjianjizhongAbility);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void TheRingScoreFollowsTheAttentionBands()
	{
		BuildArchery("sdk");
		Play(1f, 50, 50);
		game.SkipCurScene();
		// Each pair is a reading and the ring it must show after 0.1 s. The pairs sit on both
		// sides of each edge (91/90, 81/80, 41/40), which pins the band limits.
		foreach (int[] band in new[] { new[] { 100, 10 }, new[] { 91, 10 }, new[] { 90, 9 }, new[] { 81, 9 }, new[] { 80, 8 }, new[] { 70, 7 }, new[] { 60, 6 }, new[] { 50, 5 }, new[] { 41, 5 }, new[] { 40, 4 }, new[] { 31, 4 } })
		{
			Reading(band[0], 50);
			EngineLoop.Run(0.1f);
			Assert.Equal(band[1].ToString(), game.huanshuLabel.text);
		}
		Reading(30, 50);
		EngineLoop.Run(0.1f);
		// Below 31 the ring is only bounded to 1..3, and the scroll bar only to a range.
		Assert.InRange(int.Parse(game.huanshuLabel.text), 1, 3);
		Assert.InRange(game.ScrollBar.GetComponent<UIScrollBar>().value, 0.732f, 0.988f);
		// A computer archer drawing 30 or under shows the ring it recorded through its draw and flight.
		int[] lower = GameHelp.lower;
		// GameHelp.lower is an int[], not a generic type, so Meet does not reset it. The finally
		// block puts the old table back so other tests are not affected.
		GameHelp.lower = new[] { 0, 31, 0, 31, 0, 31, 0, 31 };
		try
		{
			Shoot(30);
			Assert.True(EngineLoop.RunUntil(() => GameHelp.singlePlayScore2.Count == 1, 10f));
			// Checks the label on every frame for 6 s, not only at the end.
			for (float t = 0f; t < 6f; t += EngineLoop.FrameTime, EngineLoop.Tick()) Assert.Equal(GameHelp.singlePlayScore2[0].ToString(), game.huanshuLabel.text);
		}
		finally { GameHelp.lower = lower; }
	}

	[Fact]
	public void OnlyAFullPullHeldASecondArmsTheShotAndFifteenSecondsFireIt()
	{
		BuildArchery("sdk");
		Play(1f, 75, 50);
		game.SkipCurScene();
		// A 450-pixel pull, short of the default 600, must not arm the shot even when held 2 s.
		Shoot(75, pull: 450f, hold: 2f);
		Assert.False(game.jianUI.activeSelf);
		Shoot(75, hold: 0.5f);
		Assert.False(game.jianUI.activeSelf);
		Assert.False(game.baUI.activeSelf);
		Assert.Null(GameObject.Find("arrow(Clone)"));
		// The finger stays down, so only the countdown can fire the arrow.
		Shoot(75, hold: 1.1f, release: false);
		Assert.True(game.jianUI.activeSelf);
		Assert.Equal("14", game.TimeLabel.GetComponent<UILabel>().text);
		// 600 is where a full pull from 1200 rests. After 13.5 s more the timer shows 1 and no
		// arrow exists yet.
		for (float t = 0f; t < 13.5f; t += EngineLoop.FrameTime) Finger(600f, TouchPhase.Stationary, 75);
		Assert.Null(GameObject.Find("arrow(Clone)"));
		Assert.Equal("1", game.TimeLabel.GetComponent<UILabel>().text);
		for (float t = 0f; t < 0.6f; t += EngineLoop.FrameTime) Finger(600f, TouchPhase.Stationary, 75);
		Assert.NotNull(GameObject.Find("arrow(Clone)"));
		Finger(600f, TouchPhase.Ended, 75);
		// The release after the timed shot must not add a second score; a single 8 is expected.
		Play(6f, 75, 50);
		Assert.Equal(new float[] { 8 }, GameHelp.singlePlayScore1);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void SsxShootsASixthArrowAndKeepsItsBestFive()
	{
		BuildArchery("ssx");
		Play(1f, 95, 50);
		game.SkipCurScene();
		foreach (int att in new[] { 95, 55, 85, 35, 75 })
		{
			Shoot(att);
			// The fifth round's last computer archer is skipped.
			if (att == 75)
			{
				Assert.True(EngineLoop.RunUntil(() => GameHelp.singlePlayScore5.Count == 5, 40f));
				game.SkipCurNPC();
				EngineLoop.Tick();
			}
			Assert.True(EngineLoop.RunUntil(() => Find<rankings>() != null, 40f));
			Next();
		}
		Assert.Equal(new float[] { 10, 6, 9, 4, 8 }, GameHelp.singlePlayScore1);
		// After five rounds there must be no brain report yet, because a sixth arrow follows.
		Assert.Null(Find<BRManager>());
		Shoot(65);
		Assert.True(EngineLoop.RunUntil(() => Find<rankings>() != null, 10f));
		// The new score is expected to join the five, the 4 to be dropped, and the rest kept in
		// ascending order.
		Assert.Equal(new float[] { 6, 7, 8, 9, 10 }, GameHelp.singlePlayScore1);
		Assert.All(Single().Skip(1), s => Assert.Equal(5, s.Length));
		Next();
		Assert.NotNull(Find<BRManager>());
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void SkipsAndThePauseCountEachComputerArcherOnceAndTheRounds()
	{
		BuildArchery("bj");
		GameHelp.eventDifficult = 2;
		Play(1f, 95, 50);
		game.SkipCurScene();
		Assert.Equal("1", Find<RoundTip>().roundNum.text);
		Shoot(95);
		EngineLoop.Run(6f);
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, Single().Select(s => s.Length));
		game.pauseButton();
		// Time.Advance scales deltaTime by timeScale, so 10 s at scale 0 must add no score.
		EngineLoop.Run(10f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, Single().Select(s => s.Length));
		Find<pauseManager>().Return();
		Assert.Equal(1f, Time.timeScale);
		// The skipped archer's score is expected at once, without a frame.
		game.SkipCurNPC();
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, Single().Select(s => s.Length));
		EngineLoop.Run(7f);
		Assert.Equal(new[] { 1, 1, 1, 1, 0 }, Single().Select(s => s.Length));
		// Skipping the round must leave exactly one score per player, with each computer score in
		// 5..10.
		game.SkipCurRound();
		Assert.All(Single(), s => Assert.Single(s));
		Assert.All(Single().Skip(1), s => Assert.InRange(s[0], 5, 10));
		EngineLoop.Tick();
		Assert.NotNull(Find<rankings>());
		Next();
		Assert.Equal("2", Find<RoundTip>().roundNum.text);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void ArcheryForTwoTakesFiveArrowsEachInPickOrderThenTheBoardAndTheAwards()
	{
		// With picks "bj" then "mmt", MultiPlayScore1 belongs to bj and MultiPlayScore2 to mmt.
		BuildArchery("sdk", GameHelp.MultiMode, "bj", "mmt");
		Play(1f, 95, 50);
		game.SkipCurScene();
		Assert.NotNull(GameObject.Find("bj(Clone)"));
		MutliPlayerCard cards = Find<MutliPlayerCard>();
		for (int shot = 1; shot <= 5; shot++)
		{
			Shoot(95);
			Play(8f, 95, 50);
		}
		// Five shots of 10 give the card total "50"; the second card later shows 5 × 6 = "30".
		Assert.Equal("50", cards.playerCards[0].transform.Find("score").GetComponent<UILabel>().text);
		Assert.False(Find<ChangeBr>().startButton.activeSelf);
		// The handover must run before the second player's scene.
		HandOver();
		Play(1f, 55, 50);
		game.SkipCurScene();
		Assert.NotNull(GameObject.Find("mmt(Clone)"));
		for (int shot = 1; shot <= 5; shot++)
		{
			Shoot(55);
			Play(8f, 55, 50);
		}
		Assert.Equal(new float[] { 10, 10, 10, 10, 10 }, GameHelp.MultiPlayScore1);
		Assert.Equal(new float[] { 6, 6, 6, 6, 6 }, GameHelp.MultiPlayScore2);
		Assert.Equal("30", cards.playerCards[1].transform.Find("score").GetComponent<UILabel>().text);
		Assert.Equal("B", cards.playerCards[1].transform.Find("indexLabel").GetComponent<UILabel>().text);
		// bj wins with 50 against 30.
		Assert.Equal("bj", GameHelp.WinnerName);
		Next("phb_M(Clone)");
		Assert.Equal(Localization.Get("bj"), Find<awards_mutilplay>().winLabel.text);
		Assert.Empty(EngineLoop.errors);
	}

	[Theory, InlineData(3), InlineData(2)]
	public void ThePodiumTotalsEachPlayersRoundsRanksThemAndNamesTheWinner(int type)
	{
		BuildArchery("sdk");
		// Type 2 shows one total a player, its label wired at index 0 only.
		GameHelp.eventTypeIndex = type;
		// Totals are 38, 48, 25, 45 and 15. Type 3 gets every round, and type 2 gets only these
		// sums in singlePlayScore.
		float[][] rounds = { new float[] { 8, 7, 9, 6, 8 }, new float[] { 10, 9, 10, 9, 10 }, new float[] { 5, 5, 5, 5, 5 }, new float[] { 9, 9, 9, 9, 9 }, new float[] { 1, 2, 3, 4, 5 } };
		rankings_shejian board = null;
		EngineLoop.Build(() =>
		{
			board = Add<rankings_shejian>("podium");
			board.label1 = new UILabel[5]; board.label2 = new UILabel[5]; board.label3 = new UILabel[5]; board.label4 = new UILabel[5]; board.label5 = new UILabel[5];
			board.playerName = new UILabel[5]; board.ScoreLabel = new UILabel[5];
			// Each rotation tween's onFinished calls its row's labelNRotate, in the same index
			// order as the people rows.
			EventDelegate.Callback[] turns = { board.label1Rotate, board.label2Rotate, board.label3Rotate, board.label4Rotate, board.label5Rotate };
			for (int k = 0; k < 5; k++)
			{
				GameHelp.singlePlayerName.Add(names[k]);
				if (type == 3) new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5 }[k].AddRange(rounds[k]);
				else GameHelp.singlePlayScore.Add(rounds[k].Sum());
				GameObject people = board.peopleRanking[k] = At<UISprite>(board.gameObject, "people" + k).gameObject;
				people.AddComponent<TweenPosition>();
				people.AddComponent<TweenRotation>().onFinished.Add(new EventDelegate(turns[k]));
				foreach (string n in new[] { "sj/Label", "sj/ScoreTotal", "sj/Score 01", "sj/Score 11", "sj/Score 21", "sj/Score 31", "sj/Score 41", "race/Label", "race/ScoreTotal", "three" }) At<UILabel>(people, n);
				board.RankingPos[k] = new Vector3(0, -100 * k, 0);
			}
		});
		// 2.5 s lets the tweens finish so the rotate callbacks fill the labels.
		EngineLoop.Run(2.5f);
		Assert.Equal(new[] { "38", "48", "25", "45", "15" }, board.ScoreLabel.Select(l => l.text));
		Assert.Equal(Localization.Get("ssx"), board.playerName[1].text);
		// ssx is names[1] and has the highest total, 48.
		Assert.Equal("ssx", GameHelp.WinnerName);
		Assert.Equal(2, GameHelp.userIndex);
		// Rows are reordered by total from highest to lowest: 48, 45, 38, 25, 15.
		Assert.Equal(new[] { "people1", "people3", "people0", "people2", "people4" }, board.peopleRanking.Select(p => p.name));
		Assert.Equal("paihangbangdiyiming", board.peopleRanking[0].GetComponent<UISprite>().spriteName);
		// The third-ranked row moves to RankingPos[2], which is 2 × −100 on y.
		Assert.Equal(new Vector3(0, -200, 0), board.peopleRanking[2].transform.localPosition);
		Assert.Empty(EngineLoop.errors);
	}
}
