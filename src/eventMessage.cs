/*
 * Runs the weekly event screen. Events come in 39 slots, three per week over a cycle of 13 weeks.
 * Awake works out which week is current from the device date, with progress kept in PlayerPrefs:
 * NextWeekData holds the next Sunday as a yyyyMMdd number, and weekIndex holds the week from 1 to
 * 13. eventSpriteChange fills three event cards from the parallel arrays, and FixedUpdate selects
 * one of them by the scroll position. Confirming an event stores its choices in GameHelp, charges
 * the fee from the "dd" GameData record, and opens the player select screen. ClickNextWeek
 * switches the view between this week and the next.
 */
using UnityEngine;
using System.Collections;

public class eventMessage : MonoBehaviour {

    [HideInInspector]
    public GameObject mainMnuecamera;
    /// <summary>
    /// A yyyyMMdd number. Awake uses it to seed NextWeekData on the first run, and its week-count
    /// loop stops when a computed Sunday equals it.
    /// </summary>
    [HideInInspector]
    public int startData;
    [HideInInspector]
    public int nextWeekStartTime;
    [HideInInspector]
    public int nextWeekData;


    private string[] eventName;
    private GameObject currentObject;
    int weekIndex;
    int NowWeekIndex;
    public UISprite eventTitle;
    private string eventSprite1;
    private string eventSprite2;
    private string eventSprite3;
    private int nextWeekStart;
    public GameObject nextweekButton;
    public UILabel weekLeabel;
    public GameObject singleSelectPlayer;
    public bool isDeletePlayerPrefs;

    /// <summary>
    /// True while this week's events are shown; ClickNextWeek checks it to pick the direction and
    /// then flips it.
    /// </summary>
    public bool tonextweek = true;
    public GameObject left;
    public GameObject right;
    public GameObject eventPanel;
    public GameObject myGrid;
    public GameObject topEventName;
    public GameObject eventInfoscrollView;
    public GameObject thisWeekLabel;
    public GameObject nextWeekLabel;
    public GameObject userMoney;
    private GameObject eventPanel1;
    private GameObject eventPanel2;
    private GameObject eventPanel3;
    /// <summary>
    /// Cached when each card is created; eventSpriteChange writes the card text through these.
    /// </summary>
    private EventInfo eventPanel1Info;
    private EventInfo eventPanel2Info;
    private EventInfo eventPanel3Info;
    public UILabel eventNameLabel;
    public UILabel needMoneyLabel;
    public UISprite eventLevel;
    public UISprite okButtonSprite;
    /// <summary>
    /// Fee for the selected event; JudgeEventDifficult sets it to 0, 100 or 500.
    /// </summary>
    private int needPayMoney;
    private int gameDifficult;       
    private string curName;
    private string curSceneName;
    public GameObject selectPlayer;
    /// <summary>
    /// Type from 0 to 3 of the selected event, handed to GameHelp.eventTypeIndex when the event is
    /// confirmed.
    /// </summary>
    private int curEventType;
    private int[] eventDifficult;
    private int[] sportsType;
    public GameObject poorMoneyTip;
    public GameObject buyEventTip;
    public GameObject study_slide;
    /// <summary>
    /// Map markers flashed one at a time by StarLight and hidden by ClickNextWeek.
    /// </summary>
    public GameObject[] mapPoint = new GameObject[20];
    /// <summary>
    /// One marker per event, three per week. A marker's name also serves as its event's sprite name
    /// and as the scene name saved in loadlevelName.
    /// </summary>
    public GameObject[] eventsList = new GameObject[39];
    public AudioSource normalBtAS;
    public AudioSource moneyAS;
    public GameObject point1;
    public GameObject point2;
    public GameObject point3;
    public AudioSource okBtAudioSource;



