/*
 * Plays the weightlifting scene from LiftingHost through a full single-player meet and a
 * two-player meet, and checks the weight selector, the ranking board, the countdown manager and
 * the computer lifters' weight choice on their own. Hold sends brain readings of attention and
 * meditation once per simulated second while the engine loop runs. The tests then assert on lm.ls,
 * the GameHelp score lists and what the UI shows. Lift plays one player turn and SkipToBoard ends
 * a single-player round. Both expect the scene and GameHelp state that Lifting left behind.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Stay = LiftingManager.LiftingStay;

public class LiftingTests : LiftingHost
{
	/// <summary>The player's turn: weight steps, start, a countdown with `calm` calm seconds; returns the lift it picked.</summary>
	Stay Lift(int steps, int attention, int calm, int meditation = 50)
	{
		// Each AddWeight raises the bar by ten from 50 kg, so one step lifts 60 kg and two steps
		// lift 70 kg. The two-player scores of 60 and 70 show the selector is back at 50 for every
		// turn.
		for (int i = 0; i < steps; i++) lm.AddWeight();
		lm.StartButton();
		// This reading plus the calm − 1 seconds that the Hold below sends make `calm` readings at
		// the given meditation in all. With calm 0 that Hold loop doesn't run.
		Reading(attention, meditation);
		EngineLoop.Tick();
		// The start call goes to the controller of the current mode: LiftingSingle for "single",
		// LiftingMultiplay for any other playMode.
		if (GameHelp.playMode == "single") single.IsStart_S(); else multi.IsStart();
		// The arrow is checked half a second into the countdown. At 50 or 60 kg medDifficulty2 is
		// 4, so the arrow sits at 272 − 54.4 × 4 = 54.4.
		EngineLoop.Run(0.5f);
		// the arrow marks the bar's fill after medDifficulty2 calm seconds
		Assert.Equal(272 - 54.4f * lm.medDifficulty2, lm.attTipArrow.transform.localPosition.y, 1);
		// A condition that never holds makes Hold simply send the readings for that many seconds.
		Hold(attention, meditation, () => false, calm - 1);
		// Meditation drops to 0 so no further calm seconds count, and the turn has twelve seconds
		// to settle on the snatch or the jerk.
		Assert.True(Hold(attention, 0, () => lm.ls == Stay.Snatch0 || lm.ls == Stay.Jerk0, 12f));
		return lm.ls;
	}

	/// <summary>Waits for a computer lifter's countdown and skips the rest of the round; returns the board.</summary>
	rankings SkipToBoard()
	{
		// A computer lifter's turn shows the skip button while lm.ls is ready. The zero readings
		// only let time pass until then.
		Assert.True(Hold(0, 0, () => lm.SkipUI.activeSelf && lm.ls == Stay.ready));
		// Skipping files the remaining lifters' scores and opens the rankings board, which is
		// found after one frame.
		single.SkipRound();
		EngineLoop.Tick();
		return Find<rankings>();
	}

	[Fact]
	public void LiftingAloneRunsThreeRoundsThenTheBrainReportAndTheAwards()
	{
		Lifting("single", "bj");
		// The user's name comes first, then the other four in the order the lifters were built,
		// with the user's own name left out.
		Assert.Equal(new[] { "bj", "sdk", "mmt", "ddh", "ssx" }, GameHelp.singlePlayerName);
		// 60 kg with calm 40: only bj's lowered threshold (45 - 10) picks the snatch
		Assert.Equal(Stay.Snatch0, Lift(1, 90, 11, 40));
		// lm.act is set while the player's lift plays out and is cleared once the score is filed.
		Assert.True(lm.act != null);
		Assert.True(Hold(90, 40, () => GameHelp.singlePlayScore1.Count == 1));
		Assert.True(lm.act == null);
		// A good lift files the weight itself, 60, as the score.
		Assert.Equal(60f, GameHelp.singlePlayScore1[0]);

		// the first computer lifter plays its turn at the lower weight of its seed, the others are skipped
		Assert.True(Hold(90, 40, () => lm.SkipUI.activeSelf));
		// liftingWeight[0] is the player's. Entry 1 belongs to the first computer lifter and is
		// read from npcAbility at 2 × seed − 2, so seed 3 gives index 4.
		Assert.Equal(GameHelp.npcAbility[2 * single.randomSeed[0] - 2], GameHelp.liftingWeight[1]);
		// its calm threshold is its weight's own: bj's lowered one is for bj's lifts
		Assert.Equal(new[] { 40, 45, 50, 60, 75, 90 }[GameHelp.liftingWeight[1] / 10 - 5], lm.medDifficulty1);
		Assert.True(Hold(0, 0, () => GameHelp.singlePlayScore2.Count == 1));
		rankings board = SkipToBoard();
		// Skipped lifters get their chosen weights filed as their scores.
		Assert.Equal(GameHelp.liftingWeight[4], GameHelp.singlePlayScore5.Single());
		// lift[3] of row 0 is the player's running total, shown with one decimal.
		Assert.Equal("60.0", board.rs[0].lift[3].text);
		// the skip stopped the computer lifter's countdown: it picks no lift afterwards
		EngineLoop.Run(1.5f);
		Assert.Equal(Stay.over, lm.ls);
		Next(board);

		// round 2: no calm picks the jerk, no attention runs out the thirty seconds
		Assert.Equal(Stay.Jerk0, Lift(0, 0, 0, 0));
		Assert.True(Hold(0, 0, () => GameHelp.singlePlayScore1.Count == 2));
		Assert.Equal(0f, GameHelp.singlePlayScore1[1]);
		board = SkipToBoard();
		// The failed second lift shows as "x" in its column.
		Assert.Equal("x", board.rs[0].lift[1].text);
		Next(board);

		// Round three is at 50 kg. Meditation 40 counts as calm here only because of bj's lowered
		// threshold, 40 − 10.
		Lift(0, 90, 11, 40);
		Assert.True(Hold(90, 40, () => GameHelp.singlePlayScore1.Count == 3));
		board = SkipToBoard();
		// The total is 60 + 0 + 50 = 110.
		Assert.Equal("110.0", board.rs[0].lift[3].text);
		// Every computer lifter holds a score for all three rounds, whether it played or was
		// skipped.
		Assert.All(new[] { GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5 }, s => Assert.Equal(3, s.Count));
		Next(board);
		// After the third board, Next leads to the brain report instead of another round.
		EngineLoop.Tick();
		BRManager brain = Find<BRManager>();
		Assert.Equal(Localization.Get("danaoqiangzhuang1"), brain.myGrid.transform.GetChild(0).FindChild("abilityLabel").GetComponent<UILabel>().text);
		brain.ShowAwards_S();
		EngineLoop.Run(1f);
		awards screen = Find<awards>();
		// The medal sprite and the saved coins both follow GameHelp.userIndex through five-entry
		// tables; index 1 gives "yinpai" and 350.
		Assert.Equal(new[] { "jinpai", "yinpai", "tongpai", "mupai", "mupai" }[GameHelp.userIndex], screen.model.spriteName);
		GameData saved = Saved();
		Assert.Equal(screen.model.spriteName, saved.Medal);
		Assert.Equal(new[] { 700, 350, 100, 0, 0 }[GameHelp.userIndex], saved.Money);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void LiftingForTwoRunsThreeLiftsEachWithTheHandoverThenTheBoardAndAwards()
	{
		// sdk and bj are picked, in that order, as players A and B. Each lifts three times, A
		// first.
		Lifting("Multiplay", "sdk", "sdk", "bj");
		for (int lift = 0; lift < 6; lift++)
		{
			if (lift == 3)
			{
				// The handover screen comes between A's third lift and B's first.
				HandOver();
			}
			Assert.Equal(Stay.Snatch0, Lift(lift < 3 ? 1 : 2, 90, 11, 90));
			Transform card = Find<MutliPlayerCard>().transform;
			// card0 shows A's running total as of the previous lift: empty before the first, then
			// 60, 120 and 180. Min caps the count at 3, so it stays at 180 through B's lifts.
			Assert.Equal(lift == 0 ? "" : (60 * System.Math.Min(lift, 3)).ToString(), card.FindChild("card0/score").GetComponent<UILabel>().text);
			Assert.Equal("B", card.FindChild("card1/indexLabel").GetComponent<UILabel>().text);
			// Lifts 0 to 2 file into MultiPlayScore1 and lifts 3 to 5 into MultiPlayScore2, one
			// entry per lift.
			Assert.True(Hold(90, 90, () => (lift < 3 ? GameHelp.MultiPlayScore1 : GameHelp.MultiPlayScore2).Count == lift % 3 + 1));
			// A turn ends either back at weight selection or, after the sixth lift, at the
			// two-player ranking board.
			Assert.True(Hold(90, 90, () => lm.selectWeightUI.activeSelf || Find<Ranking_M>() != null));
		}
		Assert.Equal(new[] { 60f, 60f, 60f }, GameHelp.MultiPlayScore1);
		Assert.Equal(new[] { 70f, 70f, 70f }, GameHelp.MultiPlayScore2);
		Ranking_M board = Find<Ranking_M>();
		EngineLoop.Tick();
		// B wins with 210 against A's 180.
		Assert.Equal("bj", GameHelp.WinnerName);
		Next(board);
		EngineLoop.Tick();
		awards_mutilplay prize = Find<awards_mutilplay>();
		Assert.Equal(Localization.Get("bj"), prize.winLabel.text);
		// Playing again keeps the two names but clears the scores and the winner.
		prize.PlayAgain();
		EngineLoop.Tick();
		Assert.Equal(new[] { "sdk", "bj" }, GameHelp.MultiPlayName);
		Assert.Empty(GameHelp.MultiPlayScore1);
		Assert.Empty(GameHelp.WinnerName);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void JuzhongManagerCountsThirtySecondsOnItsLabelAndPausesWithOneOverlay()
	{
		JuzhongManager juzhong = null;
		EngineLoop.Build(() =>
		{
			juzhong = Fill(Add<JuzhongManager>("juzhong"), "pausePrefab");
			juzhong.pausePrefab = Pause();
			// The pause button is wired to ClickPauseButton by hand.
			juzhong.PauseButton.onClick.Add(new EventDelegate(juzhong.ClickPauseButton));
		});
		// The label counts down from 30, so 10.05 seconds in it reads 20.
		EngineLoop.Run(10.05f);
		Assert.Equal("20", juzhong.timeLabel.text);
		juzhong.PauseButton.OnClick();
		// A second click while paused adds no second overlay, and the count stays frozen through
		// the next 5 seconds.
		juzhong.PauseButton.OnClick();
		EngineLoop.Run(5f);
		Assert.Equal("20", juzhong.timeLabel.text);
		// Returning from the pause removes the overlay and the count resumes.
		Find<pauseManager>().Return();
		EngineLoop.Tick();
		Assert.Null(Find<pauseManager>());
		// 21 more seconds would pass zero, but the label stops at "0".
		EngineLoop.Run(21f);
		Assert.Equal("0", juzhong.timeLabel.text);
		Messenger.Broadcast("destroy");
		EngineLoop.Tick();
		Assert.True(juzhong == null);
		// After the broadcast destroys the manager, the "destroy" key is gone from Messenger's
		// private event table.
		Assert.False(((System.Collections.IDictionary)typeof(Messenger).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Contains("destroy"));
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void RankingMessageSumsEachRowsThreeLiftsAndMovesTheRowsHighestFirst()
	{
		RankingMessage board = null;
		// Each row holds lifts 1, 2 and 3 as text. "X" and empty strings count as 0 and a "kg"
		// suffix is dropped, so row 3 sums 90 + 100 + 0 = 190.
		string[][] rows = { new[] { "50", "X", "60" }, new[] { "60", "70", "80" }, new[] { "", "", "" }, new[] { "90", "100kg", "X" }, new[] { "50", "50", "50" } };
		EngineLoop.Build(() =>
		{
			board = Fill(Add<RankingMessage>("ranking"));
			board.peopleRanking = rows.Select((r, i) => Make(board.gameObject, "row" + i, typeof(TweenPosition), typeof(TweenRotation))).ToArray();
			board.RankingPos = rows.Select((r, i) => new Vector3(0f, -100f * i, 0f)).ToArray();
			for (int i = 1; i <= 5; i++)
			{
				// The second lift is read from the textN strings; the first and third come from
				// the labelN_1 and labelN_3 labels.
				typeof(RankingMessage).GetField("text" + i).SetValue(board, rows[i - 1][1]);
				foreach (int lift in new[] { 1, 3 }) ((UILabel)typeof(RankingMessage).GetField("label" + i + "_" + lift).GetValue(board)).text = rows[i - 1][lift - 1];
			}
		});
		GameObject[] before = board.peopleRanking.ToArray();
		// The second pass shows that enabling the board again gives the same totals and order
		// rather than adding to the first pass.
		for (int run = 0; run < 2; run++)
		{
			// Turning the object off and on runs its enable step again.
			board.gameObject.SetActive(false);
			board.gameObject.SetActive(true);
			for (int i = 1; i <= 5; i++) EngineLoop.Call(board, "label" + i + "Rotate");
			Assert.Equal(new[] { "110kg", "210kg", "0kg", "190kg", "150kg" }, new[] { board.score1, board.score2, board.score3, board.score4, board.score5 }.Select(l => l.text));
			EngineLoop.Run(1.5f);
			// Highest first: row 1 (210) takes slot 0, row 3 (190) slot 1, row 4 (150) slot 2, row
			// 0 (110) slot 3 and row 2 (0) slot 4.
			Assert.Equal(new[] { 3, 0, 4, 1, 2 }.Select(i => board.RankingPos[i]), before.Select(r => r.transform.localPosition));
		}
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void WeightStepsByTenFromFiftyToHundredSetTheThresholdsAndScoresFileBySlot()
	{
		Lifting("single", "sdk");
		// SubWeight at the lowest weight leaves it at 50 kg.
		lm.SubWeight();
		var seen = new System.Collections.Generic.List<string>();
		// Seven samples, with a step after each; the last step at 100 kg leaves it at 100.
		// attDifficulty matches medDifficulty1 at every weight, and medDifficulty2 is 4 at both 50
		// and 60 kg.
		for (int i = 0; i < 7; i++, lm.AddWeight()) seen.Add(lm.SelectedWeight.text + " " + lm.medDifficulty1 + "/" + lm.medDifficulty2 + "/" + lm.attDifficulty);
		Assert.Equal(new[] { "50kg 40/4/40", "60kg 45/4/45", "70kg 50/5/50", "80kg 60/6/60", "90kg 75/7/75", "100kg 90/9/90", "100kg 90/9/90" }, seen);
		// Only the barbell image for the current weight is shown, and at 100 kg that is index 5.
		Assert.Equal(new[] { 5 }, Enumerable.Range(0, 6).Where(i => lm.barbellUI[i].activeSelf));
		// In single mode, slot n files into singlePlayScore(n + 1) for slots 0 to 4. Slot 5 adds
		// nothing to those five lists.
		for (int slot = 0; slot < 6; slot++) lm.SetScore(slot, 10 * slot, "x");
		GameHelp.playMode = "Multiplay";
		// In two-player mode, slot 1 files into MultiPlayScore2 and leaves MultiPlayScore1 empty.
		lm.SetScore(1, 70, "x");
		Assert.Equal(new[] { 0f, 10f, 20f, 30f, 40f }, new[] { GameHelp.singlePlayScore1, GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5 }.Select(s => s.Single()));
		Assert.Equal(70f, GameHelp.MultiPlayScore2.Single());
		Assert.Empty(GameHelp.MultiPlayScore1);
	}

	/// <summary>Attention on and off every other second, until the state changes.</summary>
	void Alternate(float seconds, Stay state)
	{
		// Attention goes 90, 0, 90 and so on with meditation 0, one second each, and stops early
		// once lm.ls leaves the given state.
		for (int s = 0; s < seconds && lm.ls == state; s++) Hold(s % 2 == 0 ? 90 : 0, 0, () => false, 1f);
	}

	[Fact]
	public void CalmSecondsPickTheLiftAndTheLampsCountInARowExceptInTheJerk()
	{
		Lifting("single", "sdk");
		// At 50 kg medDifficulty2 is 4, so three calm seconds give the jerk.
		Assert.Equal(Stay.Jerk0, Lift(0, 0, 3));
		Assert.True(Hold(0, 0, () => lm.ls == Stay.Jerk));
		// In the jerk, attention seconds count even when they are not in a row, so alternating
		// moves the lift on to Stay.Lift.
		Alternate(12f, Stay.Jerk);
		Assert.Equal(Stay.Lift, lm.ls);
		// In Stay.Lift the same pattern never lights the second lamp, because each second without
		// attention breaks the row.
		Alternate(10f, Stay.Lift);
		Assert.Equal(Stay.Lift, lm.ls);
		Assert.False(lm.light2.activeSelf);
		// Steady attention lights the lamps one after another, and within three more seconds the
		// score is filed.
		Assert.True(Hold(90, 0, () => lm.light3.activeSelf));
		Assert.True(lm.light1.activeSelf && lm.light2.activeSelf && lm.ls == Stay.Lift);
		Assert.True(Hold(90, 0, () => GameHelp.singlePlayScore1.Count == 1, 3f));
		Next(SkipToBoard());

		// Four calm seconds reach medDifficulty2 and give the snatch.
		Assert.Equal(Stay.Snatch0, Lift(0, 0, 4));
		Assert.True(Hold(0, 0, () => lm.ls == Stay.Snatch));
		// In the snatch the alternating pattern never moves the lift on.
		Alternate(12f, Stay.Snatch);
		Assert.Equal(Stay.Snatch, lm.ls);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void ComputerLiftersTakeTheLowerWeightUnlessTheyLostTheLastRoundWhenHalfPushHigher()
	{
		Lifting("single", "sdk");
		GameHelp.eventDifficult = 1;
		// Fixed seeds and difficulty fix each computer lifter's low and high weight, given in the
		// arrays below. Index 0 is the player's 50 kg.
		single.randomSeed = new[] { 1, 2, 3, 4 };
		MethodInfo npcAI = typeof(LiftingSingle).GetMethod("NPCAI", BindingFlags.NonPublic | BindingFlags.Instance);
		int[] low = { 50, 60, 60, 70, 80 }, high = { 50, 70, 70, 80, 90 };
		int pushes = 0;
		for (int trial = 0; trial < 200; trial++)
		{
			// Trial 0 has no winner (null), trial 1 has an empty name, and every later trial names
			// mmt, the lifter at playerNum 2.
			GameHelp.WinnerName = trial == 0 ? null : trial == 1 ? "" : "mmt";
			// Entry 0 is the player's weight, so NPCAI appends each computer lifter's weight at
			// its playerNum.
			GameHelp.liftingWeight.Clear();
			GameHelp.liftingWeight.Add(50);
			GameHelp.liftingWeightSpell.Clear();
			for (single.playerNum = 1; single.playerNum < 5; single.playerNum++) npcAI.Invoke(single, null);
			// A push flag of 1 means the high weight. A 0 flag is put in front for the player so
			// that the two lists line up.
			Assert.Equal(GameHelp.liftingWeightSpell.Prepend(0).Select((push, i) => push == 1 ? high[i] : low[i]), GameHelp.liftingWeight);
			// mmt won the last round, and in every trial it does not push.
			Assert.Equal(0, GameHelp.liftingWeightSpell[1]);
			// When no winner is named, nobody pushes.
			Assert.True(trial > 1 || GameHelp.liftingWeightSpell.Sum() == 0);
			pushes += GameHelp.liftingWeightSpell.Sum();
		}
		// 198 trials with three losing lifters each give 594 chances. About half of them push,
		// near 297, which falls inside 240 to 360.
		Assert.InRange(pushes, 240, 360);
	}
}
