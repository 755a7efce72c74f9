/*
 * Runs the multiplayer character picker. OnEnable resets every portrait to its white sprite with a
 * clickable collider, hides all models and cards, shows the first model and clears
 * GameHelp.MultiPlayName. ClickPlayerPic maps the clicked white sprite to an index, shows that
 * model and plays its sound. ClickOKButton adds the current character once. It shows the
 * character's card with the letter and slot of its pick order, darkens and disables its portrait,
 * and records its name. When playerNum picks are made, OK is hidden and the start button appears
 * after the last card's slide ends.
 */
using UnityEngine;
using System.Collections.Generic;
public class selectPlayer : MonoBehaviour
{
	/// <summary>
	/// These arrays run parallel by index: 0 sdk, 1 mmt, 2 bj, 3 ssx, 4 ddh. This matches
	/// playerNameKey and the sprite names used in OnEnable and ClickOKButton.
	/// </summary>
	public GameObject[] players = new GameObject[5];
	public  GameObject[] playerCards = new GameObject[5];
	public  UISprite[] playerSprite = new UISprite[5];
	private int playerIndex = 0;//记录当前选中的玩家牌
	private int choosePlayerNum = 0; //多少个玩家模型被选中
	private int playerNum = 2;//人数
	private Vector3 ToPosition = new Vector3(0,0,0);
	private string playerSpriteName;
	public GameObject OKButton;
	public GameObject startGameButton;
	/// <summary>
	/// Holds the cards picked during this visit, in pick order. Its count decides when picking
	/// ends, and ReturnToSelectNum resets their tweens.
	/// </summary>
	private List<GameObject> playerCardTrue;
	private string[] playerNameKey = new string[5]{"sdk", "mmt","bj","ssx","ddh"};
	public MultiplayMode MultiplayMainMenu;
	public GameObject SelectEventPanel;
	//音效播放
	public AudioSource[] playerAudio;

	void OnEnable()
	{
		choosePlayerNum = 0;
		playerIndex =0 ;
        playerNum = 2; // 暂时固定是2个
		// Clearing the list here keeps names from an earlier visit out of the new selection.
		GameHelp.MultiPlayName.Clear();
		for(int i =0;i <players.Length;i ++)
		{
			players[i].SetActive(false);
			playerCards[i].SetActive(false);
			// Portraits disabled by earlier picks become clickable again.
			playerSprite[i].GetComponent<BoxCollider>().enabled = true;
			//替换白图亮图，
			switch(i)
			{
				case 0:
					playerSpriteName = "baishandiankong";
	  				break;
				case 1:
					playerSpriteName= "baimiaomiao";
					break;
				case 2:
					playerSpriteName= "baibajun";
					break;
				case 3:
					playerSpriteName = "baishensuan";
					break;
				case 4:
					playerSpriteName = "baidoudou";
					break;
			}
			playerSprite[i].spriteName = playerSpriteName;
		}
		players[0].SetActive(true);//默认显示第一个玩家
        startGameButton.SetActive(false);
        //用来保存玩家候选卡的,目前有几个人
		playerCardTrue = new  List<GameObject>(playerNum);
	}

