/*
 * Runs the single-player weightlifting contest against NPC lifters over three rounds. Start puts
 * the user's lifter at index 0, so indices 1 and up are NPCs; it also fills the NPC ability table
 * and subscribes to messages. Each "Substitute" then advances playerNum, has NPCAI choose the next
 * NPC's weight and spawns that lifter, and IsStart_S starts its turn. When every lifter has gone,
 * the screen fades and a ranking board appears; its Next button starts the next round or, after
 * the third, the brain report. SkipRound settles all remaining NPC turns at once by random rolls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiftingSingle : MonoBehaviour
{
	public LiftingAnimation[] player;
	/// <summary>
	/// Count of completed rounds; ShowRanking and SkipRound increment it, and at 3 the Next button
	/// leads to the report instead of another round.
	/// </summary>
	public int rounds;

	/// <summary>
	/// Lifters still to go this round; playerNum is always derived as player.Length minus this
	/// value.
	/// </summary>
	public int playerCount;

	public int playerNum;

	public LiftingManager liftingManager;

	public GameObject paihangbang;

	private LiftingAnimation curPlayer;

	/// <summary>
	/// One entry per NPC, indexed by playerNum - 1. Each value picks a pair in the ability and
	/// range tables, and values from 1 to 4 keep every lookup inside its difficulty's block.
	/// </summary>
	public int[] randomSeed = new int[4];

	/// <summary>
	/// Lower bounds passed to liftingManager.IsStart for each NPC, indexed by playerNum - 1; filled
	/// only in round 0 and reused in later rounds, as is maxRandom.
	/// </summary>
	public int[] minRandom = new int[4];

	public int[] maxRandom = new int[4];

	private bool isSkip;

	private GameObject phb;

	public GameObject singleStartButton;

	public GameObject mutliStartButton;

	public GameObject showBrain_S;

	public Transform roundNumParent;

	public GameObject roundNumPrafab;

	private GameObject roundNum;

	private void Start()
	{
		if (GameHelp.playMode != "single")
		{
			UnityEngine.Object.DestroyImmediate(this);
			return;
		}
		this.singleStartButton.SetActive(true);
		this.mutliStartButton.SetActive(false);
		if (GameHelp.liftingWeightSpell != null)
		{
			GameHelp.liftingWeightSpell.Clear();
		}
		this.randomSeed = (int[])GameHelp.MixArray(GameHelp.seed, typeof(int));
		this.playerCount = this.player.Length;
		this.liftingManager.singlePlayerCount = this.playerCount;
		for (int i = 0; i < this.player.Length; i++)
		{
			// The lifter named by UserName in the "dd" data is swapped into slot 0. This makes the
			// first turn of each round the user's and every other index an NPC.
			if (this.player[i].gameObject.name == XmlManager.XmlToObject("dd", typeof(GameData)).UserName && i != 0)
			{
				LiftingAnimation liftingAnimation = this.player[0];
				this.player[0] = this.player[i];
				this.player[i] = liftingAnimation;
			}
		}
		for (int j = 0; j < this.player.Length; j++)
		{
			// Appends to the shared name list without clearing it first.
			GameHelp.singlePlayerName.Add(this.player[j].name);
		}
		if (this.curPlayer == null)
		{
			this.curPlayer = (UnityEngine.Object.Instantiate(this.player[0]) as LiftingAnimation);
			this.curPlayer.gameObject.transform.parent = base.transform;
			this.liftingManager.GetPlayer0_name(this.player[0].gameObject.name);
		}
		Messenger.AddListener("Substitute", new Callback(this.Substitute));
		Messenger.AddListener("StartLifting", new Callback(this.StartLifting));
		Messenger.AddListener("NextRound", new Callback(this.NextRond));
		Messenger.AddListener("IsStart", new Callback(this.IsStart_S));
		this.setNPCAbility();
	}

	private void setNPCAbility()
	{
		// Twenty-four values in three blocks of eight, one block per GameHelp.eventDifficult from
		// 0 to 2. Each block holds four pairs whose first value is never above the second. NPCAI
		// reads the first as the base weight and the second as the higher one. Example: difficulty
		// 1 with seed 3 reads indices 12 and 13, giving 70 and 80.
		GameHelp.npcAbility.Clear();
		GameHelp.npcAbility.Add(50);
		GameHelp.npcAbility.Add(50);
		GameHelp.npcAbility.Add(60);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(60);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(80);
		GameHelp.npcAbility.Add(60);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(60);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(80);
		GameHelp.npcAbility.Add(80);
		GameHelp.npcAbility.Add(90);
		GameHelp.npcAbility.Add(70);
		GameHelp.npcAbility.Add(80);
		GameHelp.npcAbility.Add(80);
		GameHelp.npcAbility.Add(90);
		GameHelp.npcAbility.Add(80);
		GameHelp.npcAbility.Add(90);
		GameHelp.npcAbility.Add(90);
		GameHelp.npcAbility.Add(100);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("Substitute", new Callback(this.Substitute));
		Messenger.RemoveListener("StartLifting", new Callback(this.StartLifting));
		Messenger.RemoveListener("NextRound", new Callback(this.NextRond));
		Messenger.RemoveListener("IsStart", new Callback(this.IsStart_S));
	}

	/// <summary>
	/// Shows the round tip only if none is on screen, labelled rounds + 1. It grows over 0.5 s,
	/// stays for 2 s, shrinks by reversing its tween and is destroyed 1 s later.
	/// </summary>
	private IEnumerator RoundShow()
	{
		if (this.roundNum == null)
		{
			this.roundNum = (UnityEngine.Object.Instantiate(this.roundNumPrafab) as GameObject);
			this.roundNum.transform.parent = this.roundNumParent;
			this.roundNum.transform.localPosition = Vector3.zero;
			this.roundNum.transform.localScale = Vector3.zero;
			TweenScale.Begin(this.roundNum, 0.5f, Vector3.one);
			this.roundNum.GetComponent<RoundTip>().Round(this.rounds + 1);
			yield return new WaitForSeconds(2f);
			this.roundNum.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(1f);
			UnityEngine.Object.DestroyImmediate(this.roundNum);
		}
		yield break;
	}

	/// <summary>
	/// Reacts to the "NextRound" message by reopening the weight selection.
	/// </summary>
	private void NextRond()
	{
		this.liftingManager.selectWeightUI.SetActive(true);
	}

	public void IsStart_S()
	{
		print("2222    开始    2222");
		this.liftingManager.pauseButton.SetActive(true);
		this.liftingManager.backButton.SetActive(false);
		// A ranking board left from the previous round is removed as the new turn starts.
		if (this.phb != null)
		{
			UnityEngine.Object.DestroyImmediate(this.phb);
		}
		// NPC turns get their stored weight range and a skip button. The user's turn (playerNum 0)
		// gets a 0,0 range, no skip button, the main camera and the mindFilled bar.
		if (this.playerNum != 0)
		{
			this.liftingManager.IsStart(this.playerNum, this.curPlayer, this.minRandom[this.playerNum - 1], this.maxRandom[this.playerNum - 1]);
			this.liftingManager.SkipUI.SetActive(true);
		}
		else
		{
			this.liftingManager.IsStart(this.playerNum, this.curPlayer, 0, 0);
			this.liftingManager.SkipUI.SetActive(false);
			this.liftingManager.RotateCamera.SetActive(false);
			this.liftingManager.MainCamera.SetActive(true);
			this.liftingManager.mindFilled.SetActive(true);
			this.liftingManager.mindFilled.transform.FindChild("progress").GetComponent<UISprite>().spriteName = "jinzhangli";
		}
		// Started by name so that SkipRound can stop it with StopCoroutine by name.
		StartCoroutine("RoundShow");
	}

	public void StartLifting()
	{
		this.liftingManager.StartPlayerRuning(this.playerNum, this.curPlayer);
	}

	public void Substitute()
	{
		print("2222     消息      2222");
		// DestroyImmediate makes curPlayer compare as null right away, so the check below spawns
		// the next lifter in this same call.
		if (this.curPlayer != null)
		{
			UnityEngine.Object.DestroyImmediate(this.curPlayer.gameObject);
			UnityEngine.Object.DestroyImmediate(this.liftingManager.curBarBell.gameObject);
		}
		if (this.liftingManager.act != null)
		{
			this.liftingManager.act.GetComponent<ChangeAttTip>().StopTipTween();
			UnityEngine.Object.DestroyImmediate(this.liftingManager.act);
		}
		this.playerCount--;
		// Example: with four lifters, the first Substitute of a round drops playerCount from 4 to
		// 3, so playerNum becomes 1, the first NPC.
		this.playerNum = this.player.Length - this.playerCount;
		this.liftingManager.singlePlayerCount = this.playerCount;
		if (this.playerCount > 0)
		{
			// NPCAI appends this NPC's weight. The SelectBarBell lookup below assumes
			// liftingWeight then holds one entry per lifter up to playerNum.
			this.NPCAI();
			// Ranges come from the difficulty tables only in the first round, two entries per
			// seed: seed s uses indices 2s-2 and 2s-1, so seed 2 reads indices 2 and 3.
			if (this.rounds == 0 && this.playerNum > 0)
			{
				switch (GameHelp.eventDifficult)
				{
				case 0:
					this.minRandom[this.playerNum - 1] = GameHelp.lower[this.randomSeed[this.playerNum - 1] * 2 - 2];
					this.maxRandom[this.playerNum - 1] = GameHelp.lower[this.randomSeed[this.playerNum - 1] * 2 - 1];
					break;
				case 1:
					this.minRandom[this.playerNum - 1] = GameHelp.medium[this.randomSeed[this.playerNum - 1] * 2 - 2];
					this.maxRandom[this.playerNum - 1] = GameHelp.medium[this.randomSeed[this.playerNum - 1] * 2 - 1];
					break;
				case 2:
					this.minRandom[this.playerNum - 1] = GameHelp.senior[this.randomSeed[this.playerNum - 1] * 2 - 2];
					this.maxRandom[this.playerNum - 1] = GameHelp.senior[this.randomSeed[this.playerNum - 1] * 2 - 1];
					break;
				}
			}
			if (this.curPlayer == null)
			{
				print(this.player[this.playerNum].gameObject.name);
				this.curPlayer = (UnityEngine.Object.Instantiate(this.player[this.playerNum]) as LiftingAnimation);
				this.curPlayer.gameObject.transform.parent = base.transform;
				this.liftingManager.SelectBarBell(GameHelp.liftingWeight[this.playerNum], this.player[this.playerNum].gameObject.name);
			}
			// The next turn starts 2 s later, through Invoke by method name.
			base.Invoke("IsStart_S", 2f);
		}
		else
		{
			// No lifters are left this round, so the screen fades and the ranking follows.
			StartCoroutine("ShowHeimu");
		}
	}

	/// <summary>
	/// Removes any tween left on heimu so that Begin sets up a fresh fade, then fades heimu to full
	/// alpha over 1 s. It waits 1.5 s so the fade has finished, shows the ranking, and removes the
	/// tween one second after that.
	/// </summary>
	private IEnumerator ShowHeimu()
	{
		if (this.liftingManager.heimu.GetComponent<TweenAlpha>() != null)
		{
			UnityEngine.Object.DestroyImmediate(this.liftingManager.heimu.GetComponent<TweenAlpha>());
		}
		this.liftingManager.heimu.SetActive(true);
		TweenAlpha.Begin(this.liftingManager.heimu, 1f, 1f);
		yield return new WaitForSeconds(1.5f);
		this.ShowRanking();
		UnityEngine.Object.Destroy(this.liftingManager.heimu.GetComponent<TweenAlpha>(), 1f);
		yield break;
	}

	private void ShowRanking()
	{
		if (this.liftingManager.heimu.activeSelf)
		{
			this.liftingManager.heimu.GetComponent<UIPanel>().alpha = 0f;
			this.liftingManager.heimu.SetActive(false);
		}
		// Resets to the start of the next round: playerCount goes back to player.Length, which
		// makes playerNum 0, the user.
		this.playerCount = this.player.Length;
		this.playerNum = this.player.Length - this.playerCount;
		this.rounds++;
		this.liftingManager.SkipUI.SetActive(false);
		this.liftingManager.mindFilled.SetActive(false);
		this.liftingManager.pauseButton.SetActive(false);
		if (this.phb == null)
		{
			this.phb = (UnityEngine.Object.Instantiate(this.paihangbang) as GameObject);
		}
		if (GameHelp.liftingWeightSpell != null)
		{
			GameHelp.liftingWeightSpell.Clear();
		}
		// The Next button's handlers are cleared before one is added, so a press runs only one
		// handler. Below 3 rounds it leads to NextRoundBegin; after the third it leads to ShowBR.
		this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
		if (this.rounds < 3)
		{
			this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.NextRoundBegin)));
		}
		else
		{
			this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ShowBR)));
		}
	}

	/// <summary>
	/// Appends a weight to GameHelp.liftingWeight and a flag to GameHelp.liftingWeightSpell for the
	/// NPC at playerNum. Flag 0 means the base value of its ability pair, at eventDifficult * 8 + 2
	/// * seed - 2, and flag 1 means the higher value at the next index.
	/// </summary>
	private void NPCAI()
	{
		// With no winner recorded, every NPC takes its base weight.
		if (string.IsNullOrEmpty(GameHelp.WinnerName))
		{
			GameHelp.liftingWeight.Add(GameHelp.npcAbility[GameHelp.eventDifficult * 8 + 2 * this.randomSeed[this.playerNum - 1] - 2]);
			GameHelp.liftingWeightSpell.Add(0);
			print(" cur random 1 round  GameHelp.liftingWeight : " + GameHelp.liftingWeight[this.playerNum]);
			return;
		}
		// The NPC named as winner keeps its base weight, while the others may go for the higher
		// one.
		if (GameHelp.WinnerName == this.player[this.playerNum].gameObject.name)
		{
			GameHelp.liftingWeight.Add(GameHelp.npcAbility[GameHelp.eventDifficult * 8 + 2 * this.randomSeed[this.playerNum - 1] - 2]);
			GameHelp.liftingWeightSpell.Add(0);
		}
		else
		{
			// Random.Range with int bounds excludes the upper bound, so roll is 0 to 9; values 5
			// to 9 give a 5 in 10 chance of the higher weight.
			int roll = UnityEngine.Random.Range(0, 10);
			print("Oooooooooooooooooooooooooooo : " + roll);
			if (roll > 4)
			{
				print("pingbping3 " + GameHelp.npcAbility[GameHelp.eventDifficult * 8 + 2 * this.randomSeed[this.playerNum - 1] - 1]);
				GameHelp.liftingWeight.Add(GameHelp.npcAbility[GameHelp.eventDifficult * 8 + 2 * this.randomSeed[this.playerNum - 1] - 1]);
				GameHelp.liftingWeightSpell.Add(1);
			}
			else
			{
				GameHelp.liftingWeight.Add(GameHelp.npcAbility[GameHelp.eventDifficult * 8 + 2 * this.randomSeed[this.playerNum - 1] - 2]);
				GameHelp.liftingWeightSpell.Add(0);
			}
		}
		print(" cur random   GameHelp.liftingWeight : " + GameHelp.liftingWeight[this.playerNum]);
	}

	/// <summary>
	/// Settles every remaining turn of the round without playing it, then ends the round the same
	/// way ShowRanking does. The skip button is shown only on NPC turns in IsStart_S, so playerNum
	/// is at least 1 here.
	/// </summary>
	public void SkipRound()
	{
		if (this.liftingManager.heimu.GetComponent<TweenAlpha>() != null)
		{
			UnityEngine.Object.Destroy(this.liftingManager.heimu.GetComponent<TweenAlpha>());
		}
		this.liftingManager.heimu.SetActive(false);
		this.liftingManager.heimu.GetComponent<UIPanel>().alpha = 0f;
		// The round tip may still be animating, so its coroutine is stopped by name and the tip
		// destroyed.
		base.StopCoroutine("RoundShow");
		if (this.roundNum != null)
		{
			UnityEngine.Object.DestroyImmediate(this.roundNum);
		}
		if (this.liftingManager.td_10s != null)
		{
			UnityEngine.Object.DestroyImmediate(this.liftingManager.td_10s);
		}
		if (this.liftingManager.td_30s != null)
		{
			UnityEngine.Object.DestroyImmediate(this.liftingManager.td_30s);
		}
		if (this.liftingManager.act != null)
		{
			this.liftingManager.act.GetComponent<ChangeAttTip>().StopTipTween();
			UnityEngine.Object.DestroyImmediate(this.liftingManager.act);
		}
		this.liftingManager.StopCountDown(this.playerNum);
		// Copied before the loop, because the loop decrements playerCount.
		int remaining = this.playerCount;
		this.liftingManager.ls = LiftingManager.LiftingStay.over;
		this.liftingManager.isOver = true;
		this.liftingManager.isSkip = true;
		this.liftingManager.SkipUI.SetActive(false);
		this.liftingManager.curWeight.SetActive(false);
		// Removes the entries NPCAI added for the current NPC when its turn began (the weight at
		// playerNum and the flag at playerNum - 1), so the loop adds them afresh. Example: with
		// four lifters skipped at playerNum 2, this removes liftingWeight[2] and
		// liftingWeightSpell[1], and the loop then scores players 2 and 3.
		GameHelp.liftingWeight.RemoveAt(this.player.Length - this.playerCount);
		GameHelp.liftingWeightSpell.RemoveAt(this.player.Length - this.playerCount - 1);
		for (int i = 0; i < remaining; i++)
		{
			this.playerNum = this.player.Length - this.playerCount;
			print(string.Concat(new object[]
			{
				"skip playerNum : ",
				this.playerNum,
				"      playerCount : ",
				this.playerCount
			}));
			this.NPCAI();
			if (this.rounds == 0 && this.playerNum > 0)
			{
				switch (GameHelp.eventDifficult)
				{
				case 0:
					this.minRandom[this.playerNum - 1] = GameHelp.lower[this.randomSeed[this.playerNum - 1] * 2 - 2];
					this.maxRandom[this.playerNum - 1] = GameHelp.lower[this.randomSeed[this.playerNum - 1] * 2 - 1];
					break;
				case 1:
					this.minRandom[this.playerNum - 1] = GameHelp.medium[this.randomSeed[this.playerNum - 1] * 2 - 2];
					this.maxRandom[this.playerNum - 1] = GameHelp.medium[this.randomSeed[this.playerNum - 1] * 2 - 1];
					break;
				case 2:
					this.minRandom[this.playerNum - 1] = GameHelp.senior[this.randomSeed[this.playerNum - 1] * 2 - 2];
					this.maxRandom[this.playerNum - 1] = GameHelp.senior[this.randomSeed[this.playerNum - 1] * 2 - 1];
					break;
				}
			}
			print(GameHelp.liftingWeightSpell[this.playerNum - 1] + " plaereer  " + this.playerNum);
			// A flag of 0 scores the base weight outright. A flag of 1 scores the higher weight
			// only if roll is 7 to 9, a 3 in 10 chance, and 0 otherwise.
			if (GameHelp.liftingWeightSpell[this.playerNum - 1] == 0)
			{
				print(GameHelp.liftingWeight.Count);
				print(string.Concat(new object[]
				{
					"skip  GameHelp.liftingWeight : ",
					GameHelp.liftingWeight[this.playerNum],
					"     playerNum : ",
					this.playerNum
				}));
				this.liftingManager.SetScore(this.playerNum, GameHelp.liftingWeight[this.playerNum], this.player[this.playerNum].name);
			}
			else
			{
				int roll = UnityEngine.Random.Range(0, 10);
				print("  拼赢的概率 ：   " + roll);
				if (roll > 6)
				{
					this.liftingManager.SetScore(this.playerNum, GameHelp.liftingWeight[this.playerNum], this.player[this.playerNum].name);
				}
				else
				{
					this.liftingManager.SetScore(this.playerNum, 0, this.player[this.playerNum].name);
				}
			}
			this.playerCount--;
		}
		if (this.curPlayer != null)
		{
			UnityEngine.Object.DestroyImmediate(this.curPlayer.gameObject);
			UnityEngine.Object.DestroyImmediate(this.liftingManager.curBarBell.gameObject);
		}
		print("(phb   before)   GameHelp.mutilWinLabel    " + GameHelp.WinnerName);
		// Same reset and round count as in ShowRanking, since this path does not go through it.
		this.playerCount = this.player.Length;
		this.playerNum = this.player.Length - this.playerCount;
		this.rounds++;
		this.liftingManager.mindFilled.SetActive(false);
		this.liftingManager.pauseButton.SetActive(false);
		print(string.Concat(new object[]
		{
			"skip round ",
			this.rounds,
			"        ",
			this.playerNum
		}));
		print("GameHelp.liftingWeight : " + GameHelp.liftingWeight.Count);
		if (this.phb == null)
		{
			this.phb = (UnityEngine.Object.Instantiate(this.paihangbang) as GameObject);
		}
		if (GameHelp.liftingWeightSpell != null)
		{
			GameHelp.liftingWeightSpell.Clear();
		}
		if (this.liftingManager.act != null)
		{
			this.liftingManager.act.GetComponent<ChangeAttTip>().StopTipTween();
			UnityEngine.Object.DestroyImmediate(this.liftingManager.act);
		}
		this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
		if (this.rounds < 3)
		{
			this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.NextRoundBegin)));
		}
		else
		{
            // After the third round the signal display's parent is hidden before the report.
            ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
			this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ShowBR)));
		}
	}

	/// <summary>
	/// Bound to the ranking board's Next button. It removes the board and any tip, reopens weight
	/// selection, resets the manager and respawns the user's lifter in slot 0 if none exists.
	/// </summary>
	public void NextRoundBegin()
	{
		if (this.phb != null)
		{
			UnityEngine.Object.DestroyImmediate(this.phb);
		}
		if (this.liftingManager.act != null)
		{
			this.liftingManager.act.GetComponent<ChangeAttTip>().StopTipTween();
			UnityEngine.Object.DestroyImmediate(this.liftingManager.act);
		}
		this.liftingManager.selectWeightUI.SetActive(true);
		this.liftingManager.Init();
		if (this.curPlayer == null)
		{
			this.curPlayer = (UnityEngine.Object.Instantiate(this.player[0]) as LiftingAnimation);
			this.curPlayer.gameObject.transform.parent = base.transform;
		}
	}

	/// <summary>
	/// Ends the contest: stops any clip on the other audio source, instantiates the brain report
	/// with fixed arguments and removes the ranking board.
	/// </summary>
	private void ShowBR()
	{
		if (AudioManager.instance.otherAudioSource.isPlaying)
		{
			AudioManager.instance.otherAudioSource.Stop();
		}
		GameObject report = UnityEngine.Object.Instantiate(this.showBrain_S) as GameObject;
		report.GetComponent<BRManager>().BrainAbility("danaoqiangzhuang", 0.3f, "zhuanzhuwending", 0.2f);
		if (this.phb != null)
		{
			UnityEngine.Object.Destroy(this.phb);
		}
	}
}