   void Awake()
   {
       weekLeabel.text = Localization.Get("nextWeek");
       thisWeekLabel.SetActive(true);
       nextWeekLabel.SetActive(false);
       // Localization keys for the event names, indexed like eventsList; FixedUpdate looks up the
       // selected one.
       eventName = new string[] {
                                "eventName1",
                                "eventName2",
                                "eventName3",
                                "eventName4",
                                "eventName5",
                                "eventName6",
                                "eventName7",
                                "eventName8",
                                "eventName9",
                                "eventName10",
                                "eventName11",
                                "eventName12",
                                "eventName13",
                                "eventName14",
                                "eventName15",
                                "eventName16",
                                "eventName17",
                                "eventName18",
                                "eventName19",
                                "eventName20",
                                "eventName21",
                                "eventName22",
                                "eventName23",
                                "eventName24",
                                "eventName25",
                                "eventName26",
                                "eventName27",
                                "eventName28",
                                "eventName29",
                                "eventName30",
                                "eventName31",
                                "eventName32",
                                "eventName33",
                                "eventName34",
                                "eventName35",
                                "eventName36",
                                "eventName37",
                                "eventName38",
                                "eventName39"};
        // Difficulty tier from 0 to 2 for each of the 39 events, at the same index as eventName.
        // JudgeEventDifficult turns a tier into a fee and sprites.
        eventDifficult = new int[] {0,       
                                                    1,       
                                                    2,        
                                                    0,        
                                                    1,        
                                                    1,        
                                                    2,        
                                                    0,        
                                                    1,        
                                                    0,        
                                                    1,        
                                                    1,        
                                                    0,       
                                                    1,       
                                                    2,       
                                                    0,       
                                                    1,       
                                                    2,        
                                                    1,        
                                                    0,        
                                                    2,        
                                                    2,        
                                                    1,        
                                                    0,        
                                                    0,        
                                                    2,        
                                                    1,        
                                                    0,        
                                                    1,        
                                                    1,        
                                                    0,        
                                                    2,        
                                                    0,        
                                                    0,        
                                                    1,        
                                                    1,        
                                                    0,        
                                                    1,        
                                                    0};      
        // Event type from 0 to 3 at the same index, used by JudgeEventType to pick the goal and
        // info text.
        sportsType = new int[] {0,
                                             1,
                                             3,
                                             2,
                                             0,
                                             3,
                                             0,
                                             1,
                                             2,
                                             3,
                                             0,
                                             2,
                                             1,
                                             3,
                                             2,
                                             2,
                                             3,
                                             1,
                                             1,
                                             3,
                                             0,
                                             3,
                                             1,
                                             0,
                                             1,
                                             2,
                                             0,
                                             3,
                                             2,
                                             1,
                                             0,
                                             1,
                                             2,
                                             0,
                                             2,
                                             0,
                                             2,
                                             3,
                                             1};

        // On the first run, the first rollover comes at startData and week 1 is current.
        if (!PlayerPrefs.HasKey("NextWeekData"))
        {
            PlayerPrefs.SetInt("NextWeekData", startData);
        }
        if (!PlayerPrefs.HasKey("weekIndex"))
        {
            PlayerPrefs.SetInt("weekIndex", 1);
        }
        // Both stay 0 unless the date check below passes, so between rollovers the stored
        // weekIndex is used as it is.
        int weekCount = 0;
        int weekStart = 0;


        // Runs once the stored next-week date is reached; nextWeekStart is the Sunday after today (today
        // minus DayOfWeek, plus 7).
        if (int.Parse(System.DateTime.Now.ToString("yyyyMMdd")) >= PlayerPrefs.GetInt("NextWeekData"))
        {
            nextWeekStart = int.Parse(System.DateTime.Now.AddDays(System.Convert.ToDouble(0 - System.Convert.ToInt16(System.DateTime.Now.DayOfWeek)) + 7).ToString("yyyyMMdd"));
            // Counts back week by week from this week's Sunday until it hits startData; weekCount ends as
            // the number of weeks since startData plus one.
            while (int.Parse(System.DateTime.Now.ToString("yyyyMMdd")) >= PlayerPrefs.GetInt("NextWeekData"))
            {
                weekStart = int.Parse(System.DateTime.Now.AddDays(System.Convert.ToDouble(0 - System.Convert.ToInt16(System.DateTime.Now.DayOfWeek)) - 7 * weekCount).ToString("yyyyMMdd"));
                weekCount++;
                if (startData ==weekStart )
                {
                    break;
                }
                 
            }
            if (weekCount > 0)
            {
                // Wraps weekCount into 1..13, e.g. weekCount = 14 gives 1 and weekCount = 13 gives 13, never 0.
                if (weekCount%13 !=0)
                {
                    PlayerPrefs.SetInt("weekIndex", weekCount%13);
                }
                else
                {
                    PlayerPrefs.SetInt("weekIndex", 13);
                }
                print("   m    " + weekCount);
            }
            // Moves the rollover date to next Sunday, so this recount runs again only once that
            // day is reached.
            PlayerPrefs.SetInt("NextWeekData", nextWeekStart);

        }

        // Sets the week on show. Each index maps to eventsList slots NowWeekIndex*3-3 to
        // NowWeekIndex*3-1; for example, week 1 uses 0 to 2 and week 13 uses 36 to 38.
        NowWeekIndex = PlayerPrefs.GetInt("weekIndex");
   }
	// Use this for initialization
	void Start () {
        // The "event" key stays 0 until the player first scrolls to the second card, so the swipe
        // hint shows until then.
        if (PlayerPrefs.GetInt("event") == 0)
        {
            study_slide.SetActive(true);
        }
        poorMoneyTip.SetActive(false);
        buyEventTip.SetActive(false);
        if (XmlManager.XmlExist("dd"))
        {
            userMoney.transform.FindChild("Label").GetComponent<UILabel>().text = XmlManager.XmlToObject("dd", typeof(GameData)).Money.ToString(); 
        }
        

        // Cards must exist before FixedUpdate reads the eventSprite fields and StarLight shows the
        // week's markers.
        eventSpriteChange();
        StartCoroutine("StarLight");
        StartCoroutine(SetUI());
	}
    /// <summary>
    /// Waits half a second, then slides the left and right panels to their on-screen positions over
    /// 0.5 seconds.
    /// </summary>
    IEnumerator SetUI()
    { 
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(left, 0.5f, new Vector3(-746.0f, -40.0f, 0.0f));
        TweenPosition.Begin(right, 0.5f, new Vector3(-329.4f, 0.0f, 0.0f));
        yield return new WaitForSeconds(3.4f);
    }

   
   
