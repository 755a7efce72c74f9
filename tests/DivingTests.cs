/*
 * Tests the diving event end to end on the DivingScene build: the degree choice and start buttons,
 * the headset-driven countdown with its meditation threshold, and each dive's splash and score.
 * They also cover the ranking boards, the brain report, awards and saved money. Scores land in
 * GameHelp's static per-diver lists, and the asserts read them against divingDegree, where index 0
 * is the user's degree and 1 to 4 belong to the computer divers. A dive scores its degree plus +4
 * for a small splash, +2 for a middle one or -2 for a large one. Time moves through Play and
 * PlayUntil, with one headset reading a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DivingTests : DivingScene
{
	/// <summary>
	/// A new array on each get over the five static lists, so Singles[i] is diver i's scores by
	/// round.
	/// </summary>
	static List<float>[] Singles { get { return new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5 }; } }

	[Fact]
	public void DivingAloneRunsThreeRoundsOfFiveDiversThenTheBrainReportAndAwards()
	{
		// firstDive sets the "Diving" preference to 0, which brings up the guide in round 0.
		BuildDiving("single", firstDive: true);
		Assert.Equal(new[] { "ssx", "sdk", "bj", "mmt", "ddh" }, GameHelp.singlePlayerName);
		for (int round = 0; round < 3; round++)
		{
			// One Add click from 2.4 lands on 2.8, the degree scored below.
			ChooseDegree(1);
			Assert.True(ui.startButton_S.activeSelf);
			Play(1f, 50, 75);
			single.IsStart_S();
			Assert.False(ui.startButton_S.activeSelf || ui.selectDegreeUI.activeSelf);
			if (round == 0)
			{
				// The first-dive guide stops the countdown twice; its button lets time run again.
				Assert.True(ui.study_heimu.activeSelf);
				// With the guide up, three seconds pass and the countdown still reads 10;
				// StudyOver lets it run until the guide returns within 8 seconds with time at 0.
				Play(3f, 50, 75);
				Assert.Equal("10", dm.td_10s.GetComponent<UILabel>().text);
				ui.StudyOver();
				Assert.True(PlayUntil(() => ui.study_heimu.activeSelf, 75, 8f));
				Assert.Equal(0f, Time.timeScale);
				ui.StudyOver();
			}
			// Every reading is above 2.8's threshold of 60: the bar empties, the splash is small (+4).
			Assert.True(PlayUntil(() => GameHelp.singlePlayScore1.Count > round, 75, 20f));
			// An almost empty bar and water level 0 go with the small splash.
			Assert.True(ui.med_gameSprite.fillAmount < 0.2f);
			Assert.Equal(0, dm.waterLevel);
			Assert.Equal(2.8f + 4f, GameHelp.singlePlayScore1[round]);
			Assert.True(PlayUntil(() => Find<rankings>() != null, 75));
			if (round == 0)
				Assert.Equal(new[] { 2.4f, 2.8f, 2.8f, 3.5f }, GameHelp.divingDegree.Skip(1).OrderBy(d => d));
			for (int i = 1; i < 5; i++)
				Assert.Contains(Singles[i][round], new[] { -2f, 2f, 4f }.Select(w => GameHelp.divingDegree[i] + w));
			Assert.All(Singles, l => Assert.Equal(round + 1, l.Count));
			rankings board = Find<rankings>();
			EngineLoop.Run(3f);
			// Each row's lift[3] is read as its total; the rows must be in descending order, and
			// GameHelp.userIndex indexes them, so it is the user's place on the board.
			float[] totals = board.peopleRanking.Select(p => float.Parse(p.GetComponent<RankSeed>().lift[3].text)).ToArray();
			Assert.Equal(totals.OrderByDescending(t => t), totals);
			Assert.Equal(GameHelp.singlePlayScore1.Sum().ToString("0.0"), totals[GameHelp.userIndex].ToString("0.0"));
			Next(board);
			if (round < 2) Assert.True(ui.selectDegreeUI.activeSelf && ui.startButton_S.activeSelf);
		}
		BRManager brain = Find<BRManager>();
		// The brain report has stored a positive jingsirudingAbility in the save.
		Assert.True(Saved().jingsirudingAbility > 0f);
		brain.ShowAwards_S();
		EngineLoop.Tick();
		awards medal = Find<awards>();
		// By place 0 to 4: jinpai, yinpai, tongpai, mupai, mupai, and 700, 350, 100, 0 or 0 money
		// added to the 100 the scene was set up with.
		Assert.Equal(new[] { "jinpai", "yinpai", "tongpai", "mupai", "mupai" }[GameHelp.userIndex], medal.model.spriteName);
		Assert.Equal(100 + new[] { 700, 350, 100, 0, 0 }[GameHelp.userIndex], Saved().Money);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void DivingForTwoTakesThreeDivesEachAroundAHeadsetSwapThenTheBoardAndAwards()
	{
		BuildDiving("Multiplay");
		// The multiplayer build leaves no single-player component (destroyed objects compare equal
		// to null).
		Assert.True(single == null);
		for (int dive = 0; dive < 6; dive++)
		{
			if (dive == 3)
			{
				// The headset swap comes after each player's three dives.
				HandOver();
			}
			Assert.True(PlayUntil(() => ui.selectDegreeUI.activeSelf, 50, 10f));
			// After the first dive the start button stands beside the choice: the degree shown is the one dived.
			for (int i = 0; i < (dive < 3 ? 0 : 4); i++) ui.AddDegree();
			if (dive == 0) ui.StartButton();
			// Four Add clicks take 2.4 to 4.1, the top degree.
			Assert.Equal(dive < 3 ? "2.4" : "4.1", ui.selectedDegree.text);
			Assert.True(ui.startButton_M.activeSelf);
			// The first player dives at meditation 70, the second at 20.
			Play(1f, 50, dive < 3 ? 70 : 20);
			multi.IsStart();
			Assert.False(ui.selectDegreeUI.activeSelf);
			if (dive == 0)
			{
				// Pausing at the first dive stops time: five seconds pass with the countdown still
				// at 10, and Return lets it run again.
				ui.Pause();
				Play(5f, 50, 70);
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal("10", dm.td_10s.GetComponent<UILabel>().text);
				Find<pauseManager>().Return();
			}
			// Each dive adds exactly one score to one of the two players' lists.
			Assert.True(PlayUntil(() => GameHelp.MultiPlayScore1.Count + GameHelp.MultiPlayScore2.Count > dive, dive < 3 ? 70 : 20, 20f));
		}
		// The first picked dives 2.4 calm (small splash, +4), the second 4.1 tense (large splash, -2).
		Assert.Equal(Enumerable.Repeat(2.4f + 4f, 3), GameHelp.MultiPlayScore1);
		Assert.Equal(Enumerable.Repeat(4.1f - 2f, 3), GameHelp.MultiPlayScore2);
		MutliPlayerCard card = dm.playerCardParent.GetChild(0).GetComponent<MutliPlayerCard>();
		// The second card shows the second player's total, 3 x 2.1 = 6.3.
		Assert.Equal(GameHelp.MultiPlayScore2.Sum().ToString(), card.playerCards[1].transform.Find("score").GetComponent<UILabel>().text);
		Assert.True(PlayUntil(() => Find<Ranking_M>() != null, 20, 5f));
		EngineLoop.Tick();
		// 3 x 6.4 = 19.2 beats 6.3, so "sdk" wins and the awards label shows the name in capitals.
		Assert.Equal("sdk", GameHelp.WinnerName);
		Next(Find<Ranking_M>());
		EngineLoop.Tick();
		Assert.Equal("SDK", Find<awards_mutilplay>().winLabel.text);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void EachDegreeSetsItsCalmThresholdAndSplashLimits()
	{
		BuildDiving("single");
		// A copy of the first diver is taken before the single-player component goes, so the
		// manager drives the copy directly.
		DivingAnimation diver = UnityEngine.Object.Instantiate(single.player[0]) as DivingAnimation;
		UnityEngine.Object.DestroyImmediate(single);
		// No user camera: the dive runs without it.
		int[,] limits = { { 3, 5 }, { 4, 6 }, { 5, 7 }, { 6, 7 }, { 7, 8 } };
		for (int d = 0; d < 5; d++)
		{
			// The threshold is the second limit times ten, so 50 for the first degree and 80 for
			// the fifth.
			int threshold = limits[d, 1] * 10;
			// Calm counts just under the middle limit, at it, and at the small-splash limit.
			int[] counts = { limits[d, 0] - 1, limits[d, 0], limits[d, 1] };
			for (int c = 0; c < 3; c++)
			{
				// Init resets the choice to 2.4, so ChooseDegree(d) lands on the d-th of the five
				// degrees.
				ui.Init();
				ChooseDegree(d);
				// count readings pass the threshold; a reading equal to it is not calm.
				int[] meds = Enumerable.Range(0, 11).Select(i => i < counts[c] ? threshold + 1 : threshold).ToArray();
				Play(1f, 50, meds[0]);
				dm.IsStart(0, diver, 0, 0);
				for (int k = 1; k < 11; k++)
				{
					Reading(50, meds[k]);
					// Each later reading waits for the countdown label to step down, so one
					// reading goes in per countdown second.
					EngineLoop.RunUntil(() => dm.td_10s.GetComponent<UILabel>().text == (10 - k).ToString(), 1.5f);
				}
				int n = GameHelp.singlePlayScore1.Count;
				Assert.True(EngineLoop.RunUntil(() => GameHelp.singlePlayScore1.Count > n, 6f));
				// For the first degree (limits 3 and 5), 2, 3 or 5 of the 11 readings above 50
				// give water levels 2, 1 and 0 and bonuses -2, +2 and +4.
				Assert.Equal(2 - c, dm.waterLevel);
				Assert.Equal(GameHelp.divingDegree[0] + new[] { -2f, 2f, 4f }[c], GameHelp.singlePlayScore1[n]);
				// Three seconds at the threshold, which is not calm, separate this dive from the
				// next.
				Play(3f, 50, threshold);
			}
		}
		// An index past the five divers adds no score: the 15 counted are the fifteen dives above.
		dm.SetScore(5, 1f);
		Assert.Equal(15, Singles.Sum(l => l.Count));
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void TheDegreeChoiceStaysAmongTheFiveDegreesAndFilesThePlayersFirst()
	{
		BuildDiving("single");
		ui.Init();
		// Below the lowest degree the choice stays at 2.4, and six Adds stop at 4.1; each step
		// also makes the shown degree divingDegree's only entry.
		ui.SubDegree();
		Assert.Equal("2.4", ui.selectedDegree.text);
		for (int i = 0; i < 6; i++) ui.AddDegree();
		Assert.Equal("4.1", ui.selectedDegree.text);
		Assert.Equal(new[] { 4.1f }, GameHelp.divingDegree);
		// StartButton drops the extra entry and keeps only the chosen degree.
		GameHelp.divingDegree.Add(2.8f);
		ui.StartButton();
		Assert.Equal(new[] { 4.1f }, GameHelp.divingDegree);
		Assert.True(ui.startButton_S.activeSelf);
		Assert.False(ui.startButton_M.activeSelf || ui.selectDegreeUI.activeSelf);
		// Init resets the choice to 2.4 and shows the degree choice and the roam camera again.
		ui.Init();
		Assert.Equal("2.4", ui.selectedDegree.text);
		Assert.Equal(new[] { 2.4f }, GameHelp.divingDegree);
		Assert.True(ui.selectDegreeUI.activeSelf && ui.roamCamera.activeSelf);
	}

	[Fact]
	public void SkippingScoresTheRemainingComputerDivesAtOnceAndOnlyNonWinnersDiveBold()
	{
		BuildDiving("single");
		GameHelp.eventDifficult = 1;
		for (int round = 0; round < 2; round++)
		{
			// Read before the round; per the comment below it is null until someone has won.
			string winner = GameHelp.WinnerName;
			ChooseDegree(0);
			Play(1f, 50, 70);
			single.IsStart_S();
			Assert.True(PlayUntil(() => ui.skipBt.activeSelf, 70, 30f));
			// SkipRound scores the computer divers' remaining dives at once.
			single.SkipRound();
			EngineLoop.Tick();
			// A normal dive scores the middle splash (+2); a bold one, never taken before there is a
			// winner nor by the winner, scores the small (+4) or the large splash (-2).
			for (int i = 1; i < 5; i++)
			{
				// at = 6 + 2 x seed, so seed 0 gives 6 with 7 as the bold degree, and seed 1 gives
				// 8 with 9.
				int at = 8 + 2 * single.randomSeed[i - 1] - 2;
				bool bold = GameHelp.divingDegree[i] != GameHelp.npcAbility_diving[at];
				Assert.True(!bold || (winner != null && winner != GameHelp.singlePlayerName[i] && GameHelp.divingDegree[i] == GameHelp.npcAbility_diving[at + 1]));
				Assert.Contains(Singles[i][round], (bold ? new[] { 4f, -2f } : new[] { 2f }).Select(w => GameHelp.divingDegree[i] + w));
			}
			Assert.True(PlayUntil(() => Find<rankings>() != null, 70, 3f));
			Play(3f, 50, 70);
			Next(Find<rankings>());
		}
		// Twenty seconds without Next add no round, so each list still holds two scores.
		Play(20f, 50, 70);
		Assert.All(Singles, l => Assert.Equal(2, l.Count));
		Assert.Empty(EngineLoop.errors);
	}
}
