using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Single-player turn order: the saved character dives first (slot 0), then the four computer
/// divers; after all five the result board, three rounds, then the brain report.
/// </summary>
public class DivingPlayer_S : MonoBehaviour {

	public DivingAnimation[] player;
	public DivingManager dm;
	public DivingAnimation curPlayer;
	public int playerNum;
	public int playerCount;
	public int rounds;
	public int[] randomSeed=new int[4];
	public int[] minRandom=new int[4];
	public int[] maxRandom=new int[4];
	public GameObject paihangbang;
	public GameObject showBrain_S;
	GameObject phb;
	public Transform roundNumParent;
	public GameObject roundNumPrafab;
	GameObject roundNum;

	// Use this for initialization
	void Start () {
		// Added before the mode check, so OnDestroy still removes it when this component destroys
		// itself.
		Messenger.AddListener("Substitute_diving_S",Substitute_divingS);
		if(GameHelp.playMode!="single"){
			DestroyImmediate(this);
			return;
		}
		GameHelp.divingDegreePing.Clear();
		randomSeed=GameHelp.MixArray(GameHelp.seed,typeof(int)) as int[];
		// The diver named like the saved user moves to slot 0, so index 0 is the human everywhere.
		for(int i=0;i<player.Length;i++){
			if(player[i].gameObject.name==XmlManager.XmlToObject("dd",typeof(GameData)).UserName&&i!=0){
				DivingAnimation temp=player[0];
				player[0]=player[i];
				player[i]=temp;
			}
		}
		for(int i=0;i<player.Length;i++){
			GameHelp.singlePlayerName.Add(player[i].name);
		}
		playerCount=player.Length;
		// Each seed s picks the range pair at 2s-2 and 2s-1 of the difficulty's table.
		for(int i=0;i<minRandom.Length;i++){
			switch(GameHelp.eventDifficult){
			case 0:
				minRandom[i]=GameHelp.lower[randomSeed[i]*2-2];
				maxRandom[i]=GameHelp.lower[randomSeed[i]*2-1];
				break;
			case 1:
				minRandom[i]=GameHelp.medium[randomSeed[i]*2-2];
				maxRandom[i]=GameHelp.medium[randomSeed[i]*2-1];
				break;
			case 2:
				minRandom[i]=GameHelp.senior[randomSeed[i]*2-2];
				maxRandom[i]=GameHelp.senior[randomSeed[i]*2-1];
				break;
			}
		}
		SetNPCAbility();
		if(curPlayer==null){
			curPlayer=Instantiate(player[0]) as DivingAnimation;
			curPlayer.transform.parent=this.transform;
		}
	}
	void OnDestroy(){
		Messenger.RemoveListener("Substitute_diving_S",Substitute_divingS);
	}

	/// <summary>
	/// Three difficulties of four (normal, bold) degree pairs; the index is
	/// eventDifficult*8 + 2*seed - 2 for the normal degree and -1 for the bold one.
	/// </summary>
	void SetNPCAbility(){
		GameHelp.npcAbility_diving.Clear();
		GameHelp.npcAbility_diving.AddRange(new float[]{2.4f,2.4f,2.8f,3.5f,2.8f,3.5f,3.5f,3.8f});
		GameHelp.npcAbility_diving.AddRange(new float[]{2.8f,3.5f,2.8f,3.5f,3.5f,3.8f,3.8f,4.1f});
		GameHelp.npcAbility_diving.AddRange(new float[]{3.5f,3.8f,3.8f,4.1f,3.8f,4.1f,4.1f,4.1f});
	}

	/// <summary>
	/// Appends the current computer diver's degree to divingDegree and 1 to divingDegreePing when
	/// it goes bold: never in the first round or as the last winner, else about half the time.
	/// </summary>
	void NPCAI(){
		int ping=0;
		if(!string.IsNullOrEmpty(GameHelp.WinnerName)&&GameHelp.WinnerName!=player[playerNum].name&&Random.Range(0,10)>4){
			ping=1;
		}
		GameHelp.divingDegree.Add(GameHelp.npcAbility_diving[GameHelp.eventDifficult*8+2*randomSeed[playerNum-1]-2+ping]);
		GameHelp.divingDegreePing.Add(ping);
	}