    /// <summary>
    /// Fills the three cards for NowWeekIndex. Each card is created under myGrid only on the first
    /// call and reused after that, so switching weeks replaces the text and sprites without adding
    /// cards.
    /// </summary>
    private void eventSpriteChange()
    {
        // Copies the rollover date into the public field.
        nextWeekData = PlayerPrefs.GetInt("NextWeekData");
        eventSprite1 = eventsList[NowWeekIndex * 3 - 3].name;
        eventSprite2 = eventsList[NowWeekIndex * 3 - 2].name;
        eventSprite3 = eventsList[NowWeekIndex * 3 - 1].name;
        if (eventPanel1 == null)
        {
            eventPanel1 = Instantiate(eventPanel) as GameObject;
            eventPanel1.transform.parent = myGrid.transform;
            eventPanel1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            eventPanel1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            eventPanel1Info = eventPanel1.GetComponent<EventInfo>();
        }
        // Sets the card's goal and info text from the event type at the same slot.
        JudgeEventType(sportsType[NowWeekIndex * 3 - 3], eventPanel1Info);
        eventPanel1.GetComponent<EventInfo>().AddEventSpriteInfo(eventSprite1, eventSprite1);
        if (eventPanel2 == null)
        {
            eventPanel2 = Instantiate(eventPanel) as GameObject;
            eventPanel2.transform.parent = myGrid.transform;
            eventPanel2.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            eventPanel2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            eventPanel2Info = eventPanel2.GetComponent<EventInfo>();
        }
        JudgeEventType(sportsType[NowWeekIndex * 3 - 2], eventPanel2Info);
        eventPanel2.GetComponent<EventInfo>().AddEventSpriteInfo(eventSprite2, eventSprite2);

        if (eventPanel3 == null)
        {
            eventPanel3 = Instantiate(eventPanel) as GameObject;
            eventPanel3.transform.parent = myGrid.transform;
            eventPanel3.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            eventPanel3.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            eventPanel3Info = eventPanel3.GetComponent<EventInfo>();
        }
        JudgeEventType(sportsType[NowWeekIndex * 3 - 1], eventPanel3Info);
        eventPanel3.GetComponent<EventInfo>().AddEventSpriteInfo(eventSprite3, eventSprite3);
        // Lays out the grid again after cards are added or changed.
        myGrid.GetComponent<UIGrid>().Reposition();
     
    }

