/*
 * Runs the multiplayer weightlifting turns, with each named participant lifting in turn. Awake
 * maps GameHelp.MultiPlayName to indices into the player prefab array and spawns the first lifter.
 * After that, the "Substitute" and "StartLifting" messages drive the turns, while the public
 * IsStart begins a turn and shows the round tip. playerNum is always recomputed as
 * MultiIndex.Count minus playerCount, so decrementing playerCount is what moves play to the next
 * lifter. Once round 2 ends, a ranking board appears and its Next button leads to the awards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiftingMultiplay : MonoBehaviour
{
	public LiftingAnimation[] player;
	public int playerNum;

	public int playerCount;

	public LiftingManager liftingManager;

	/// <summary>
	/// Indices into player, kept in the order of GameHelp.MultiPlayName; a name that matches
	/// several prefabs adds every one of their indices.
	/// </summary>
	private List<int> MultiIndex = new List<int>();
	public GameObject paihangbang;
	public GameObject awards_M;
	private LiftingAnimation curPlayer;

	public GameObject singleStartButton;

	public GameObject mutliStartButton;

	private GameObject phb;

	public Transform roundNumParent;

	public GameObject roundNumPrafab;

	private GameObject roundNum;
	private void Awake()
	{
		// In any other mode the component removes itself before subscribing to any message.
		if (GameHelp.playMode != "Multiplay")
		{
			UnityEngine.Object.DestroyImmediate(this);
			return;
		}
		this.singleStartButton.SetActive(false);
		this.mutliStartButton.SetActive(true);
		for (int i = 0; i < GameHelp.MultiPlayName.Count; i++)
		{
			for (int j = 0; j < this.player.Length; j++)
			{
				if (GameHelp.MultiPlayName[i] == this.player[j].gameObject.name)
				{
					this.MultiIndex.Add(j);
				}
			}
		}
		// Counts down as turns pass, so the number of lifters already done is MultiIndex.Count
		// minus this value.
		this.playerCount = this.MultiIndex.Count;
		if (!this.curPlayer)
		{
			this.curPlayer = (UnityEngine.Object.Instantiate(this.player[this.MultiIndex[0]]) as LiftingAnimation);
			this.curPlayer.gameObject.transform.parent = base.transform;
			this.liftingManager.GetPlayer0_name(this.player[this.MultiIndex[this.playerNum]].name);
		}
		Messenger.AddListener("Substitute", new Callback(this.Substitute_M));
		Messenger.AddListener("StartLifting", new Callback(this.StartLifting_M));
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("Substitute", new Callback(this.Substitute_M));
		Messenger.RemoveListener("StartLifting", new Callback(this.StartLifting_M));
	}

	/// <summary>
	/// Shows the round tip only if none is on screen. The tip grows from zero scale over 0.5 s, is
	/// labelled MultiplayCount + 1, stays for 2 s, shrinks by reversing its tween and is destroyed
	/// 1 s later.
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
			this.roundNum.GetComponent<RoundTip>().Round(this.liftingManager.MultiplayCount + 1);
			yield return new WaitForSeconds(2f);
			this.roundNum.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(1f);
			UnityEngine.Object.DestroyImmediate(this.roundNum);
		}
		yield break;
	}

	public void IsStart()
	{
		// Example: with three lifters and playerCount at 2, playerNum is 1, which is the second
		// entry of MultiIndex.
		this.playerNum = this.MultiIndex.Count - this.playerCount;
		this.liftingManager.IsStart(this.playerNum, this.curPlayer, 0, 0);
		print(this.player[this.MultiIndex[this.playerNum]].name);
		this.liftingManager.SkipUI.SetActive(false);
		this.liftingManager.RotateCamera.SetActive(false);
		this.liftingManager.MainCamera.SetActive(true);
		this.liftingManager.pauseButton.SetActive(true);
		this.liftingManager.mindFilled.SetActive(true);
		this.liftingManager.mindFilled.transform.FindChild("progress").GetComponent<UISprite>().spriteName = "jinzhangli";
		StartCoroutine("RoundShow");
	}

	public void StartLifting_M()
	{
		print("nimei2");
		this.liftingManager.StartPlayerRuning(this.playerNum, this.curPlayer);
	}

	public void Substitute_M()
	{
		print("liftingManager.MultiplayCount : " + this.liftingManager.MultiplayCount);
		print(this.player[this.MultiIndex[this.playerNum]].gameObject.name);
		// DestroyImmediate makes curPlayer compare as null at once, so the check further down
		// spawns a lifter in the same call.
		if (this.curPlayer)
		{
			UnityEngine.Object.DestroyImmediate(this.curPlayer.gameObject);
			UnityEngine.Object.DestroyImmediate(this.liftingManager.curBarBell.gameObject);
		}
		// Only when MultiplayCount is 0 does the turn pass to the next lifter; otherwise playerNum
		// is unchanged and the same lifter is spawned again.
		if (this.liftingManager.MultiplayCount == 0)
		{
			this.playerCount--;
			this.playerNum = this.MultiIndex.Count - this.playerCount;
			// After round 2 no lifter is spawned. The ranking board's Next button is cleared and
			// then bound only to ShowAwards, and the method returns before the weight selection
			// opens.
			if (this.liftingManager.round == 2)
			{
				this.phb = (UnityEngine.Object.Instantiate(this.paihangbang) as GameObject);
				this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
				this.phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ShowAwards)));
                ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
				Debug.Log("is over,need mode");
				return;
			}
		}
		print(this.player[this.MultiIndex[this.playerNum]].gameObject.name);
		if (!this.curPlayer)
		{
			this.curPlayer = (UnityEngine.Object.Instantiate(this.player[this.MultiIndex[this.playerNum]]) as LiftingAnimation);
			this.curPlayer.gameObject.transform.parent = base.transform;
			this.liftingManager.GetPlayer0_name(this.player[this.MultiIndex[this.playerNum]].name);
		}
		this.liftingManager.selectWeightUI.SetActive(true);
	}

	/// <summary>
	/// Stops any clip on the other audio source, shows the awards and removes the ranking board if
	/// it still exists.
	/// </summary>
	private void ShowAwards()
	{
		if (AudioManager.instance.otherAudioSource.isPlaying)
		{
			AudioManager.instance.otherAudioSource.Stop();
		}
		UnityEngine.Object.Instantiate(this.awards_M);
		if (this.phb != null)
		{
			UnityEngine.Object.Destroy(this.phb);
		}
	}
}