	IEnumerator RoundShow(){
		if(roundNum==null){
			roundNum=Instantiate(roundNumPrafab)as GameObject;
			roundNum.transform.parent=roundNumParent;
			roundNum.transform.localPosition=Vector3.zero;
			roundNum.transform.localScale=Vector3.zero;
			TweenScale.Begin(roundNum,0.5f,Vector3.one);
			roundNum.GetComponent<RoundTip>().Round(rounds+1);
			yield return new WaitForSeconds(2);
			roundNum.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(1);
			DestroyImmediate(roundNum);
		}
	}

	/// <summary>
	/// The single start button's handler for the player's dive; the computer divers' dives start
	/// from Substitute_divingS.
	/// </summary>
	public void IsStart_S(){
		if(dm.userCamera==null){
			dm.userCamera=Instantiate(dm.divingUI.sceneCamera)as GameObject;
		}
		if(playerNum!=0){
			dm.IsStart(playerNum,curPlayer,minRandom[playerNum-1],maxRandom[playerNum-1]);
			dm.divingUI.skipBt.SetActive(true);
		}
		else{
			dm.IsStart(playerNum,curPlayer,0,0);
			dm.divingUI.skipBt.SetActive(false);
		}
		StartCoroutine("RoundShow");
	}

	public void Substitute_divingS(){//当前选手跳水结束后执行切换选手操作
		if(curPlayer){
			DestroyImmediate(curPlayer.gameObject);
		}
		playerCount--;
		playerNum=player.Length-playerCount;
		if(playerCount>0){
			NPCAI();
			curPlayer=Instantiate(player[playerNum])as DivingAnimation;
			curPlayer.transform.parent=this.transform;
			// The delay gives the new diver time to appear before the turn starts.
			Invoke("IsStart_S",2f);
		}
		else{
			ShowRanking();
		}
	}

	/// <summary>
	/// Skip button on a computer diver's turn: the remaining computer dives are scored at once, a
	/// normal dive with the middle splash (+2), a bold one with the small splash (+4) about 30% of
	/// the time and the large one (-2) otherwise.
	/// </summary>
	public void SkipRound(){
		dm.SkipStop();
		dm.heartAS.Stop();
		if(dm.td_10s!=null){
			DestroyImmediate(dm.td_10s);
		}
		StopCoroutine("RoundShow");
		if(roundNum!=null){
			DestroyImmediate(roundNum);
		}
		while(playerCount>0){
			playerNum=player.Length-playerCount;
			if(GameHelp.divingDegree.Count<=playerNum){
				NPCAI();
			}
			float waterScore=2;
			if(GameHelp.divingDegreePing[playerNum-1]==1){
				waterScore=Random.Range(0,10)>6?4:-2;
			}
			dm.SetScore(playerNum,GameHelp.divingDegree[playerNum]+waterScore);
			playerCount--;
		}
		if(curPlayer){
			DestroyImmediate(curPlayer.gameObject);
		}
		ShowRanking();
	}

	void ShowRanking(){
		playerCount=player.Length;
		playerNum=0;
		rounds++;
		dm.divingUI.skipBt.SetActive(false);
		dm.divingUI.pauseBt.SetActive(false);
		dm.divingUI.med_game.SetActive(false);
		GameHelp.divingDegreePing.Clear();
		if(phb==null){
			phb=Instantiate(paihangbang)as GameObject;
		}
		UIButton next=phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>();
		next.onClick.Clear();
		// Three rounds in total. After the third, the Next button opens the brain report instead.
		if(rounds<3){
			next.onClick.Add(new EventDelegate(NextRoundBegin));
		}
		else{
			ThinkGearManager.instance.signal1.transform.parent.gameObject.SetActive(false);
			next.onClick.Add(new EventDelegate(ShowBR));
		}
	}

	public void NextRoundBegin(){
		if(phb!=null){
			DestroyImmediate(phb);
		}
		dm.divingUI.Init();
		dm.divingUI.startButton_S.SetActive(true);
		if(curPlayer==null){
			curPlayer=Instantiate(player[0])as DivingAnimation;
			curPlayer.transform.parent=this.transform;
		}
	}

	void ShowBR(){
		if(AudioManager.instance.otherAudioSource.isPlaying){
			AudioManager.instance.otherAudioSource.Stop();
		}
		GameObject br=Instantiate(showBrain_S)as GameObject;
		br.GetComponent<BRManager>().BrainAbility("paichujinzhang",0.3f,"jingsiruding",0.2f);
		if(phb!=null){
			Destroy(phb);
		}
	}
}