    /// <summary>
    /// Maps an event type from 0 to 3 to its pair of localized goal and info strings. Any other
    /// value leaves the card text unchanged.
    /// </summary>
    private void JudgeEventType(int eventType,EventInfo eventInfoPanel)
    {
        switch(eventType)
        {
            case 0:
                eventInfoPanel.AddEventLabelInfo(Localization.Get("juzhongTip1"),Localization.Get("juzhongTip2"));
                break;
            case 1:
                eventInfoPanel.AddEventLabelInfo(Localization.Get("tiaoshuiTip1"),Localization.Get("tiaoshuiTip2"));
                break;
            case 2:
                eventInfoPanel.AddEventLabelInfo(Localization.Get("saipaoTip1"),Localization.Get("saipaoTip2"));
                break;
            case 3:
                eventInfoPanel.AddEventLabelInfo(Localization.Get("shejianTip1"),Localization.Get("shejianTip2"));
                break;
        }
    }

    /// <summary>
    /// Tier 0 is free and has no fee label; tier 1 costs 100 and tier 2 costs 500. Each tier also
    /// swaps the level and OK button sprites. gameDifficult records the tier so ClickOkButton can
    /// skip the confirmation for free events.
    /// </summary>
    private void JudgeEventDifficult(int difficult)
    {
        switch(difficult)
        {
            case 0:
                eventLevel.spriteName = "dijitou";
                okButtonSprite.spriteName = "dijiok";
                needMoneyLabel.text = string.Empty;
                needPayMoney = 0;
                break;
            case 1:
                eventLevel.spriteName = "zhongjitou";
                okButtonSprite.spriteName = "zhongjiok";
                needMoneyLabel.text = Localization.Get("zhongjiPayMoney");
                needPayMoney = 100;
                break;
            case 2:
                eventLevel.spriteName = "gaojitou";
                okButtonSprite.spriteName = "gaojiok";
                needMoneyLabel.text = Localization.Get("gaojiPayMoney");
                needPayMoney = 500;
                break;
        }
        gameDifficult = difficult;
    }

