/*
 * Runs the Multiplay diving order. It maps GameHelp.MultiPlayName to diver prefabs, spawns one
 * diver at a time and hands each to DivingManager.IsStart. After each dive, DivingManager
 * broadcasts Substitute_diving_M, and Substitute_divingM destroys the diver, moves to the next
 * player after every third dive and spawns the replacement. Once two rounds are done, the ranking
 * screen appears instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DivingPlayer_M : MonoBehaviour {

	public DivingAnimation[] player;
	public DivingManager dm;
	public DivingAnimation curPlayer;
	public int playerNum;
	public int playerCount;
	public GameObject paihangbang;
	public GameObject awards_M;
	GameObject phb;
	public Transform roundNumParent;
	public GameObject roundNumPrafab;
	GameObject roundNum;

	List<int> MultiIndex=new List<int>();
	// Use this for initialization
	void Start () {
		// The listener is registered before the mode check, and OnDestroy removes it when this
		// component is destroyed outside Multiplay.
		Messenger.AddListener("Substitute_diving_M",Substitute_divingM);
		if(GameHelp.playMode!="Multiplay"){
			DestroyImmediate(this);
			return;
		}

		// Builds MultiIndex in name order; a name that matches no prefab adds nothing.
		for(int i=0;i<GameHelp.MultiPlayName.Count;i++){
			for(int j=0;j<player.Length;j++){
				if(GameHelp.MultiPlayName[i]==player[j].gameObject.name){
					MultiIndex.Add(j);
				}
			}
		}
		playerCount=MultiIndex.Count;
		if(curPlayer==null){
			curPlayer=Instantiate(player[MultiIndex[0]]) as DivingAnimation;
			curPlayer.transform.parent=this.transform;
		}

	}
	void OnDestroy(){

		Messenger.RemoveListener("Substitute_diving_M",Substitute_divingM);
	}

	IEnumerator RoundShow(){
		if(roundNum==null){
			roundNum=Instantiate(roundNumPrafab)as GameObject;
			roundNum.transform.parent=roundNumParent;
			roundNum.transform.localPosition=Vector3.zero;
			roundNum.transform.localScale=Vector3.zero;
			TweenScale.Begin(roundNum,0.5f,Vector3.one);
			// Shows MultiplayCount+1, the 1-based dive number inside the current set.
			roundNum.GetComponent<RoundTip>().Round(dm.MultiplayCount+1);
			yield return new WaitForSeconds(2);
			roundNum.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(1);
			DestroyImmediate(roundNum);
		}
	
	}


	public void IsStart(){
		if(dm.userCamera==null){
			dm.userCamera= Instantiate(dm.divingUI.sceneCamera)as GameObject;
		}
		// playerNum is the number of players who have finished; for example, three players with
		// playerCount 2 gives 1.
		playerNum=MultiIndex.Count-playerCount;
		dm.IsStart(playerNum,curPlayer,0,0);
		StartCoroutine("RoundShow");
	}

	public void Substitute_divingM(){//当前选手跳水结束后执行切换选手操作
		print(player[MultiIndex[playerNum]].gameObject.name);
		if(curPlayer){
			DestroyImmediate(curPlayer.gameObject);
		}
		// MultiplayCount is 0 right after a third dive, so each player dives three times in a row
		// before the next player.
		if(dm.MultiplayCount==0){
			playerCount--;
			
			playerNum=MultiIndex.Count-playerCount;
			
			// Once round reaches 2, counting from 0, the leaderboard replaces the next diver and
			// its Next button is rewired to call only ShowAwards.
			if(dm.round==2){
				ThinkGearManager.instance.signal1.transform.parent.gameObject.SetActive(false);
				phb=Instantiate(paihangbang)as GameObject;
				phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
				phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowAwards));
				Debug.Log("is over,need mode");
				return;
			}
		}
		
		if(!curPlayer){
			curPlayer=Instantiate(player[MultiIndex[playerNum]])as DivingAnimation;
			curPlayer.gameObject.transform.parent=this.transform;
		}
		dm.divingUI.Init();
		dm.divingUI.startButton_M.SetActive(true);
		
	}
	void ShowAwards(){
		if(AudioManager.instance.otherAudioSource.isPlaying){
			AudioManager.instance.otherAudioSource.Stop();
		}
		Instantiate(awards_M);
		if(phb!=null)
			Destroy(phb);
	}
}