	//卡牌选中
	public void ClickOKButton()
	{
		// An active card means this character is already picked. Returning here keeps duplicate
		// names out of GameHelp.MultiPlayName.
		if(playerCards[playerIndex].activeSelf)
		{
			return;
		}
		playerCards[playerIndex].SetActive(true);
		playerCardTrue.Add(playerCards[playerIndex]);
		// The model's GameObject name is stored. MutliPlayerCard only fills in a card for a name
		// equal to one of its five keys.
		GameHelp.MultiPlayName.Add(players[playerIndex].name);
        choosePlayerNum++;
		// The letter and target slot follow pick order, not character. For example, picking index
		// 3 first labels it "A" and moves it to (147, 124, 0).
		switch (choosePlayerNum)
        {

            case 1:
				//赋值新位置
				ToPosition = new Vector3(147, 124, 0);//实例化的补丁,名字和位置
				playerCards[playerIndex].transform.FindChild("Label").GetComponentInChildren<UILabel>().text = "A" ;
                break;
			case 2:
				ToPosition = new Vector3(433, 124, 0);//实例化的补丁,名字和位置
				playerCards[playerIndex].transform.FindChild("Label").GetComponentInChildren<UILabel>().text = "B" ;
				break;
			case 3:
				ToPosition = new Vector3(719, 124, 0);//实例化的补丁,名字和位置
				playerCards[playerIndex].transform.FindChild("Label").GetComponentInChildren<UILabel>().text = "C" ;
                break;
			case 4:
				ToPosition = new Vector3(1005, -221, 0);//实例化的补丁,名字和位置
				playerCards[playerIndex].transform.FindChild("Label").GetComponentInChildren<UILabel>().text = "D" ;
                break;
			case 5:
				ToPosition = new Vector3(1291, -403, 0);//实例化的补丁,名字和位置
				playerCards[playerIndex].transform.FindChild("Label").GetComponentInChildren<UILabel>().text = "E" ;
                break;

        }

		switch(playerIndex)
		{
			case 0:
				playerSpriteName = "heishandiankong";
	  			break;
			case 1:
				playerSpriteName= "heimiaomiao";
				break;
			case 2:
				playerSpriteName= "heibajun";
				break;
			case 3:
				playerSpriteName = "heishensuan";
				break;
			case 4:
				playerSpriteName = "heidoudou";
				break;
		}
		//替换黑色图
		playerSprite[playerIndex].spriteName = playerSpriteName;
		// ClickPlayerPic only maps white sprite names, so the darkened portrait also loses its
		// collider and takes no more clicks.
		playerSprite[playerIndex].GetComponent<BoxCollider>().enabled = false;
		//替换名字
		playerCards[playerIndex].transform.FindChild("name").GetComponentInChildren<UILabel>().text =Localization.Get(playerNameKey[playerIndex]);//替换名字
		//位置动画
		playerCards[playerIndex].GetComponent<TweenPosition>().to = ToPosition;
		playerCards[playerIndex].GetComponent<TweenPosition>().PlayForward();
		//玩家选人结束
		if(playerCardTrue.Count>=playerNum)
		{
			OKButton.SetActive(false);
			playerCards[playerIndex].GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(StartButtonEnable));
		}
	}

	//等玩家模型动画播放完开启开始按钮
	private void StartButtonEnable()
	{
		startGameButton.SetActive(true);
	}
	//选中玩家模型出现玩家卡片
	public void ClickPlayerPic()
	{
		// The clicked portrait's sprite name selects the index. An unmatched name keeps the
		// previous playerIndex.
		string CurName = UICamera.currentTouch.current.GetComponent<UISprite>().spriteName;
		switch(CurName)
		{
			case "baishandiankong":
				playerIndex = 0;
	  			break;
			case "baibajun":
				playerIndex = 2;
				break;
			case "baimiaomiao":
				playerIndex = 1;
				break;
			case "baishensuan":
				playerIndex = 3;
				break;
			case "baidoudou":
				playerIndex = 4;
				break;
		}

		//所有玩家隐藏，然后开启当前的玩家模型
		for(var i=0;i<players.Length;i++)
		{
			  players[i].SetActive(false);
		}
		players[playerIndex].SetActive(true);
        //播放单独的玩家音效
        AudioManager.instance.PlayPlayerAudio(playerAudio[playerIndex]);

	}

	/// <summary>
	/// 返回到选择人数界面
	/// </summary>
	public void ReturnToSelectNum()
	{
		// Restores OK and hides start, so the next visit begins in the picking state.
		OKButton.SetActive(true);
		startGameButton.SetActive(false);
		SelectEventPanel.SetActive(true);
		this.gameObject.SetActive(false);
		//卡牌回到原来的位置，方便下一次使用-
		for(int i=0;i<playerCardTrue.Count;i++)
		{
			// Cards slide back to their start so they are ready the next time the screen opens, and
			// the last card drops its start-button delegate. OnEnable hides them again.
			playerCardTrue[i].GetComponent<TweenPosition>().ResetToBeginning();
			playerCardTrue[i].GetComponent<TweenPosition>().onFinished.Clear();
		}
	}

	/// <summary>
	/// 点击startButton
	/// </summary>
	public void StartButton()
	{
		// Loads the "gameLoading" scene by name. The names picked here remain in
		// GameHelp.MultiPlayName.
		Application.LoadLevel("gameLoading");
		AudioManager.instance.StopBgMusic();//开始进行游戏的时候暂停背景音乐
	}

}