    /// <summary>
    /// Runs every physics step and selects the card under the scroll view. An x between -340 and
    /// 200 selects the first card, between -1000 and -340 the second, and between -1600 and -1000
    /// the third. At exactly -340 or -1000, or outside that range, the previous selection stays.
    /// </summary>
    void FixedUpdate()
    {
        if (eventInfoscrollView.transform.localPosition.x<200f)
        {
            if (eventInfoscrollView.transform.localPosition.x>-340f)
            {
                    eventNameLabel.text = Localization.Get(eventName[NowWeekIndex*3-3]);
                    JudgeEventDifficult(eventDifficult[NowWeekIndex*3-3]);
                    curEventType = sportsType[NowWeekIndex*3-3];
                    curSceneName = eventSprite1;
                    point1.SetActive(true);
                    point2.SetActive(false);
                    point3.SetActive(false);
            }
        }
        if (eventInfoscrollView.transform.localPosition.x <-340f)
        {
            if (eventInfoscrollView.transform.localPosition.x> -1000f)
            {
                    eventNameLabel.text = Localization.Get(eventName[NowWeekIndex*3-2]);
                    JudgeEventDifficult(eventDifficult[NowWeekIndex*3-2]);
                    curEventType = sportsType[NowWeekIndex*3-2];
                    curSceneName = eventSprite2;
                    // The first time the player reaches the second card, the swipe hint is marked
                    // done for good.
                    if (PlayerPrefs.GetInt("event") == 0)
                    {
                        study_slide.SetActive(false);
                        PlayerPrefs.SetInt("event", 1);
                    }
                    point1.SetActive(false);
                    point2.SetActive(true);
                    point3.SetActive(false);
            }
        }
        if (eventInfoscrollView.transform.localPosition.x < -1000f)
        {
            if (eventInfoscrollView.transform.localPosition.x > -1600f)
            {
                    eventNameLabel.text = Localization.Get(eventName[NowWeekIndex*3-1]);
                    JudgeEventDifficult(eventDifficult[NowWeekIndex*3-1]);
                    curEventType = sportsType[NowWeekIndex*3-1];
                    curSceneName = eventSprite3;
                    point1.SetActive(false);
                    point2.SetActive(false);
                    point3.SetActive(true);
            }
        }
        // Keeps the localized name of the selected event for GameHelp.curEventName.
        curName = eventNameLabel.text;

    }

    /// <summary>
    /// Free events (tier 0) go straight to purchase; paid tiers first show the confirmation tip,
    /// whose OK button leads to BuyEventSureBt.
    /// </summary>
    public void ClickOkButton()
    {
        AudioManager.instance.PlayPlayerAudio(okBtAudioSource);
        if(gameDifficult == 0)
        {
            BuyEventSureBt();
        }
        else
        {
            buyEventTip.SetActive(true);
        }
    }
    /// <summary>
    /// GameHelp is filled before the money check, so a refused purchase still leaves these values
    /// set. With no "dd" record, nothing more happens.
    /// </summary>
    public void BuyEventSureBt()
    {
        buyEventTip.SetActive(false);
        GameHelp.eventDifficult = gameDifficult;
        GameHelp.curEventName = curName;
        GameHelp.curEventSpriteName = curSceneName;
        GameHelp.eventTypeIndex = curEventType;
        print("GameHelp.eventTypeIndex : " + GameHelp.eventTypeIndex);
        if (XmlManager.XmlExist("dd"))
        {
            GameData tmp = new GameData();
            tmp = XmlManager.XmlToObject("dd", typeof(GameData));
            // The fee is taken first and then checked. Example: 80 money and a 100 fee gives -20,
            // so the tip shows and nothing is saved; 100 money gives 0, which passes.
            tmp.Money -= needPayMoney;
            if (tmp.Money >= 0)
            {
                AudioManager.instance.PlayPlayerAudio(moneyAS);
                XmlManager.ObjectToXml("dd", tmp, typeof(GameData));
                // Rereads the saved record, so the label shows what was written.
                userMoney.transform.FindChild("Label").GetComponent<UILabel>().text = XmlManager.XmlToObject("dd",typeof(GameData)).Money.ToString();
                // Saves the event's marker name as the scene to load later, then swaps this screen
                // for the player select prefab.
                PlayerPrefs.SetString("loadlevelName", curSceneName);
                Instantiate(selectPlayer);
                Destroy(this.gameObject);
            }
            else
            {
                poorMoneyTip.SetActive(true);
            }
        }
    }
    public void BuyEventCanaelBt()
    {
        buyEventTip.SetActive(false);
    }

    public void PoorMoneySureBt()
    {
        poorMoneyTip.SetActive(false);
    }

    /// <summary>
    /// After 1.5 seconds, flashes each map marker for 0.1 seconds in order, then shows the three
    /// markers of the current week.
    /// </summary>
    private IEnumerator StarLight()
    {
        yield return new WaitForSeconds(1.5f);
        for(int i =0;i<mapPoint.Length;i++)
        {
            mapPoint[i].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            mapPoint[i].SetActive(false);
        }
        for(int i =0;i<3;i++)
        {
            eventsList[NowWeekIndex * 3 - (i + 1)].SetActive(true);
        }
    }

