using System.Linq;
using UnityEngine;
using Xunit;

public class LiftingTests : LiftingHost
{
	static void Click(GameObject screen, string button) { screen.transform.FindChild(button).GetComponent<UIButton>().OnClick(); }

	/// <summary>The player's lift: weight chosen, start, the calm countdown; returns the lift it picked.</summary>
	LiftingManager.LiftingStay Lift(int steps, int attention, int meditation)
	{
		for (int i = 0; i < steps; i++) lm.AddWeight();
		lm.StartButton();
		if (GameHelp.playMode == "single") single.IsStart_S(); else multi.IsStart();
		Assert.True(Hold(attention, meditation, () => lm.ls == LiftingManager.LiftingStay.Snatch0 || lm.ls == LiftingManager.LiftingStay.Jerk0, 12f));
		return lm.ls;
	}

	/// <summary>Waits for a computer lifter's turn and skips the rest of the round; returns the board.</summary>
	rankings SkipToBoard()
	{
		Assert.True(Hold(0, 0, () => lm.SkipUI.activeSelf && lm.ls == LiftingManager.LiftingStay.ready));
		single.SkipRound();
		EngineLoop.Tick();
		return Object.FindObjectOfType<rankings>();
	}

	[Fact]
	public void LiftingAloneRunsThreeRoundsThenTheBrainReportAndTheAwards()
	{
		Lifting("single", "bj");
		Assert.Equal(new[] { "bj", "sdk", "mmt", "ddh", "ssx" }, GameHelp.singlePlayerName);
		// 60 kg with calm 40: only bj's lowered threshold (45 - 10) picks the snatch
		Assert.Equal(LiftingManager.LiftingStay.Snatch0, Lift(1, 90, 40));
		Assert.True(Hold(90, 40, () => GameHelp.singlePlayScore1.Count == 1));
		Assert.Equal(60f, GameHelp.singlePlayScore1[0]);

		// the first computer lifter plays its turn at the lower weight of its seed
		Assert.True(Hold(90, 40, () => lm.SkipUI.activeSelf));
		Assert.Equal(GameHelp.npcAbility[2 * single.randomSeed[0] - 2], GameHelp.liftingWeight[1]);
		Assert.True(Hold(0, 0, () => GameHelp.singlePlayScore2.Count == 1));
		rankings board = SkipToBoard();
		Assert.Single(GameHelp.singlePlayScore5);
		Assert.Equal("60.0", board.rs[0].lift[0].text);
		Assert.Equal("60.0", board.rs[0].lift[3].text);
		Click(board.gameObject, "Camera/Panel_BR/NextButton");
		Assert.True(lm.selectWeightUI.activeSelf);

		// round 2: no calm picks the jerk, no attention runs out the thirty seconds
		Assert.Equal(LiftingManager.LiftingStay.Jerk0, Lift(0, 0, 0));
		Assert.True(Hold(0, 0, () => GameHelp.singlePlayScore1.Count == 2));
		Assert.Equal(0f, GameHelp.singlePlayScore1[1]);
		board = SkipToBoard();
		Assert.Equal("x", board.rs[0].lift[1].text);
		Click(board.gameObject, "Camera/Panel_BR/NextButton");

		Lift(0, 90, 40);
		Assert.True(Hold(90, 40, () => GameHelp.singlePlayScore1.Count == 3));
		board = SkipToBoard();
		Assert.Equal("110.0", board.rs[0].lift[3].text);
		Assert.All(new[] { GameHelp.singlePlayScore2, GameHelp.singlePlayScore3, GameHelp.singlePlayScore4, GameHelp.singlePlayScore5 }, s => Assert.Equal(3, s.Count));
		Click(board.gameObject, "Camera/Panel_BR/NextButton");
		EngineLoop.Tick();
		BRManager brain = Object.FindObjectOfType<BRManager>();
		Assert.Equal(Localization.Get("danaoqiangzhuang1"), brain.myGrid.transform.GetChild(0).FindChild("abilityLabel").GetComponent<UILabel>().text);
		brain.ShowAwards_S();
		EngineLoop.Run(1f);
		awards screen = Object.FindObjectOfType<awards>();
		Assert.Equal(new[] { "jinpai", "yinpai", "tongpai", "mupai", "mupai" }[GameHelp.userIndex], screen.model.spriteName);
		GameData saved = XmlManager.XmlToObject("dd", typeof(GameData));
		Assert.Equal(screen.model.spriteName, saved.Medal);
		Assert.Equal(new[] { 700, 350, 100, 0, 0 }[GameHelp.userIndex], saved.Money);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void LiftingForTwoRunsThreeLiftsEachWithTheHandoverThenTheBoardAndAwards()
	{
		Lifting("Multiplay", "sdk", "sdk", "bj");
		for (int lift = 0; lift < 6; lift++)
		{
			if (lift == 3)
			{
				// the headset changes heads: off for a few seconds, then on again brings the start button
				ChangeBr handover = Object.FindObjectOfType<ChangeBr>();
				Assert.False(Hold(0, 0, () => handover.startButton.activeSelf, 5f, 200));
				Assert.True(Hold(0, 0, () => handover.startButton.activeSelf, 2f));
				handover.ClickStartButton();
			}
			var scores = lift < 3 ? GameHelp.MultiPlayScore1 : GameHelp.MultiPlayScore2;
			Assert.Equal(LiftingManager.LiftingStay.Snatch0, Lift(lift < 3 ? 1 : 2, 90, 90));
			MutliPlayerCard card = Object.FindObjectOfType<MutliPlayerCard>();
			Assert.Equal(lift == 0 ? "" : (60 * System.Math.Min(lift, 3)).ToString(), card.playerCards[0].transform.FindChild("score").GetComponent<UILabel>().text);
			Assert.Equal("B", card.playerCards[1].transform.FindChild("indexLabel").GetComponent<UILabel>().text);
			Assert.True(Hold(90, 90, () => scores.Count == lift % 3 + 1));
			Assert.True(Hold(90, 90, () => lm.selectWeightUI.activeSelf || Object.FindObjectOfType<Ranking_M>() != null));
		}
		Assert.Equal(new[] { 60f, 60f, 60f }, GameHelp.MultiPlayScore1);
		Assert.Equal(new[] { 70f, 70f, 70f }, GameHelp.MultiPlayScore2);
		Ranking_M board = Object.FindObjectOfType<Ranking_M>();
		EngineLoop.Tick();
		Assert.Equal("bj", GameHelp.WinnerName);
		Click(board.gameObject, "Camera/Panel_BR/NextButton");
		EngineLoop.Tick();
		Assert.Equal(Localization.Get("bj"), Object.FindObjectOfType<awards_mutilplay>().winLabel.text);
		Assert.Empty(EngineLoop.errors);
	}
}
