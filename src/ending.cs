/*
 * Acts as the race finish line. In single mode it counts arrivals: the first gets the win state
 * and audio, and the rest fail. It records NPC times while the race is still running. When the
 * user arrives, it ends the race and estimates finish times for NPCs still running. It then writes
 * the user first and the NPCs after into the GameHelp lists, and fades to the ranking screen. In
 * multiplayer mode each arrival adds the finish time to that player's score list and starts the
 * manager's next-turn coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Hashtable  = System.Collections.Hashtable;
using LitJson;

public class ending : MonoBehaviour
{
	public raceManager rm;
	/// <summary>
	/// Counts every single-mode arrival, including NPCs; the first arrival wins.
	/// </summary>
	private int winCount = 0;
	private Hashtable ht;
	public GameObject phb_S;//排名界面
	public GameObject showBrain_S;//排名到脑波界面
	private GameObject ranking;//排名界面
	private raceMultiplay raceMultiplay;
	void Start()
	{
		ht = new Hashtable();
		this.raceMultiplay = UnityEngine.Object.FindObjectOfType<raceMultiplay>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(GameHelp.playMode == "single")
		{
			winCount++;
			//判断结束
			if(!UnityEngine.Object.FindObjectOfType<raceManager>().isover)
			{
				 if(other.name != rm.userName)
				 {
				   	npcName.Add(other.name);
					npcScore.Add(rm.playTime);
					print(other.name+ "       "+ (int)rm.playTime);
				 }
			}
			other.GetComponent<raceAnimator>().finished = true;//是否够抬手
			if(winCount == 1)
			  {
				 AudioManager.instance.PlayPlayerAudio(AudioManager.instance.winAS);
				 other.GetComponent<raceAnimator>().playerStay = raceManager.RaceStay.win;
			  }else{
				  other.GetComponent<raceAnimator>().playerStay = raceManager.RaceStay.fail;
			  }
			other.GetComponent<raceAnimator>().Ending();
			  if(other.name == rm.userName)
			  {
				rm.isover  = true;
                // The user's entry goes in first, followed by NPCs in arrival order and then in
                // estimate order.
                GameHelp.singlePlayerName.Add(rm.userName);
                GameHelp.singlePlayScore.Add(rm.playTime);
				for(var i=0;i<rm.runplayers.Length;i++)
				{
					  var name= rm.runplayers[i].gameObject.name.ToString();
					 //将已经到达的玩家过滤掉  ，将没有到达的npc作计算
					 if(name!=rm.userName)
					 {
						 // An NPC already recorded at its real arrival is skipped, so no name
						 // appears twice.
						 if(!npcName.Contains(name))
						 {
						     // Scales the user's time by the unfinished part of the NPC's "run"
						     // animation. For example, playTime 20 with normalizedTime 0.75 gives
						     // 20 + 20 × 0.25 = 25.
						     float remaining = 1 - rm.runplayers[i].at["run"].normalizedTime;
						     var playtime = rm.playTime+rm.playTime*remaining;  
						     npcName.Add(name);
						     npcScore.Add(playtime);
							//计算出到达终点的时间
						 }

					 }
			    } 

			    for(var i=0;i<npcName.Count;i++)
			    {
					GameHelp.singlePlayerName.Add(npcName[i]);
		            GameHelp.singlePlayScore.Add(npcScore[i]);
		        }
			    for(var i=0;i<GameHelp.singlePlayScore.Count;i++)
				{
					  UnityEngine.Debug.Log("r name:"+GameHelp.singlePlayerName[i]+"  i: "+ i+" ,   finishtime:"+GameHelp.singlePlayScore[i]);
				}

			    StartCoroutine("ShowHeimu");
			  }
		}else{
			AudioManager.instance.PlayPlayerAudio(AudioManager.instance.winAS);
			this.raceMultiplay.playerRound++;
			// This local hides the field. It counts finishes through raceMultiplay.playerRound, so
			// only the first finisher adds rm.userName to singlePlayerName.
			int winCount = this.raceMultiplay.playerRound;
			other.GetComponent<raceAnimator>().finished = true;//是否够抬手
			//做游戏结束判断
			rm.isover = true;//单人游戏结束判断
			
			if(winCount==1)
			{
				GameHelp.singlePlayerName.Add(rm.userName);//于选人界面存储的数组
			}
            //每个玩家的结束时间
			switch(this.raceMultiplay.playerNum)
			{
				  case 0:
				    GameHelp.MultiPlayScore1.Add(rm.playTime);
				    break;
				 case 1:
		            GameHelp.MultiPlayScore2.Add(rm.playTime);
					break;
				case 2:
		            GameHelp.MultiPlayScore3.Add(rm.playTime);
					break;
				case 3:
		            GameHelp.MultiPlayScore4.Add(rm.playTime);
					break;
				case 4:
		            GameHelp.MultiPlayScore5.Add(rm.playTime);
					break;		 
			}
			// The coroutine is started on the race manager, so it runs on that object rather than
			// this one.
			rm.StartCoroutine("MutilNext");
		}
	}
	/// <summary>
	/// Parallel lists: npcScore[i] holds the time for npcName[i].
	/// </summary>
	private List<string> npcName = new List<string>();
	private List<float> npcScore = new List<float>();

	//添加遮罩效果,只有单人游戏
	IEnumerator ShowHeimu()
	{
		rm.heimu.SetActive(true);
		// Fades the cover in over one second. The ranking starts at 1.5 s, and the cover is
		// removed and hidden one second after that.
		TweenAlpha.Begin(rm.heimu,1,1);
		yield return new WaitForSeconds(1.5f);
        StartCoroutine("ShowRanking");
		yield return new WaitForSeconds(1);
		DestroyImmediate(rm.heimu.GetComponent<TweenAlpha>());
		rm.heimu.SetActive(false);
	}

	IEnumerator ShowRanking()
	{
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
		// Only one ranking screen is ever created. Its NextButton handlers are cleared and
		// replaced by ShowBR alone.
		if(ranking == null)
		{
			ranking = UnityEngine.Object.Instantiate(phb_S);
	    	ranking.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
       		ranking.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowBR));
		}
        yield return null;
	}
   
  //脑波和骨骼信号同时显示
  public void ShowBR()
  {
    if(AudioManager.instance.otherAudioSource.isPlaying)
	{
      AudioManager.instance.otherAudioSource.Stop();
    }
          // Creates the brain-wave screen and initialises it with two named settings and their
          // values. It then destroys the ranking screen if one exists.
          GameObject showBrain = UnityEngine.Object.Instantiate(showBrain_S);
          showBrain.GetComponent<BRManager>().BrainAbility("chongdongkongzhi",0.07f,"zhuanzhuwending",0.3f);//脑波初始化
          if(ranking!=null)
	      {
          	Destroy(ranking);
          }
  }
  
	
}