    /// <summary>
    /// Switches the view between this week and the next. It hides the current week's markers first,
    /// then changes NowWeekIndex, refills the cards and shows the new week's three markers. Only
    /// nextweekIndex is written, and weekIndex is left as it is.
    /// </summary>
    public void ClickNextWeek()
    {
        AudioManager.instance.PlayPlayerAudio(normalBtAS);
       for(int i =0;i<mapPoint.Length;i++)
       {
           mapPoint[i].SetActive(false);
       }
       for(int i =0;i < 3;i ++)
       {
           eventsList[NowWeekIndex * 3 - (i + 1)].SetActive(false);
       }
       if(tonextweek)
       {
           weekLeabel.text = Localization.Get("thisWeek");
           thisWeekLabel.SetActive(false);
           nextWeekLabel.SetActive(true);
           userMoney.SetActive(false);
           // Panel depth 1 goes with the next-week view and 2 with this week's view.
           eventInfoscrollView.GetComponent<UIPanel>().depth = 1;
           topEventName.GetComponent<UIPanel>().depth = 1;
           tonextweek = false;
           // Wraps after week 13, so the next week of week 13 is week 1; otherwise the next week
           // is weekIndex plus one.
           if (PlayerPrefs.GetInt("weekIndex") >= 13)
           {
               PlayerPrefs.SetInt("NextWeekData", PlayerPrefs.GetInt("NextWeekData"));
               PlayerPrefs.SetInt("nextweekIndex", 1);
              
           }
           else
           {
               PlayerPrefs.SetInt("nextweekIndex", PlayerPrefs.GetInt("weekIndex") + 1);
           }
           NowWeekIndex = PlayerPrefs.GetInt("nextweekIndex");
           eventSpriteChange();
       }
       else
       {
           weekLeabel.text = Localization.Get("nextWeek");
           thisWeekLabel.SetActive(true);
           nextWeekLabel.SetActive(false);
           userMoney.SetActive(true);
           eventInfoscrollView.GetComponent<UIPanel>().depth = 2;
           topEventName.GetComponent<UIPanel>().depth = 2;
           tonextweek = true;
           // Coming back sets the view to the stored weekIndex, with 0 mapped to week 13.
           if(PlayerPrefs.GetInt("weekIndex")==0)
           {
               PlayerPrefs.SetInt("NextWeekData", PlayerPrefs.GetInt("NextWeekData"));
               PlayerPrefs.SetInt("nextweekIndex", 13);
               
           }
           else
           {
               PlayerPrefs.SetInt("nextweekIndex", PlayerPrefs.GetInt("weekIndex" ));
           }
           NowWeekIndex = PlayerPrefs.GetInt("nextweekIndex");
           eventSpriteChange();
       }
       for(int i =0;i < 3;i ++)
       {
           eventsList[NowWeekIndex * 3 - (i + 1)].SetActive(true);
       }
       
      
    }

    /// <summary>
    /// Only when isDeletePlayerPrefs is set, removes the rollover date and week index so the next
    /// Awake starts again from startData and week 1.
    /// </summary>
    public void DeletePalyerPrefs()
    {
        if (isDeletePlayerPrefs)
        {
            if (PlayerPrefs.HasKey("NextWeekData"))
            {
                PlayerPrefs.DeleteKey("NextWeekData");
            }
            if (PlayerPrefs.HasKey("weekIndex"))
            {
                PlayerPrefs.DeleteKey("weekIndex");
            }        
        }
    }


    /// <summary>
    /// Finds the main menu object, turns its camera back on, and removes this screen.
    /// </summary>
    public void ClickReturnButton()
    {
        AudioManager.instance.PlayPlayerAudio(normalBtAS);
        mainMnuecamera = FindObjectOfType<mainMnueMessage>().mainMnueCamera;
        mainMnuecamera.SetActive(true);
        Destroy(this.gameObject);
    }
}
