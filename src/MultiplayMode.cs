/*
 * Drives the multiplayer event-selection menu. Start hides the main-menu camera and reads the
 * unlocked event names from XML through GetNum. It locks every event card, then unlocks the cards
 * whose names are in that list, and opens the race category. The four category buttons set
 * selectBoxIndex and then call ClickEventTypeButton, which shows only the matching panel pair.
 * Clicking a card makes it pulse, shows the next button and stores the card's name.
 * SelectEventFinish then records the category and switches to the player-selection panel.
 */
using UnityEngine;

public class MultiplayMode : MonoBehaviour {

	public GameObject[] eventTypePanel = new GameObject [4];
	public GameObject[] eventBoxPanel = new GameObject[4];
	public GameObject mainMnuecamera;
	/// <summary>
	/// Shared index into eventTypePanel and eventBoxPanel: the buttons set 0 for lifting, 1 for
	/// diving, 2 for race and 3 for archery. Start uses 2.
	/// </summary>
	private int selectBoxIndex;
	public GameObject[] eventCards = new GameObject[20];
	public int playerNum;
	private string[] s;
	public GameObject selectSport_startButton;
	private string selectSportName;
	public GameObject SelectSportPanel;
	public GameObject SelectPeoplePanel;
	private GameObject LastEventPic; //上次点击的事件图片
	private GameObject curEventPic; //当前点击的事件图片

	// Use this for initialization
	void Start () {
		selectBoxIndex = 2;

		mainMnuecamera.SetActive(false);//将主菜单的摄像机隐藏；
		//初始化进来时，4个子菜单隐藏
		for(int i=0;i<eventTypePanel.Length;i++){
			eventTypePanel[i].SetActive(false);
		}
		//获取用户当前进度点
		GetNum();

		//遍历20个
		for(int i=0;i<eventCards.Length;i++)
		{
			eventCards[i].GetComponent<UIButton>().isEnabled = false;
			eventCards[i].transform.FindChild("Sprite").gameObject.SetActive(true);
		}
		// A card unlocks only when its GameObject name exactly equals one listed name. For
		// example, "a,b" enables cards named a and b, and every other card stays disabled with its
		// "Sprite" child shown.
		for(int i=0; i<s.Length;i++)
		{
			for(int j=0;j<eventCards.Length;j++)
			{
				if(s[i]==eventCards[j].name)
				{
					eventCards[j].GetComponent<UIButton>().isEnabled = true;
					eventCards[j].transform.FindChild("Sprite").gameObject.SetActive(false);
				}
			}
		}
	    
		eventTypePanel[selectBoxIndex].SetActive(true);
		eventBoxPanel[selectBoxIndex].SetActive(true);
		selectSport_startButton.SetActive(false);
		ClickEventTypeButton ();
	}

	//点击事业图片弹出下一步未被点击
	public void ClickEventPic(){
		//下一个按钮开启，（点击其他图片），前一个放大效果实时，
		if(LastEventPic!=null&&LastEventPic.GetComponent<TweenScale>()!=null){
			DestroyImmediate(LastEventPic.GetComponent<TweenScale>());
			LastEventPic.transform.localScale = new Vector3(1,1,1);
		}
		curEventPic = UICamera.currentTouch.current;
		selectSport_startButton.SetActive(true);
		// A card clicked twice keeps its existing tween instead of starting a second one.
		if(curEventPic.GetComponent<TweenScale>()==null){
			TweenScale.Begin(curEventPic,0.5f,new Vector3(1.1f,1.1f,1.1f));
			curEventPic.GetComponent<TweenScale>().style = UITweener.Style.PingPong;
		}
		//得到项目名
		selectSportName = curEventPic.name;
		print("selectSportName  : "+selectSportName);
		PlayerPrefs.SetString("loadlevelName",selectSportName);//用于加载项目场景

		LastEventPic = curEventPic;
	}


	//从xml中获取用户当前进度点
	public void GetNum()
	{
		GameData gameNum1 = new GameData();
		// Reads the "dd" XML into GameData. Its eventName is a comma-separated list, and the split
		// result fills s.
		gameNum1 = XmlManager.XmlToObject("dd",typeof(GameData));
		s =  gameNum1.eventName.Split(',');
	}
	//跳转到选择人物界面
	public void SelectEventFinish() {
		// Keeps the chosen category in GameHelp. MutliPlayerCard reads eventTypeIndex, and for
		// index 2 it shows scores as times.
		GameHelp.eventTypeIndex = selectBoxIndex;
		SelectSportPanel.SetActive (false);
		SelectPeoplePanel.SetActive (true);
		PlayerPrefs.SetInt("playerNum",2);
	}
	//事件选择界面返回到主菜单
	 public void ClickReturnButton()
	 {
		 mainMnuecamera.SetActive (true);
		 // The main-menu camera is re-enabled first, so the main menu is visible once this menu
		 // object is destroyed.
		 Destroy (this.gameObject);
	}

	private void ClickEventTypeButton()
   {
		// Any earlier card selection is cleared, so the next button stays hidden until a card in
		// the newly shown category is clicked.
		selectSport_startButton.SetActive (false);//下一步按钮隐藏

		//将之前的项目游戏图片放大效果取消
		if(LastEventPic!=null&&LastEventPic.GetComponent<TweenScale>()!=null){
			Destroy(LastEventPic.GetComponent<TweenScale>());
			LastEventPic.transform.localScale = new Vector3(1,1,1);
		}
		//游戏分类画面背景及游戏全部隐藏
		for(int i=0;i<eventTypePanel.Length;i++)
		{
			eventTypePanel[i].SetActive(false);
			eventBoxPanel[i].SetActive(false);
		}
		//只显示 和 处于 通过项目框 选中的背景
		eventTypePanel[selectBoxIndex].SetActive(true);
		eventBoxPanel[selectBoxIndex].SetActive(true);

	}

	public void ClickArcheryButton()
	{
		selectBoxIndex =3 ;
		ClickEventTypeButton ();
	}

	public void ClickRaceButton()
	{
		selectBoxIndex =2 ;
		ClickEventTypeButton ();
	}

    public void ClickDivingButton()
	{
		selectBoxIndex = 1;
		ClickEventTypeButton ();
	}

	public void ClickLiftingButton()
	{
		selectBoxIndex = 0;
		ClickEventTypeButton ();
	}


}
