/*
 * Runs one weightlifting turn at a time, driven by meditation and attention readings from
 * ThinkGearManager; in single mode, players other than player 0 get readings from Random.Range
 * instead. IsStart resets the turn and starts CountDown, which takes 11 meditation readings,
 * counts the calm ones, then sets ls to Snatch0 or Jerk0 and broadcasts StartLifting.
 * StartPlayerRuning runs PlayerRuning, a state machine over ls that steps about once a second and
 * reads the att value FixedUpdate refreshes each fixed step. PlayerRuning ends in Win or Fail,
 * records the score through SetScore, and hands over through NextPlayer or a Substitute broadcast.
 * The chosen weight (50 to 100 kg in steps of 10) picks the thresholds in SetDifficult and the
 * index used by BarBellUI and SelectBarBell. The coroutines share ls, isOver, isAtt, the counters
 * and f, and Init's StopAllCoroutines ends any turn still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LiftingManager : MonoBehaviour
{

    /// <summary>
    /// Stages of a turn. Init sets Null and IsStart sets ready. CountDown picks Snatch0 or Jerk0
    /// from the meditation result. PlayerRuning moves Snatch0 to Snatch and Jerk0 to Jerk to Lift,
    /// and ends on Win or Fail.
    /// </summary>
    public enum LiftingStay
    {
        Null,
        Jerk0,
        Snatch0,
        ready,
        Jerk,
        Snatch,
        Lift,
        Win,
        Fail,
        over,
    }
    /// <summary>
    /// Current stage. PlayerRuning branches on it every second, so it must be Snatch0 or Jerk0 when
    /// that loop starts, or no lift branch runs until the timer fails the turn.
    /// </summary>
    public LiftingStay ls;


    /// <summary>
    /// Ends the PlayerRuning loop. Init clears it, and only a win or the timeout set it.
    /// </summary>
    public bool isOver;
    /// <summary>
    /// Meditation value a reading must reach to count as a calm second in CountDown.
    /// </summary>
    public float medDifficulty1;
    /// <summary>
    /// Calm seconds needed by the end of CountDown to choose the snatch over the jerk; e.g. at 50
    /// kg, 4 or more calm seconds means Snatch0.
    /// </summary>
    public float medDifficulty2;
    /// <summary>
    /// Attention value a once-a-second sample must reach to count in PlayerRuning. It also sets
    /// where FixedUpdate places the attention arrows.
    /// </summary>
    public float attDifficulty;
    /// <summary>
    /// Calm seconds counted during CountDown; PlayerRuning resets it to 0 when the lift starts.
    /// </summary>
    public int medTimeCount;
    /// <summary>
    /// Meditation countdown, reset to 10 by Init. The loop runs while it is 0 or more, so it takes
    /// 11 one-second readings, shown as 10 down to 0.
    /// </summary>
    public int medCountDown;
    /// <summary>
    /// Lift timer, reset to 30 by Init. The fail check fires once it drops below 0, so it runs 31
    /// one-second ticks; the extra waits inside lift branches are not counted.
    /// </summary>
    public int gameCountDown;
    /// <summary>
    /// Qualifying attention seconds. Snatch and Lift reset it on any miss, so there it counts a
    /// run; Jerk never resets it on a miss, so there it is a running total.
    /// </summary>
    public int attTimeCount;
    /// <summary>
    /// Weight of the current turn, set in IsStart; a win scores this value.
    /// </summary>
    public int weight = 50;
    /// <summary>
    /// Weight on the selection screen; AddWeight and SubWeight keep it in 50..100. Init resets it
    /// to 50.
    /// </summary>
    private int userWeight = 50;
    /// <summary>
    /// Bounds for non-user readings in single mode. Random.Range with ints excludes maxRandom.
    /// </summary>
    public int minRandom;
    public int maxRandom;
    /// <summary>
    /// Latest attention reading, refreshed every fixed step by FixedUpdate and sampled once a
    /// second by PlayerRuning.
    /// </summary>
    private int att;
    private int med;
    float v = 0.15f;
    public UILabel SelectedWeight;
    /// <summary>
    /// Turns finished in the current multiplayer round; it wraps to 0 after three.
    /// </summary>
    public int MultiplayCount;
    public int round;
    /// <summary>
    /// When true at the start of CountDown or NextPlayer, that coroutine does nothing. CountDown
    /// also checks it each second and withholds StartLifting if it is set. IsStart clears it.
    /// </summary>
    public bool isSkip;
    public LiftingAnimation[] playerBarbell;
    public GameObject[] barbell;
    private GameObject bbObject;
    /// <summary>
    /// Lifter instance made by SelectBarBell. It is made only while this is null, and Init never
    /// clears it.
    /// </summary>
    public LiftingAnimation curBarBell;
	string playerName0;
    int beforeAtt;
    public GameObject RotateCamera;
	public GameObject MainCamera;
    public GameObject pausePrefab_S;
    public GameObject pausePrefab_M;
    public GameObject selectWeightUI;
    public GameObject SkipUI;
    public GameObject startNext;
	public GameObject pauseButton;
	public GameObject backButton;
	public GameObject mindFilled;
	public GameObject topLight;
	public GameObject light1;
	public GameObject light2;
	public GameObject light3;
	public UISprite mindFilledSprite;
    /// <summary>
    /// True when the bar should follow attention readings: player 0 in single mode, every player in
    /// multiplayer.
    /// </summary>
    bool isUser;
	public GameObject attTipArrow;
	public UISprite attSprite_selectWeight;
	public GameObject attNormalArrow_game;
    public int singlePlayerCount;
    public GameObject attChangeTip;
    public GameObject attChangeParent;
    public GameObject act;
	// 当前重量 显示
	public GameObject curWeight;
	public UILabel curWeightLabel;
	//多人 得分板
	public GameObject mutliPlayerCard_prefab;
	GameObject mutliPlayerCard;
	public Transform playerCardParent;
	string userName;



    public GameObject heimu;

    public GameObject changeBR_prefab;
    GameObject changeBR;

    public GameObject BG_S;
    public GameObject BG_M;

    // 新手
    public GameObject study_heimu;
    public GameObject startStudy;
    public GameObject attTipStudy;
    public GameObject lightTipStudy;
    /// <summary>
    /// Each tutorial tip is shown at most once per component, and only while the "Lifting" pref is
    /// still 0.
    /// </summary>
    bool study_start = false;
    bool study_attTip = false;
    bool study_lightTip = false;

    public GameObject[]  barbellUI;
    /// <summary>
    /// Keeps its last value when BarBellUI gets a weight outside the table.
    /// </summary>
    int index_barbellUI = 0;


    public GameObject timeDownLabel_10s;
    public GameObject timeDownLabel_30s;
    public GameObject tdStartParent;
    public GameObject tdMiddlePos;
    public GameObject tdEndPos;
    public GameObject td_10s;
    public GameObject td_30s;

    public AudioSource liftHighAS;
    public AudioSource jerkAS;
    public AudioSource jerkEncourageAS;
    public AudioSource encourageAS;
    public AudioSource failAS;
    public AudioSource timeDownAS;
    public AudioSource lightAS;
    public AudioSource groundAS;
    public AudioSource startGameAS;
    /// <summary>
    /// Set when the meditation phase ends and cleared when a turn ends. While it and isUser are
    /// true, FixedUpdate drives mindFilledSprite from attention.
    /// </summary>
    bool isAtt = false;
    /// <summary>
    /// Shared by FillAmountDown, which stores its target here, and FixedUpdate, which stores the
    /// smoothed fill here during the attention phase.
    /// </summary>
    float f;

    public AnimationCurve tweenAnimation1;
    public AnimationCurve tweenAnimation2;


	/// <summary>
	/// Sets up the selection screen. It starts the background music only if it is not already
	/// playing, so reloading the scene does not restart it.
	/// </summary>
	void Start() 
	{
		if (!AudioManager.instance.otherAudioSource.isPlaying) 
		{
			AudioManager.instance.PlayMusic(AudioManager.instance.otherAudioSource);
		}
        // Init comes first because it stops any coroutines left on this component and resets the
        // counters that the hidden UI below reads later.
        Init();

		SkipUI.SetActive (false);
		startNext.SetActive (false);
        SelectedWeight.text = "50kg";
		attSprite_selectWeight.fillAmount = 0.5f;

		GameHelp.eventTypeIndex = 0;
		
		pauseButton.SetActive (false);
		mindFilled.SetActive (false);
		topLight.SetActive (false);
		light1.SetActive(false);
		light2.SetActive(false);
		light3.SetActive(false);

		curWeight.SetActive (false);

		SetDifficult (userWeight);

        heimu.SetActive(false);


        BarBellUI(userWeight);

        // Any mode other than "single" shows the multiplayer background.
        if (GameHelp.playMode == "single")
        {
            BG_S.SetActive(true);
            BG_M.SetActive(false);            
        }
        else
        {
            BG_S.SetActive(false);
            BG_M.SetActive(true);
        }

	}

    /// <summary>
    /// Resets the per-turn counters and the selection back to 50 kg. StopAllCoroutines ends every
    /// coroutine on this component, including CountDown, PlayerRuning and NextPlayer. Calling Init
    /// mid-turn therefore abandons that turn without a score.
    /// </summary>
    public void Init()
    {
        medCountDown = 10;
        gameCountDown = 30;
        isOver = false;
        ls = LiftingStay.Null;
        medTimeCount = 0;

        userWeight = 50;
        SetDifficult(userWeight);
        SelectedWeight.text = userWeight.ToString() + "kg";

        BarBellUI(userWeight);

        attTimeCount = 0;
        topLight.SetActive(false);
        light1.SetActive(false);
        light2.SetActive(false);
        light3.SetActive(false);

        StopAllCoroutines();
    }
	
    public void AddWeight()
    {
        // The limits keep userWeight on the six values the weight switches handle: from 100 an add
        // does nothing, and from 50 a subtract does nothing.
        if (userWeight < 100)
        {
            userWeight += 10;
            SelectedWeight.text = userWeight.ToString() + "kg";
            SetDifficult(userWeight);
            BarBellUI(userWeight);
        }
        else
        {
            return;
        }
    }

    public void SubWeight()
    {
        if (userWeight > 50)
        {
            userWeight -= 10;
            SelectedWeight.text = userWeight.ToString() + "kg";
            SetDifficult(userWeight);
            BarBellUI(userWeight);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Shows exactly one barbell icon: it hides all of them, then shows the one for the weight;
    /// e.g. 80 kg gives index 3.
    /// </summary>
    void BarBellUI(int weight)
    {
        for (int i = 0; i < barbellUI.Length; i++)
        {
            barbellUI[i].SetActive(false);
        }

        switch (weight)
        {
            case 50:
               index_barbellUI = 0;
                break;
            case 60:
                index_barbellUI = 1;
                break;
            case 70:
                index_barbellUI = 2;
                break;
            case 80:
                index_barbellUI = 3;
                break;
            case 90:
                index_barbellUI = 4;
                break;
            case 100:
                index_barbellUI = 5;
                break;
        }
        
        barbellUI[index_barbellUI].SetActive(true);

    }

    /// <summary>
    /// The stored name picks the lifter prefab in SelectBarBell when StartButton runs.
    /// </summary>
    public  void GetPlayer0_name(string name)
    {
		playerName0 = name;

    }

    /// <summary>
    /// Stores the chosen weight as element 0 of GameHelp.liftingWeight. IsStart reads
    /// liftingWeight[playerNum] in single mode and always element 0 in multiplayer.
    /// </summary>
    public void StartButton()
    {
        //记录用户重量
		GameHelp.liftingWeight.Clear();		
		GameHelp.liftingWeight.Add(userWeight);
		print ("playerName0"+playerName0+"       "+GameHelp.liftingWeight [0]);
        SelectBarBell(userWeight,playerName0);
        RotateCamera.SetActive(true);
        selectWeightUI.SetActive(false);
        startNext.SetActive(true);
    }

    /// <summary>
    /// Begins one player's turn. The order matters: SelectBarBell runs before Init, and Init runs
    /// before SetDifficult(weight), because Init resets the thresholds to the 50 kg values. The
    /// lifter and barbell then enter ready, and CountDown starts.
    /// </summary>
    public void IsStart(int playerNum, LiftingAnimation la, int min, int max)
    {
        ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(true);
		// Cuts short a NextPlayer fade that may still be running, so the panel is hidden when the
		// turn begins.
		DestroyHeimuTween ();

		if (GameHelp.playMode == "single")
		{
			isAtt = false;
			
			if (playerNum == 0)
			{
				isUser = true;
				userName = la.name;
				// The bar starts full; FillAmountDown lowers it as calm seconds are counted.
				mindFilledSprite.fillAmount = 1;
				mindFilledSprite.spriteName = "jinzhangli";
			}
			else
			{
				isUser = false;
				mindFilled.SetActive(false);
			}
		}
		else
		{
			isUser = true;
			mindFilledSprite.fillAmount = 1;
			// The multiplayer score card is created once and only re-shown after that;
			// PlayerRuning hides it at the end of each turn.
			if (mutliPlayerCard == null)
			{
				mutliPlayerCard = Instantiate(mutliPlayerCard_prefab) as GameObject;
				mutliPlayerCard.transform.parent = playerCardParent;
				mutliPlayerCard.transform.localPosition = new Vector3(720f, -5f, 0f);
				mutliPlayerCard.transform.localScale = new Vector3(1f, 1f, 1f);

			}
			else
			{
				mutliPlayerCard.SetActive(true);
			}
		}

		if(GameHelp.playMode == "single")
		{
			this.weight = GameHelp.liftingWeight [playerNum];
		    minRandom =	min;
			maxRandom = max;
		}
		else
		{
			this.weight = GameHelp.liftingWeight[0];
		}

		curWeight.GetComponent<UIWidget> ().alpha = 0;
		curWeight.SetActive (true);
		// Fades the weight label in over 3 seconds. When the fade finishes, CurWeightDelete starts
		// DeleteCurWeight, which keeps the label up 5 more seconds and then fades it out.
		TweenAlpha.Begin (curWeight, 3, 1);
		curWeight.GetComponent <TweenAlpha> ().onFinished.Add (new EventDelegate (CurWeightDelete));

		curWeightLabel.text = weight + "kg";



        SelectBarBell(this.weight, la.gameObject.name);

		startNext.SetActive (false);
		isSkip = false;

		Init ();
		SetDifficult(weight);
        la.IsReady();
        curBarBell.IsReady();
        ls = LiftingStay.ready;


		// On the first play, while the "Lifting" pref is 0, shows the opening tip and sets
		// timeScale to 0. CountDown's WaitForSeconds uses scaled time, so the countdown stays
		// frozen until StudyOver restores it.
		if (PlayerPrefs.GetInt ("Lifting") == 0 && !study_start) {
			study_start = true;
			startStudy.SetActive(true);
			attTipStudy.SetActive(false);
			lightTipStudy.SetActive(false);

			study_heimu.SetActive(true);

			Time.timeScale = 0;
		}

        // Started by name so StopCountDown can stop it.
        StartCoroutine("CountDown", playerNum);
    }


	/// <summary>
	/// Closes a tutorial tip and restores normal time, which lets the frozen countdowns continue.
	/// </summary>
	public void StudyOver()
	{
		Time.timeScale = 1f;
		study_heimu.SetActive (false);
	}


	void CurWeightDelete()
	{
	
		StartCoroutine ("DeleteCurWeight");
	}

	/// <summary>
	/// Hides the weight label: 5 seconds shown, a 2 second fade-out, then deactivation.
	/// </summary>
	IEnumerator DeleteCurWeight()
	{

		yield return new WaitForSeconds (5);

		// Destroying the tween also drops the CurWeightDelete handler added in IsStart, so
		// TweenAlpha.Begin adds a fresh component and the end of the fade-out does not start this
		// coroutine again.
		DestroyImmediate (curWeight.GetComponent<TweenAlpha> ());
		TweenAlpha.Begin (curWeight, 2f, 0);
		yield return new WaitForSeconds (2);

		curWeight.SetActive (false);


	}


    /// <summary>
    /// Difficulty table keyed by weight. Other values leave the previous thresholds in place; e.g.
    /// 70 kg gives 50 meditation, 5 calm seconds and 50 attention.
    /// </summary>
    void SetDifficult(int weight)
    {
        switch (weight)
        {
            case 50:
                medDifficulty1 = 40;
                medDifficulty2 = 4f;
                attDifficulty = 40;
                break;
            case 60:
                medDifficulty1 = 45;
                medDifficulty2 = 4f;
                attDifficulty = 45;
                break;
            case 70:
                medDifficulty1 = 50;
                medDifficulty2 = 5;
                attDifficulty = 50;
                break;
            case 80:
                medDifficulty1 = 60;
                medDifficulty2 = 6;
                attDifficulty = 60;
                break;
            case 90:
                medDifficulty1 = 75;
                medDifficulty2 = 7;
                attDifficulty = 75;
                break;
            case 100:
                medDifficulty1 = 90;
                medDifficulty2 = 9;
                attDifficulty = 90;
                break;
        }
    }

    public void StopCountDown(int Num)
    {
        // IsStart starts CountDown by name, so this stops the running one.
        StopCoroutine("CountDown");
    }


    /// <summary>
    /// Meditation phase. Each second it takes one reading, counts it as calm if it reaches
    /// medDifficulty1, and updates the label. At the end it chooses the lift and broadcasts
    /// StartLifting.
    /// </summary>
    IEnumerator CountDown(int playerNum)
    {
        if (!isSkip)
        {
            //围成的第一个倒计时


			if(td_10s == null)
			{

				td_10s = Instantiate(timeDownLabel_10s ) as GameObject;
				td_10s.transform.parent =  tdStartParent.transform;
				td_10s.transform.localPosition = Vector3.zero;
				td_10s.transform.localScale = Vector3.one;
			}
			print ("22222222");

			if (GameHelp.playMode == "single" && playerNum == 0 && (userName == "bj" || userName == "bj(Clone)")) {

				// Runs on each of the player's own lifts and works on the values SetDifficult just
				// wrote. It lowers both calm thresholds for the "bj" user in single play, e.g. at
				// 50 kg 40/4 becomes 30/3. userName is the instantiated lifter's name, "bj(Clone)".
				medDifficulty1 = medDifficulty1 - 10;
				medDifficulty2 = medDifficulty2 - 1;
			}

			// Arrow y is 272 - 5.44 * (medDifficulty2 * 10): the bar's fill once medDifficulty2 calm
			// seconds have run it down; e.g. medDifficulty2 = 4 gives 54.4. This is the negated
			// mapping used for the attention arrow; a change to the scale goes in both places.
			attTipArrow.transform.localPosition = new Vector3 (attTipArrow.transform.localPosition.x ,272 - 5.44f * (medDifficulty2 * 10), 0);

			

			// Rechecks isSkip every second, so setting it mid-countdown ends the loop early.
			while (medCountDown >= 0 && !isSkip)
            {
				if (GameHelp.playMode == "single")
				{
				    if (playerNum == 0)
					{
					    med = ThinkGearManager.instance.GetMeditation();
				    }
					else
					{
					    med = Random.Range(minRandom, maxRandom);	
		
					}
				}
				else
				{
					med = ThinkGearManager.instance.GetMeditation ();	
				}

                // Each calm second starts a new FillAmountDown aiming lower; e.g. the third calm
                // second aims the bar at 0.7.
                if (med >= medDifficulty1)
                {
                    medTimeCount += 1;
                    StartCoroutine("FillAmountDown", medTimeCount);
                }

				if(td_10s != null)
				{
					td_10s.GetComponent<TweenScale>().PlayForward();
					td_10s.GetComponent<UILabel>().text = medCountDown.ToString();

				}
                // Beeps on the labels 5 down to 1.
                if (medCountDown <= 5 && medCountDown > 0)
                {
					AudioManager.instance.PlayPlayerAudio(timeDownAS);
                }
				yield return new WaitForSeconds (1);
				if(td_10s != null)
				{
					td_10s.GetComponent<TweenScale>().ResetToBeginning();
				}
				
				
                medCountDown -= 1;
                // Plays the start sound after the decrement that reaches 0, one second before the
                // phase ends.
                if (medCountDown == 0)
                {
					AudioManager.instance.PlayPlayerAudio(startGameAS);
                }
            }

			if(td_10s != null)
			{			
				DestroyImmediate(td_10s);
			}


            // A stop by name ends every FillAmountDown instance started by name, so no bar slide
            // keeps running into the attention phase.
            StopCoroutine("FillAmountDown");


			// The attention tip is created once, and only for player 0.
			if (act == null && playerNum == 0)
			{
				act = Instantiate(attChangeTip) as GameObject;
				act.transform.parent = attChangeParent.transform;
				act.transform.localPosition = new Vector3(-22f, 291f, 0);
				act.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			mindFilledSprite.spriteName = "hong";
			// From here FixedUpdate moves the bar by attention, for the user only.
			isAtt = true;

            // Compares the calm seconds with the threshold; e.g. at 90 kg, 7 of the 11 readings
            // must be calm to snatch, and 6 gives the jerk.
            if (medTimeCount >= medDifficulty2)
            {
                ls = LiftingStay.Snatch0;
            }
            else
            {
                ls = LiftingStay.Jerk0;
            }

			
			print (isSkip);
            if (!isSkip)
            {
                Messenger.Broadcast("StartLifting");
            }

        }
    }


    /// <summary>
    /// Lowers the meditation bar by 0.002 per frame until it reaches 1 - times/10; going from 1.0
    /// to 0.9 takes 50 frames. If the bar is already at or below the target, nothing changes.
    /// </summary>
    IEnumerator FillAmountDown(int times)
    {
        f = 1f - (float)times / 10f;

        float fill = mindFilledSprite.fillAmount;
        while (fill > f)
        {
            fill -= 0.002f;
            mindFilledSprite.fillAmount = fill;
        
            yield return null;
        }
    }

    /// <summary>
    /// Runs each fixed step and does not run while timeScale is 0. SmoothStep with a fixed t of
    /// 0.16 closes about 6.9% of the remaining gap per step, and t = 0.12 about 4%.
    /// </summary>
    void FixedUpdate()
    {
		if(selectWeightUI.activeSelf)
		{
			attSprite_selectWeight.fillAmount = Mathf.SmoothStep(attSprite_selectWeight.fillAmount, attDifficulty/100f, 0.16f);
			// Maps attention 0..100 to arrow y from -272 to 272; e.g. attDifficulty 60 gives 54.4.
			attTipArrow.transform.localPosition = new Vector3(attTipArrow.transform.localPosition.x, Mathf.SmoothStep(attTipArrow.transform.localPosition.y, 5.44f * attDifficulty -272,  0.16f), 0f);
		}
		if (GameHelp.playMode == "single")
		{
		    if (isUser)
			{
				att = ThinkGearManager.instance.GetAttention();
			}
			else
			{
				// Non-user players get a fresh random value every fixed step; PlayerRuning uses
				// whatever value is current when it samples.
				att = Random.Range(minRandom, maxRandom);
			}
		}
		else
		{
			att = ThinkGearManager.instance.GetAttention ();
		}

		if (isUser && isAtt) 
		{
			f = mindFilledSprite.fillAmount;

			f = Mathf.SmoothStep(f, att / 100f, 0.12f);
			mindFilledSprite.fillAmount = f;
			attNormalArrow_game.transform.localPosition = new Vector3(attNormalArrow_game.transform.localPosition.x, Mathf.SmoothStep(attNormalArrow_game.transform.localPosition.y, 5.44f * attDifficulty -272,  0.16f), 0f);
		}



    }


    /// <summary>
    /// Public entry for the lift phase. It relies on CountDown having left ls at Snatch0 or Jerk0.
    /// </summary>
    public void StartPlayerRuning(int playerNum, LiftingAnimation la)
    {
        //玩家出现头顶倒计时，切换玩家注意力控制条
        StartCoroutine(PlayerRuning(playerNum, la));
    }

    /// <summary>
    /// Lift phase. Each pass checks the timeout, runs any stage change with its animation wait,
    /// counts attention for the current stage, updates the timer label, and then waits one second.
    /// </summary>
    IEnumerator PlayerRuning(int playerNum, LiftingAnimation la)
    {
		// td_30s is destroyed at the end of every turn, so this intro runs each turn: the label
		// flies to the middle, is rebuilt there, then flies to the end position while the inner
		// label spins.
		if(td_30s == null)
		{
			td_30s = Instantiate(timeDownLabel_30s ) as GameObject;
			td_30s.transform.parent =  tdStartParent.transform;
			td_30s.transform.localPosition = Vector3.zero;
			td_30s.transform.localScale = Vector3.one;
			td_30s.transform.FindChild("timeLabel").GetComponent<UILabel>().text = gameCountDown.ToString();
			TweenTransform.Begin(td_30s, 1, tdMiddlePos.transform);
			td_30s.GetComponent<TweenTransform>().animationCurve = tweenAnimation1;
			yield return new WaitForSeconds(1);

			DestroyImmediate (td_30s);

			td_30s = Instantiate(timeDownLabel_30s ) as GameObject;
			td_30s.transform.parent =  tdMiddlePos.transform;
			td_30s.transform.localPosition = Vector3.zero;
			td_30s.transform.localScale = Vector3.one;
			td_30s.transform.FindChild("timeLabel").GetComponent<UILabel>().text = gameCountDown.ToString();

			TweenTransform.Begin(td_30s, 1, tdEndPos.transform);
			td_30s.GetComponent<TweenTransform>().animationCurve = tweenAnimation2;


			td_30s.transform.FindChild("timeLabel").gameObject.GetComponent<TweenRotation>().PlayForward();

			yield return new WaitForSeconds(1);

		}

		AudioManager.instance.PlayPlayerAudio(jerkAS);
		AudioManager.instance.PlayPlayerAudio(jerkEncourageAS);

		print ("22     22    22    22");
        medTimeCount = 0;
        while (!isOver)
        {
            // Starts the looping encouragement track once the jerk cheer and any earlier
            // encouragement have stopped.
            if (!jerkEncourageAS.isPlaying && !encourageAS.isPlaying)
            {
                AudioManager.instance.PlayPlayerAudio(encourageAS);
                encourageAS.loop = true;
            }
            // Times the failure: the ground sound 1.1 s after the fail animation, the fail sound
            // 0.5 s later, and the reset 2.5 s after that. The score recorded is 0.
            if (gameCountDown < 0)
            {
                ls = LiftingStay.Fail;
                isOver = true;
                la.IsFail();
                curBarBell.IsFail();
				print(la.amt.GetCurrentAnimatorStateInfo(0).length);
                if (encourageAS.isPlaying)
                {
                    encourageAS.Stop();
                    encourageAS.loop = false;
                }
                yield return new WaitForSeconds(1.1f);
				AudioManager.instance.PlayPlayerAudio(groundAS);
                yield return new WaitForSeconds(.5f);
				AudioManager.instance.PlayPlayerAudio(failAS);
                yield return new WaitForSeconds(2.5f);
                la.Reset();
                curBarBell.Reset();
                SetScore(playerNum, 0, la.gameObject.name);
                break;
            }

            // Snatch0 and Jerk0 fall through to their next stage within the same pass, so the
            // first attention sample comes right after the 2.3 s or 1.3 s animation wait.
            if (ls == LiftingStay.Snatch0)
            {
                la.IsSnatch();
                curBarBell.IsSnatch();

				if (PlayerPrefs.GetInt("Lifting") == 0 && !study_attTip)
				{
					study_attTip = true;
					startStudy.SetActive(false);
					attTipStudy.SetActive(true);
					lightTipStudy.SetActive(false);
					study_heimu.SetActive(true);
					
					Time.timeScale = 0;
				}

				
                yield return new WaitForSeconds(2.3f);
                ls = LiftingStay.Snatch;
				topLight.SetActive(true);
				light1.SetActive(false);
				light2.SetActive(false);
				light3.SetActive(false);
            }
            else if (ls == LiftingStay.Jerk0)
            {
                la.IsJerk();
                curBarBell.IsJerk();
                ls = LiftingStay.Jerk;
                yield return new WaitForSeconds(1.3f);
            }

            if (ls == LiftingStay.Snatch)
            {
				AudioManager.instance.PlayPlayerAudio(liftHighAS);

				if (PlayerPrefs.GetInt("Lifting") == 0 && !study_lightTip)
				{
					study_lightTip = true;
					startStudy.SetActive(false);
					attTipStudy.SetActive(false);
					lightTipStudy.SetActive(true);
					study_heimu.SetActive(true);
					
					Time.timeScale = 0;
				}

                // A miss resets the run and the lights. Lights come on at 2, 4 and 6 consecutive
                // seconds, and the win comes on the 7th.
                if (att >= attDifficulty)
                {
                    attTimeCount += 1;
                }
                else
                {
                    attTimeCount = 0;
					light1.SetActive(false);
					light2.SetActive(false);
					light3.SetActive(false);
                }
		
                switch (attTimeCount)
                {
                    case 2:
						light1.SetActive(true);
						AudioManager.instance.PlayPlayerAudio(lightAS);
                        break;
                    case 4:
						light2.SetActive(true);
						AudioManager.instance.PlayPlayerAudio(lightAS);
                        break;
                    case 6:
						light3.SetActive(true);
						AudioManager.instance.PlayPlayerAudio(lightAS);
                        break;
                }
				
                if (attTimeCount > 6)
                {
					AudioManager.instance.PlayPlayerAudio(AudioManager.instance.winAS);

					if (encourageAS.isPlaying)
					{
						encourageAS.Stop();
						encourageAS.loop = false;
					}
                    ls = LiftingStay.Win;
                    attTimeCount = 0;
                    isOver = true;
                    la.IsWin();
                    curBarBell.IsWin();
					AudioManager.instance.PlayPlayerAudio(groundAS);
                    yield return new WaitForSeconds(1.1f);
                    la.Reset();
                    curBarBell.Reset();

					light1.SetActive(false);
					light2.SetActive(false);
					light3.SetActive(false);
                    SetScore(playerNum, weight, la.gameObject.name);
                    break;
                }
            }
            else if (ls == LiftingStay.Jerk)
            {
				if (PlayerPrefs.GetInt("Lifting") == 0 && !study_attTip)
				{
					study_attTip = true;
					startStudy.SetActive(false);
					attTipStudy.SetActive(true);
					lightTipStudy.SetActive(false);
					study_heimu.SetActive(true);
					
					Time.timeScale = 0;
				}


                // Misses do not reset this count, so any 4 qualifying seconds, not necessarily
                // consecutive, complete the jerk.
                if (att >= attDifficulty)
                {
                    attTimeCount += 1;
                }
                // Completing the jerk clears the count, so Lift starts its consecutive run from 0
                // after the 2.1 s animation.
                if ( attTimeCount > 3)
                {
                    attTimeCount = 0;
                    la.Jerk2();
                    curBarBell.Jerk2();
                    yield return new WaitForSeconds(2.1f);

					topLight.SetActive(true);
					light1.SetActive(false);
					light2.SetActive(false);
					light3.SetActive(false);
                    ls = LiftingStay.Lift;

                    
                }
            }
            else if (ls == LiftingStay.Lift)
            {
				AudioManager.instance.PlayPlayerAudio(liftHighAS);

				if (PlayerPrefs.GetInt("Lifting") == 0 && !study_lightTip)
				{
					study_lightTip = true;
					startStudy.SetActive(false);
					attTipStudy.SetActive(false);
					lightTipStudy.SetActive(true);
					study_heimu.SetActive(true);
					
					Time.timeScale = 0;
				}
                // Same run-of-7 rule as the snatch, but the lights come on without their sound.
                if (att >= attDifficulty)
                {
                    attTimeCount += 1;
                }
                else
                {
                    attTimeCount = 0;
					light1.SetActive(false);
					light2.SetActive(false);
					light3.SetActive(false);
                }

                switch (attTimeCount)
                {
                    case 2:
						light1.SetActive(true);
                        break;
                    case 4:
						light2.SetActive(true);
                        break;
                    case 6:
						light3.SetActive(true);
                        break;
                }

                if (attTimeCount > 6)
                {
					AudioManager.instance.PlayPlayerAudio(AudioManager.instance.winAS);

					if (encourageAS.isPlaying)
					{
						encourageAS.Stop();
						encourageAS.loop = false;
					}

                    ls = LiftingStay.Win;
                    attTimeCount = 0;
                    print("shengli");
                    la.IsWin();
                    curBarBell.IsWin();
					AudioManager.instance.PlayPlayerAudio(groundAS);
                    yield return new WaitForSeconds(1.1f);
                    la.Reset();
                    curBarBell.Reset();

					light1.SetActive(false);
					light2.SetActive(false);
					light3.SetActive(false);
                    SetScore(playerNum, weight, la.gameObject.name);
					
					// Unlike the snatch branch, isOver is set after the score is recorded; the
					// break ends the loop either way.
					isOver = true;
                    break;
                }
            }

			if (td_30s != null)
			{
			    td_30s.transform.FindChild("timeLabel").gameObject.GetComponent<UILabel>().text = gameCountDown.ToString();
		    }
			
			// In the last 10 seconds the timer label pulses and a beep follows each one-second
			// wait.
			if (td_30s != null && gameCountDown <= 10)
			{
			    td_30s.transform.FindChild("timeLabel").gameObject.GetComponent<TweenScale>().PlayForward();
				
		    }
			
            yield return new WaitForSeconds(1);
			
			if (td_30s != null && gameCountDown <= 10)
			{
				AudioManager.instance.PlayPlayerAudio(timeDownAS);
				td_30s.transform.FindChild("timeLabel").gameObject.GetComponent<TweenScale>().ResetToBeginning();
			}
			beforeAtt = att;
            gameCountDown -= 1;
        }

        // Stops FixedUpdate from driving the bar between turns.
        isAtt = false;
		
        if (td_30s != null)
        {
			DestroyImmediate(td_30s);
        }

		// The first completed turn marks the tutorial as seen, so later sessions skip the tips.
		if (PlayerPrefs.GetInt("Lifting") == 0)
		{
			PlayerPrefs.SetInt("Lifting", 1);
		}
        if (GameHelp.playMode == "Multiplay")
        {
           
			mutliPlayerCard.GetComponent<MutliPlayerCard>().PlayerCardScore(playerNum);

			MultiplayCount++;
			// Three turns make a multiplayer round. After the third the count is back to 0, so
			// NextPlayer still runs (without the fade) and hides the bar and pause button before
			// "Substitute"; the change prefab is created only when the first round completes.
			if (MultiplayCount == 3)
			{
				round++;
				MultiplayCount = 0;
				if(round == 1)
				{
					changeBR = Instantiate(changeBR_prefab) as GameObject;

				}

			}
				
		}

		// Clears every light and the weight label so the next turn starts with none shown.
		topLight.SetActive(false);
		light1.SetActive(false);
		light2.SetActive(false);
		light3.SetActive(false);
		curWeight.SetActive (false);

		if (mutliPlayerCard != null)
		{
			
			mutliPlayerCard.SetActive(false);
		}
			
        print("ls is " + isSkip);
        if (GameHelp.playMode == "single")
        {
           
			StartCoroutine(NextPlayer());
		}
        if (GameHelp.playMode == "Multiplay" && MultiplayCount != 3)
        {
			StartCoroutine(NextPlayer());
		}
        if (GameHelp.playMode == "Multiplay" && MultiplayCount == 3)
        {
			Messenger.Broadcast("Substitute");
        }
        


    }


    /// <summary>
    /// Hands over between turns: it fades the black panel in over 1 s, hides the bar and pause
    /// button, broadcasts Substitute, and after 1 s reverses the fade.
    /// </summary>
    IEnumerator NextPlayer()
	{
        if (!isSkip)
        {
			// Removes any leftover tween so TweenAlpha.Begin adds a new component starting from
			// alpha 0.
			if(heimu.GetComponent<TweenAlpha>() != null)
			{
				DestroyImmediate(heimu.GetComponent<TweenAlpha>());
			}
			print ("heimu  heimu");

			// The panel is activated only in these cases; otherwise the fade runs on whatever
			// active state the panel already has.
			if (GameHelp.playMode == "single" && singlePlayerCount > 0)
			{
				heimu.SetActive(true);
			}
	
			if(GameHelp.playMode == "Multiplay" && MultiplayCount > 0 && MultiplayCount < 3)
			{
				heimu.SetActive(true);
			}

			heimu.GetComponent<UIPanel>().alpha = 0; 
			TweenAlpha.Begin(heimu, 1, 1);

			print ("heimu  TweenAlpha.Begin");
			yield return new WaitForSeconds(1f);

            mindFilled.SetActive(false);
			pauseButton.SetActive(false);

            Messenger.Broadcast("Substitute");
			yield return new WaitForSeconds (1);


			heimu.GetComponent<TweenAlpha>().PlayReverse();

			print ("heimu  heimu.GetComponent<TweenAlpha>().PlayReverse();");
			// Clearing first leaves DestroyHeimuTween as the only handler when the reverse fade
			// ends, so the panel is hidden once it is fully transparent.
			heimu.GetComponent<TweenAlpha>().onFinished.Clear(); 
			heimu.GetComponent<TweenAlpha>().onFinished.Add (new EventDelegate (DestroyHeimuTween)); 
			print ("heimu  PlayReverse");
		}
      

    }


	/// <summary>
	/// Removes the fade tween and hides the panel. IsStart calls it too, so a fade still running
	/// when a turn begins is cut short.
	/// </summary>
	void DestroyHeimuTween()
	{
		print ("heimu  is  over");
		if(heimu.GetComponent<TweenAlpha>() != null)
		{
			DestroyImmediate(heimu.GetComponent<TweenAlpha>());

			print ("heimu  is  DestroyImmediate");
		}
		heimu.SetActive (false);
		print ("heimu  is  false");

	}




    /// <summary>
    /// Appends the score as a float to the list for this player and mode: the weight on a win, 0 on
    /// a fail. Player numbers outside 0..4 record nothing.
    /// </summary>
    public void SetScore(int playerNum, int score, string name)
    {

        print("playernum " + playerNum );
        if (GameHelp.playMode == "single")
        {
            switch (playerNum)
            {
                case 0:
                    GameHelp.singlePlayScore1.Add((float)score);
                    break;
                case 1:

                    GameHelp.singlePlayScore2.Add((float)score);
                    break;
                case 2:

                    GameHelp.singlePlayScore3.Add((float)score);
                    break;
                case 3:

                    GameHelp.singlePlayScore4.Add((float)score);
                    break;
                case 4:

                    GameHelp.singlePlayScore5.Add((float)score);
                    break;
            }
        }
        else
        {
            switch (playerNum)
            {
                case 0:
                    GameHelp.MultiPlayScore1.Add((float)score);
                    break;
                case 1:

                    GameHelp.MultiPlayScore2.Add((float)score);
                    break;
                case 2:

                    GameHelp.MultiPlayScore3.Add((float)score);
                    break;
                case 3:

                    GameHelp.MultiPlayScore4.Add((float)score);
                    break;
                case 4:

                    GameHelp.MultiPlayScore5.Add((float)score);
                    break;
            }
        }
    }


    /// <summary>
    /// Creates the lifter and the barbell model for the given weight, but only while curBarBell is
    /// null; otherwise it does nothing. Names with or without the "(Clone)" suffix map to the same
    /// prefab, and an unknown name falls back to index 0.
    /// </summary>
    public void SelectBarBell(int weight,  string playerName)
    {
        int weightIndex = 0;
		int playerIndex;
        switch (weight)
        {
            case 50:
                weightIndex = 0;
                break;
            case 60:
                weightIndex = 1;
                break;
            case 70:
                weightIndex = 2;
                break;
            case 80:
                weightIndex = 3;
                break;
            case 90:
                weightIndex = 4;
                break;
            case 100:
                weightIndex = 5;
                break;
 
        }

        //p新建杠铃物体
        if (curBarBell == null)
        {

			print (playerName+"       fjaljfjalfjlsajf");

			playerIndex = 0;
			switch(playerName)
			{
			    case "bj":
				case "bj(Clone)":
				playerIndex = 0;
				break;
			    case "ddh":
				case "ddh(Clone)":
				playerIndex = 1;
				break;
			    case "mmt":
				case "mmt(Clone)":
				playerIndex = 2;
				break;
			    case "sdk":
				case "sdk(Clone)":
				playerIndex = 3;
				break;
			   case "ssx":
				case "ssx(Clone)":
				playerIndex = 4;
				break;
			}
		
			curBarBell = Instantiate(playerBarbell[playerIndex]) as LiftingAnimation;


            bbObject = Instantiate(barbell[weightIndex]) as GameObject;
			// Without a barbellParent, the model stays unparented, and the zero localPosition puts
			// it at the world origin.
			if (curBarBell.barbellParent != null)
			{
				bbObject.transform.parent = curBarBell.barbellParent.transform;
			}
            bbObject.transform.localPosition = Vector3.zero;

        }


    }


    /// <summary>
    /// Opens the pause prefab for the current mode and freezes time. This also halts the
    /// WaitForSeconds countdowns and the FixedUpdate smoothing until timeScale is restored.
    /// </summary>
    public void Pause()
    {
        if (GameHelp.playMode == "single")
        {
            Instantiate(pausePrefab_S);
        }
        else
        {
            Instantiate(pausePrefab_M);
        }
    Time.timeScale = 0f;
    }

    /// <summary>
    /// Clears the name and score lists for the current mode, stores "sports" under "loadlevelName",
    /// and loads the gameLoading scene.
    /// </summary>
    public void Back()
    {
        if (GameHelp.playMode == "single")
        {
            GameHelp.singlePlayerName.Clear();
            GameHelp.singlePlayScore1.Clear();
            GameHelp.singlePlayScore2.Clear();
            GameHelp.singlePlayScore3.Clear();
            GameHelp.singlePlayScore4.Clear();
            GameHelp.singlePlayScore5.Clear();
			GameHelp.singlePlayScore.Clear();
        }
        else
        {
            GameHelp.MultiPlayName.Clear();
            GameHelp.MultiPlayScore1.Clear();
            GameHelp.MultiPlayScore2.Clear();
            GameHelp.MultiPlayScore3.Clear();
            GameHelp.MultiPlayScore4.Clear();
            GameHelp.MultiPlayScore5.Clear();
        }
        PlayerPrefs.SetString("loadlevelName", "sports");
        Application.LoadLevel("gameLoading");
    }




}
