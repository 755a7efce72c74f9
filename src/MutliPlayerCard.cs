/*
 * Shows one card per multiplayer participant and updates the cards' score labels. Start hides
 * every card, then activates one per entry in GameHelp.MultiPlayName with an empty score.
 * PlayerSort gives these cards the letters A to E in list order. ChangePlayerPic sets each card's
 * sprite and localized name from the name key. PlayerCardScore sums a player's score list from
 * GameHelp. In the race category it shows the part added since the last call as a time; otherwise
 * it shows the plain total.
 */
using UnityEngine;
public class MutliPlayerCard : MonoBehaviour {

	public GameObject[] playerCards;// 玩家卡牌

	/// <summary>
	/// Together with oldPlayerIndex, this remembers the last total shown. Consecutive calls for the
	/// same player can then display only the newly added amount.
	/// </summary>
	private float oldScore;
	private float oldPlayerIndex;
	//轮流时间显示
	private int m= 0;
	private int s = 0;
	private int ms = 0;
	private string time;

	// Use this for initialization
	void Start ()
	{
		for (var i = 0; i < playerCards.Length; i++)
        {
            playerCards[i].SetActive(false);
        }
        // There must be no more names than cards, because card i is shown for the i-th name.
        for (var i = 0; i < GameHelp.MultiPlayName.Count; i++)
        {
            playerCards[i].SetActive(true);
            playerCards[i].transform.FindChild("score").GetComponent<UILabel>().text = string.Empty;
        }
		
		//ui的重排序
		PlayerSort();

		//替换玩家名字和图片
		ChangePlayerPic();
	}
	//选手排序，替换索引号
	private void PlayerSort()
	{
		// Letters follow list order, from A at index 0 to E at index 4. A name at index 5 or above
		// gets no letter.
		for(int i=0;i<GameHelp.MultiPlayName.Count;i++){
			switch(i){
			case 0:
				playerCards[0].transform.FindChild("indexLabel").GetComponent<UILabel>().text = "A";
				break;
			case 1:
				playerCards[1].transform.FindChild("indexLabel").GetComponent<UILabel>().text = "B";
				break;
			case 2:
				playerCards[2].transform.FindChild("indexLabel").GetComponent<UILabel>().text = "C";
				break;
			case 3:
				playerCards[3].transform.FindChild("indexLabel").GetComponent<UILabel>().text = "D";
				break;
			case 4:
				playerCards[4].transform.FindChild("indexLabel").GetComponent<UILabel>().text = "E";
				break;
			}
		}
	}

	//替换玩家名字和图片
	void ChangePlayerPic()
	{
	  	for(int i=0; i<GameHelp.MultiPlayName.Count;i++){
	      	// A name that is not one of the five keys leaves that card's sprite and name label as
	      	// they were.
	      	switch(GameHelp.MultiPlayName[i])
		  	{
				case "sdk":
				//图片 重命名
					playerCards[i].GetComponent<UISprite>().spriteName = "xinxi-shandiankong";
				//名字
					playerCards[i].transform.FindChild("name").GetComponentInChildren<UILabel>().text = Localization.Get("sdk");
				  break;
				  case "bj":
				  playerCards[i].GetComponent<UISprite>().spriteName = "xinxi-bajun";
				  playerCards[i].transform.FindChild("name").GetComponentInChildren<UILabel>().text = Localization.Get("bj");
				  break; 
				  case "mmt":
				  playerCards[i].GetComponent<UISprite>().spriteName = "xinxi-miaomiaotang";
				  playerCards[i].transform.FindChild("name").GetComponentInChildren<UILabel>().text = Localization.Get("mmt");
				  break;
				  case "ddh":
				  playerCards[i].GetComponent<UISprite>().spriteName = "xinxi-doudouhun";
				  playerCards[i].transform.FindChild("name").GetComponentInChildren<UILabel>().text = Localization.Get("ddh");
				  break;
				  case "ssx":
				  playerCards[i].GetComponent<UISprite>().spriteName = "xinxi-shensuanxing";
				  playerCards[i].transform.FindChild("name").GetComponentInChildren<UILabel>().text = Localization.Get("ssx");
				  break;
			}
		}
	}

	//玩家积分
	public  void PlayerCardScore(int playerIndex)
	{
		float total = 0; //判断
		// A change of player resets oldScore to zero. That player's race label then shows its
		// whole summed total.
		if(playerIndex!=oldPlayerIndex)
		{
			oldScore = 0;
		}
		// Only indexes 0 to 4 have score lists. Any other index leaves total at 0.
		switch(playerIndex){
		case 0:
			for(int i=0;i<GameHelp.MultiPlayScore1.Count;i++){
				total += GameHelp.MultiPlayScore1[i];
			}
			break;
		case 1:
			for(int i=0;i<GameHelp.MultiPlayScore2.Count;i++){
				total += GameHelp.MultiPlayScore2[i];
			}
			break;
		case 2:
			for(int i=0;i<GameHelp.MultiPlayScore3.Count;i++){
				total += GameHelp.MultiPlayScore3[i];
			}
			break;
		case 3:
			for(int i=0;i<GameHelp.MultiPlayScore4.Count;i++){
				total += GameHelp.MultiPlayScore4[i];
			}
			break;
		case 4:
			for(int i=0;i<GameHelp.MultiPlayScore5.Count;i++){
				total += GameHelp.MultiPlayScore5[i];
			}
			break;
		}                 
		//实时时间显示
		if(GameHelp.eventTypeIndex==2)
		{
			// Shows the difference from the previous total of the same player. For example, scores
			// 10.5 then 12.25 give totals 10.5 and 22.75, so the second call shows the time for
			// 12.25.
			playerCards[playerIndex].transform.FindChild("score").GetComponent<UILabel>().text = RunTimer(total-oldScore);
		}else{
			playerCards[playerIndex].transform.FindChild("score").GetComponent<UILabel>().text = total.ToString();
		}
		// Saved for the next call, which compares against this player and total.
		oldScore = total;
		oldPlayerIndex = playerIndex;
	}

	//计时器转换时分秒
	private string RunTimer(float totalTime)
	{
		// Minutes wrap at 60 because of the % 3600, and the third field holds hundredths of a
		// second. For example, 75.5 gives m = 1, s = 15, ms = 50, which becomes "01:15:50".
		m = (int)((totalTime%3600)/60);//计算分钟
		s = (int)(totalTime%60);//计算秒
	    ms = (int)((totalTime*100)%100);//计算毫秒

		// Each field below 10 gets a leading zero, so every part prints as two digits.
		if(m<10)
		{ 
			if(s<10)
			{
				if(ms<10)
				{
					time = "0" + m + ":0" + s + ":0" + ms;
				}else{
					time = "0" + m + ":0" + s + ":" + ms;
				}
			}else{
				if(ms<10)
				{
					time = "0" + m + ":" + s + ":0" + ms;
				}else{
					time = "0" + m + ":" + s + ":" + ms;
				}
			} 
		}else{
			if(s<10)
			{
				if(ms<10)
				{
					time = m + ":0" + s + ":0" + ms;
				}else{
					time = m + ":0" + s + ":" + ms;
				}
			}else{
				if(ms<10)
				{
					time = m + ":" + s + ":0" + ms;
				}else{
					time = m + ":" + s + ":" + ms;
				}
			}
		}

		return time;
	}
}
