/*
 * Runs an archery game driven by an attention reading. The human draws by swiping left on the
 * touch screen, holds, and releases, and the ring scored comes from the attention band at release.
 * Update reads attention and meditation on the human's turn and passes touches to
 * UserPlayerControl. PreventMisuse, TimeOut and jianUIRotate run while the bow is held, and
 * ArrowMove plays the shot before handing off to SignelLogHuanshu in single mode or
 * MultiplayPlayer in multiplayer. In single mode the human shoots first, then each computer archer
 * through NpcShoot, for five rounds with a leaderboard between them; in multiplayer each listed
 * player takes five shots in turn, with curId, NpcId, singleNum and multiShootNum as the shared
 * turn state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class  shejianControl: MonoBehaviour {
    private Vector2 randomPoint =new Vector2(0,0);
    private Vector3 range = new Vector3(0, 0, 0);
    public GameObject zhunxing;
    public GameObject ScrollBar;
    public GameObject zhunxing1;
    private int difficult = 2;

    /// <summary>
    /// X of the touch when it went down. The draw distance used below is beginX minus the current
    /// touch X, so only a leftward swipe draws the bow.
    /// </summary>
    private float beginX, endX;
    /// <summary>
    /// att is the attention value that SetScore maps to a ring. It is read every frame on the
    /// human's turn and rolled from a difficulty table for a computer archer.
    /// </summary>
    private int att, med, direction;
    private Vector3 position;
    /// <summary>
    /// While true, FixedUpdate calls Aiming1 instead of moving the arrow.
    /// </summary>
    private bool isAim;

    /// <summary>
    /// 0 on the human's turn and 1 while a computer archer shoots; Update, Aiming1 and
    /// SignelLogHuanshu branch on it.
    /// </summary>
    private int curId;

    /// <summary>
    /// Indexes into player of every prefab that is not the human's. NpcId walks through this list
    /// within a round.
    /// </summary>
    private List<int> NpcIndex = new List<int>();
    /// <summary>
    /// Prefab index into player for each name in GameHelp.MultiPlayName, in list order.
    /// </summary>
    private List<int> MultiplayUserId = new List<int>();

    public  GameObject ba;
    public GameObject arrow;
    public GameObject Target;
    public GameObject baUI;
    public UILabel huanshuLabel;
    GameObject sendTX;
    GameObject finishTX;

    public GameObject[] player;
    /// <summary>
    /// In single mode this is the human's index into player. In multiplayer it is the current
    /// shooter's position in GameHelp.MultiPlayName, which also picks the score list.
    /// </summary>
    private int curUserId;
    /// <summary>
    /// Number of computer archers who have already shot this round.
    /// </summary>
    int NpcId;
    /// <summary>
    /// Completed single-mode rounds, capped at 5.
    /// </summary>
    int singleNum;
    /// <summary>
    /// Shots taken so far by the current multiplayer shooter, reset to 0 when the turn passes to
    /// the next name.
    /// </summary>
    int multiShootNum;
    int i = 10;

    /// <summary>
    /// The flying arrow instance, created in ArrowMove and destroyed after it lands.
    /// </summary>
    GameObject bow;

    public GameObject paihangbang_S;
    public GameObject pausePrefab_S;
    public GameObject pausePrefab_M;
    public GameObject paihangbang_M;

    private bool isSpecialSkill;
    /// <summary>
    /// The archer model on screen, human or computer; it is destroyed after each shot and recreated
    /// for the next.
    /// </summary>
    private GameObject curPlayer;
    public bool playershoot;
    /// <summary>
    /// Gates touch handling in Update; it is off during cut scenes, arrow flights and computer
    /// turns.
    /// </summary>
    private bool canTouch;
    public GameObject jianUI;
    private bool isOver;
    bool isTimeOut;
    /// <summary>
    /// Set by PreventMisuse once the bow has been held at full draw for a second. A release fires
    /// only when it is true, and while it is true the drag and hold branches stop moving the pose.
    /// </summary>
    bool isMaxLength;
    public GameObject brainShow_single;
    public GameObject awards_mutilplay;
    public GameObject TimeLabel;
    public GameObject ChangeBR;
    private GameObject phb;
    private GameObject aw;
    private GameObject changeBrUI;

	public GameObject mutliPlayerCard_prefab;
	GameObject mutliPlayerCard;
	public Transform playerCardParent;
	private bool npcOnce;
    public GameObject rotateCamera;
    public GameObject userCamera;
    public GameObject pauseBt;
    public GameObject skipCutSceneBt;
	public GameObject study_heimu;
	public AudioSource arrowAS;
	public AudioSource targetAS;
	public AudioSource timeDownAS;
    public AudioSource startGameAS;

    GameObject ssxTip;
    public GameObject ssxSkill_tip;
    public Transform roundNumParent;

	// 轮数相关
	public GameObject roundNumPrafab;
	/// <summary>
	/// The round banner; RoundShow builds one only when none exists.
	/// </summary>
	GameObject roundNum;
    /// <summary>
    /// Filled from GameHelp.MixArray over GameHelp.seed. Entry NpcId picks which pair of bounds in
    /// the difficulty table a computer archer's attention is rolled from.
    /// </summary>
    int[] randomSeed = new int[4];

    /// <summary>
    /// Every human shot when the human is ssx, kept apart so the lowest of six can be dropped.
    /// </summary>
    List<float> SpecialScore = new List<float>();

    /// <summary>
    /// Hit effects indexed by ring minus one, so ring 10 uses texiao[9].
    /// </summary>
    public GameObject[] texiao;


# region 滑屏模拟射击
    float BeginMosPosX;
    float offect;
    #endregion

    bool isShootOver;
    int[] NpcScore;

    /// <summary>
    /// Starts on the rotating cut-scene camera with its skip button; touch stays off until
    /// SkipCurScene.
    /// </summary>
    void Awake()
    {
        rotateCamera.SetActive(true);
        skipCutSceneBt.SetActive(true);
        userCamera.SetActive(false);
        pauseBt.SetActive(false);
        canTouch = false;
    }

    // Use this for initialization
    void Start() {
        SpecialScore.Clear();
        NpcIndex = new List<int>();
        MultiplayUserId = new List<int>();
        isSpecialSkill = false;
        SkipRound.SetActive(false);
        jianUI.SetActive(false);
        randomSeed = GameHelp.MixArray(GameHelp.seed, typeof(int)) as int[];
        if (GameHelp.playMode == "single") {
            for (int i = 0; i < player.Length; i++) {
                // The prefab whose name equals the saved user name becomes the human archer, and
                // every other prefab becomes a computer archer. If none matches, curPlayer stays
                // null.
                if (XmlManager.XmlToObject("dd", typeof(GameData)).UserName == player[i].name) {
                    curPlayer = Instantiate(player[i]) as GameObject;
                    curUserId = i;
                    curPlayer.GetComponent<Animator>().SetBool("isStart", false);
                    isAim = true;
                    GameHelp.singlePlayerName.Add(player[i].name);
                } else {
                    NpcIndex.Add(i);
                }
            }
            // The human's name is added inside the loop above and the computer archers' names only
            // here, so the human's name comes before theirs in singlePlayerName.
            for (int i = 0; i < NpcIndex.Count; i++) {
                GameHelp.singlePlayerName.Add(player[NpcIndex[i]].name);
            }
            // An ssx human gets the special skill: one extra shot after the fifth round, with only
            // the best five shots counted (see SignelLogHuanshu).
            if (GameHelp.singlePlayerName[0] != "ssx") {
                isSpecialSkill = false;
            } else {
                isSpecialSkill = true;
                if (ssxTip == null) {
                    ssxTip = GameObject.Instantiate(ssxSkill_tip) as GameObject;
                    ssxTip.transform.parent = transform.FindChild("Camera");
                    ssxTip.transform.localPosition=new Vector3(0,492,9);
                    ssxTip.transform.localScale=Vector3.one;
                }
            }
        }
        if (GameHelp.playMode == "Multiplay") {
            canTouch = false;
            // The nested loop maps each multiplayer name to its prefab index, so MultiplayUserId
            // follows the order of GameHelp.MultiPlayName.
            for (int i = 0; i < GameHelp.MultiPlayName.Count; i++) {
                for (int j = 0; j < player.Length; j++) {
                    if (GameHelp.MultiPlayName[i] == player[j].name) {
                        MultiplayUserId.Add(j);
                    }
                }
            }

			mutliPlayerCard=Instantiate(mutliPlayerCard_prefab) as GameObject;
            mutliPlayerCard.transform.parent = playerCardParent;
            mutliPlayerCard.transform.localPosition = new Vector3(720 ,-5 , 0);
			mutliPlayerCard.transform.localScale=new Vector3(1,1,1);
            // Sets up the first shooter's first shot; touch stays off until SkipCurScene is
            // pressed.
            MultiplayPlayer();
        }
        if (!AudioManager.instance.otherAudioSource.isPlaying) {
            AudioManager.instance.otherAudioSource.Play();
        }
    }

    /// <summary>
    /// Skip button handler that leaves the cut scene and starts the human's turn. It runs at the
    /// start of the game and, in multiplayer, at each change of shooter.
    /// </summary>
    public void SkipCurScene()
    {
        userCamera.SetActive(true);
        pauseBt.SetActive(true);
        rotateCamera.SetActive(false);
        skipCutSceneBt.SetActive(false);
        if (ssxTip != null)
        {
            DestroyImmediate(ssxTip);
        }
        curId = 0;
        ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(true);
        // The PlayerPrefs key Archery at 0 means the tutorial has not been finished, so the
        // overlay's start hint is shown. TimeOut or ArrowMove sets it to 1.
        if (PlayerPrefs.GetInt("Archery") == 0)
        {
            print("Archery study 1");
            study_heimu.transform.FindChild("start").gameObject.SetActive(true);
            study_heimu.transform.FindChild("over").gameObject.SetActive(false);
            study_heimu.transform.FindChild("middleLabel").gameObject.SetActive(false);
            study_heimu.SetActive(true);
        }
        canTouch = true;
        StartCoroutine("RoundShow");
    }

	/// <summary>
	/// Pops up the round banner for two seconds, shrinks it back over one, and destroys it. Single
	/// mode shows singleNum+1 because singleNum counts finished rounds; multiplayer shows
	/// multiShootNum, which MultiplayPlayer has already advanced.
	/// </summary>
	IEnumerator RoundShow(){
		if(roundNum==null){
			roundNum=Instantiate(roundNumPrafab)as GameObject;
			roundNum.transform.parent=roundNumParent;
			roundNum.transform.localPosition=Vector3.zero;
			roundNum.transform.localScale=Vector3.zero;
			TweenScale.Begin(roundNum,.5f,Vector3.one);
			if(GameHelp.playMode=="single"){
			    roundNum.GetComponent<RoundTip>().Round(singleNum+1);
			}else{
			    roundNum.GetComponent<RoundTip>().Round(multiShootNum);
            }
			yield return new WaitForSeconds(2);
            roundNum.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(1);
			DestroyImmediate(roundNum);
		}
		
	}

    // Update is called once per frame
    void Update() {

        // Attention is read only on the human's turn, so a computer archer's rolled att is not
        // overwritten before its score is set.
        if (curId == 0) {
            att = ThinkGearManager.instance.GetAttention();
            med = ThinkGearManager.instance.GetMeditation();
            if (canTouch) {
                //用户操作控制方法
                UserPlayerControl();
            }
        }
    }

    /// <summary>
    /// Handles the first touch as a bow draw in four phases, where d is beginX minus the current X
    /// in pixels. Below 500 the pose, the bow sprite and its alpha follow d; past 500 PreventMisuse
    /// starts, and after a second there the shot is armed. Releasing fires only when armed;
    /// otherwise the pose resets.
    /// </summary>
    private void UserPlayerControl()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                beginX = Input.GetTouch(0).position.x;
                BeginMosPosX = Input.mousePosition.x;
                print(BeginMosPosX);
                TimeLabel.SetActive(false);
                isMaxLength = false;
                baUI.SetActive(true);
                jianUI.SetActive(false);
                // Restarts the draw clip at frame 0 for every new touch.
                curPlayer.GetComponent<Animator>().SetBool("isStart", true);
                curPlayer.GetComponent<Animator>().Play("Take 001", 0, 0);
                curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>().Play("lagong");

            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved&&!isMaxLength)
            {
                if (PlayerPrefs.GetInt("Archery") == 0)
                {
                    if (beginX - Input.GetTouch(0).position.x > 200)
                    {
                        study_heimu.SetActive(false);
                    }
                }
                // Example: d = 400 scrubs the animator to 0.5 and scales the sprite by 400/312,
                // about 1.28; the scale is clamped at 1.6. Dragging back under 500 stops
                // PreventMisuse, so the one-second hold must start again.
                if ((beginX - Input.GetTouch(0).position.x) / 500f < 1)
                {
                    curPlayer.GetComponent<Animator>().Play("Take 001", 0, (beginX - Input.GetTouch(0).position.x) / 800);
                    baUI.transform.localScale = new Vector3((beginX - Input.GetTouch(0).position.x) / 312, (beginX - Input.GetTouch(0).position.x) / 312, 0);
                    if (baUI.transform.localScale.x >= 1.6f)
                    {
                        baUI.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                    }
                    baUI.GetComponent<UISprite>().alpha = (beginX - Input.GetTouch(0).position.x) / 312f;
                    isMaxLength = false;
                    StopCoroutine("PreventMisuse");
                }

                // Past 500 px, with the aim UI not yet up, PreventMisuse is started to arm the
                // shot after a one-second hold.
                if ((beginX - Input.GetTouch(0).position.x) / 500f > 1 && !jianUI.activeSelf)
                {

                    StartCoroutine("PreventMisuse");
                    baUI.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                    baUI.GetComponent<UISprite>().alpha = 1;
                }

                // The bow-string clip follows the same d/800 ratio as the body animation, so both
                // reach the same point of the draw.
                curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>()["lagong"].normalizedTime = (beginX - Input.GetTouch(0).position.x) / 800f;
            }
        }
        if (Input.touchCount > 0)
        {
            // Holding still keeps re-posing at the current distance; once armed, the pose is left
            // frozen.
            if (Input.GetTouch(0).phase == TouchPhase.Stationary && !isMaxLength)
            {
                curPlayer.GetComponent<Animator>().Play("Take 001", 0, (beginX - Input.GetTouch(0).position.x) / 800);
                curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>()["lagong"].normalizedTime = (beginX - Input.GetTouch(0).position.x) / 800f;
            }
        }
        if (Input.touchCount > 0)
        {
            // A release always hides the draw UI and stops the hold timer, the swing and the
            // countdown before deciding whether to fire.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                baUI.transform.localScale = new Vector3(0, 0, 0);
                baUI.GetComponent<UISprite>().alpha = 0;
                baUI.SetActive(false);
                jianUI.SetActive(false);
                StopCoroutine("PreventMisuse");
                StopCoroutine("jianUIRotate");
                jianUI.SetActive(false);
                StopCoroutine("TimeOut");
                // Armed release: aiming stops, which freezes the ring picked by the last SetScore,
                // and the arrow flies.
                if (isMaxLength)
                {

                    isAim = false;
                    StartCoroutine("ArrowMove");
                    isMaxLength = false;
                }
                else
                {
                    StopCoroutine("PreventMisuse");
                    TimeLabel.SetActive(false);
                    isMaxLength = false;
                    // Unarmed release cancels the draw: both animations return to the start and
                    // nothing is scored.
                    curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>().Stop();
                    curPlayer.GetComponent<Animator>().SetBool("isStart", false);
                    curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>()["lagong"].normalizedTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Arms the shot after the bow has been held past 500 px for one second, then starts the
    /// countdown and the aim swing. It is stopped by name whenever the draw drops back or the touch
    /// ends.
    /// </summary>
    IEnumerator PreventMisuse()
    {
        yield return new WaitForSeconds(1);
        isMaxLength = true;
        if (isMaxLength && !jianUI.activeSelf)
        {
            baUI.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            baUI.GetComponent<UISprite>().alpha = 1;
            StartCoroutine("TimeOut");
            TimeLabel.SetActive(true);
            jianUI.SetActive(true);
            StartCoroutine("jianUIRotate");
            if(PlayerPrefs.GetInt("Archery") == 0)
            {
                study_heimu.transform.FindChild("start").gameObject.SetActive(false);
                study_heimu.transform.FindChild("over").gameObject.SetActive(false);
                study_heimu.transform.FindChild("middleLabel").gameObject.SetActive(true);
                study_heimu.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Every half second while the aim marker is visible, sets its swing amplitude from att, so
    /// higher attention gives a steadier marker. Example: att 60 falls in the under-75 band, so the
    /// tween swings z from -10 to 10 degrees.
    /// </summary>
    IEnumerator jianUIRotate()
    {
        while (jianUI.activeSelf)
        {
            int curAngle = 0;
            if (att < 25)
            {
                curAngle = 36;
            }
            else if (att < 50)
            {
                curAngle = 20;
            }
            else if (att < 75)
            {
                curAngle = 10;
            }
            else
            {
                curAngle = 5;
            }
            jianUI.GetComponent<TweenRotation>().from = new Vector3(0, 180, -curAngle);
            jianUI.GetComponent<TweenRotation>().to = new Vector3(0, 180, curAngle);
            yield return new WaitForSeconds(.5f);
        }

    }

    /// <summary>
    /// Counts down from 15 and forces the shot if the touch is still held. The first pass shows 14
    /// and each pass waits one second, so the shot fires about 14 seconds after arming. The last
    /// five seconds beep.
    /// </summary>
    IEnumerator TimeOut()
    {
        cursecond = 15;
        isTimeOut = false;
        while (cursecond >= 1)
        {
            cursecond--;
            if (cursecond <= 0)
            {
                // The countdown ran out with the touch still held, so the UI is hidden and the
                // arrow fires as if released.
                AudioManager.instance.PlayPlayerAudio(startGameAS);
                isOver = false;
                baUI.SetActive(false);
                jianUI.SetActive(false);
                curPlayer.GetComponent<Animator>().SetBool("isStart", false);
                curPlayer.GetComponent<Animator>().SetBool("send", true);
                curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>().Play("send");
                isAim = false;
                StartCoroutine("ArrowMove");
            }
            else
            {
                // Tutorial: the over hint shows with 10 left, and the whole overlay is closed and
                // marked finished with 5 left.
                if (PlayerPrefs.GetInt("Archery") == 0 && cursecond == 10)
                {
                    study_heimu.transform.FindChild("start").gameObject.SetActive(false);
                    study_heimu.transform.FindChild("over").gameObject.SetActive(true);
                    study_heimu.transform.FindChild("middleLabel").gameObject.SetActive(false);
                    study_heimu.SetActive(true);
                }
                TimeLabel.GetComponent<UILabel>().text = cursecond + "";
                TimeLabel.GetComponent<TweenScale>().PlayForward();
                if (cursecond <= 5 && cursecond > 0)
                {
                    AudioManager.instance.PlayPlayerAudio(timeDownAS);
                }
                yield return new WaitForSeconds(1f);
                TimeLabel.GetComponent<TweenScale>().ResetToBeginning();

                if(PlayerPrefs.GetInt("Archery") == 0 && cursecond == 5)
                {
                    study_heimu.transform.FindChild("start").gameObject.SetActive(false);
                    study_heimu.transform.FindChild("over").gameObject.SetActive(false);
                    study_heimu.transform.FindChild("middleLabel").gameObject.SetActive(false);
                    study_heimu.SetActive(false);
                    PlayerPrefs.SetInt("Archery", 1);
                }
            }
            yield return null;
        }

    }

    /// <summary>
    /// Seconds left in TimeOut's countdown.
    /// </summary>
    int cursecond;
    /// <summary>
    /// While the human aims, the score is re-rolled every physics step. After release, the arrow
    /// eases toward arrowTarget over about 0.6 s.
    /// </summary>
    private void FixedUpdate()
    {
        if (isAim)
        {
            Aiming1();
        }
        else if (bow != null)
        {
            bow.transform.position = Vector3.SmoothDamp(bow.transform.position, arrowTarget, ref arrowVelocity, .6f);
        }
    }

    #region 1.0.6方案
    /// <summary>
    /// Where FixedUpdate eases the arrow; set in ArrowMove.
    /// </summary>
    Vector3 arrowTarget;
    /// <summary>
    /// Runs each physics step while aiming. It jitters the reticle between -20 and 19 on local Y,
    /// turns the scroll bar slowly, and re-rolls the score on the human's turn.
    /// </summary>
    private void Aiming1()
    {
        zhunxing1.transform.localPosition = new Vector3(0, Random.Range(-20, 20), 0);
        ScrollBar.transform.Rotate(0, 0, Time.deltaTime * 10);
        // A computer archer's score is rolled and recorded once, in NpcShoot.
        if (curId == 0) { SetScore(); }
    }

    /// <summary>
    /// Maps att to a ring and writes it to huanshuLabel, which ArrowMove, the score logs and the
    /// effect choice later read. Each band of ten above 30 gives one ring (81 to 90 gives 9, above
    /// 90 gives 10) and sets the scroll bar within that ring's range, with lower values for better
    /// rings. A negative att matches no branch and leaves the label unchanged.
    /// </summary>
    private void SetScore()
    {
        if (att > 90)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.0f, 0.095f);
            huanshuLabel.text = 10 + "";
        }
        else if (att > 80 & att <= 90)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.098f, 0.269f);
            huanshuLabel.text = 9 + "";

        }
        else if (att > 70 & att <= 80)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.272f, 0.364f);
            huanshuLabel.text = 8 + "";
        }
        else if (att > 60 & att <= 70)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.366f, 0.46f);
            huanshuLabel.text = 7 + "";
        }
        else if (att > 50 & att <= 60)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.462f, 0.552f);
            huanshuLabel.text = 6 + "";
        }
        else if (att > 40 & att <= 50)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.556f, 0.644f);
            huanshuLabel.text = 5 + "";
        }
        else if (att > 30 & att <= 40)
        {
            ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.646f, 0.730f);
            huanshuLabel.text = 4 + "";
        }
        else if (att >= 0 & att <= 30)
        {

            // Attention of 30 or less gives ring 1, 2 or 3 at random; the int overload of
            // Random.Range excludes 4.
            int ring = Random.Range(1, 4);
            switch (ring)
            {
                case 1:
                    ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.926f, 0.988f);
                    huanshuLabel.text = 1 + "";
                    break;

                case 2:
                    ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.822f, 0.924f);
                    huanshuLabel.text = 2 + "";
                    break;

                case 3:
                    ScrollBar.GetComponent<UIScrollBar>().value = Random.Range(0.732f, 0.820f);
                    huanshuLabel.text = 3 + "";
                    break;
            }


        }
    }


    #endregion

    Vector3 arrowVelocity = Vector3.zero;
    /// <summary>
    /// Plays one shot from release to landing, then decides the next turn. The timing is 2.2 s of
    /// flight, 0.3 s to the hit spark, 2 s of hit effect, 2 more s in multiplayer for the score
    /// card, and 1 s before cleanup: 5.5 s in single mode and 7.5 s in multiplayer.
    /// </summary>
    IEnumerator ArrowMove()
    { 
        if (jianUI.activeSelf)
        {
            jianUI.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Archery") == 0)
        {
            study_heimu.transform.FindChild("start").gameObject.SetActive(false);
            study_heimu.transform.FindChild("over").gameObject.SetActive(false);
            study_heimu.transform.FindChild("middleLabel").gameObject.SetActive(false);
            study_heimu.SetActive(false);
            PlayerPrefs.SetInt("Archery", 1);
        }
        // Clearing isAim switches FixedUpdate from aiming to moving the arrow and stops score
        // re-rolls, so huanshuLabel keeps the ring from the last step.
        isAim = false;
        canTouch = false;
        isMaxLength = false;
        //射中目标
        float rotateJiaodu = ScrollBar.transform.rotation.z;
        Vector3 target = zhunxing1.transform.position;
        Vector3 zhunxingpos = target - ba.transform.position;
        // The arrow's goal is the reticle's offset from ba scaled down by 9.54; SmoothDamp in
        // FixedUpdate moves it there.
        arrowTarget = zhunxingpos / 9.54f;
        curPlayer.GetComponent<Animator>().SetBool("send", true);
        curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>().Play("send");
        // sendTX and finishTX are looked up on the new arrow and stay bound to it until it is
        // destroyed.
        if (bow == null)
        {
            bow = Instantiate(arrow) as GameObject;
            AudioManager.instance.PlayPlayerAudio(arrowAS);
            sendTX = bow.transform.Find("joint1").Find("GameObject").gameObject;
            finishTX = bow.transform.Find("joint1").Find("spark 09").gameObject;

        }
        sendTX.SetActive(true);
        yield return new WaitForSeconds(2.2f);

        AudioManager.instance.PlayPlayerAudio(targetAS);
        yield return new WaitForSeconds(.3f);
        finishTX.SetActive(true);
        // The effect is chosen from the ring in huanshuLabel, so the label must hold a number from
        // 1 to 10 here.
        GameObject texiaos = Instantiate(texiao[int.Parse(huanshuLabel.text) - 1]) as GameObject;
        texiaos.transform.parent = transform.FindChild("Camera");
        texiaos.transform.localPosition = new Vector3(0, 0, 200);
        yield return new WaitForSeconds(2);
        Destroy(texiaos);
        AudioManager.instance.PlayPlayerAudio(AudioManager.instance.winAS);
        if (GameHelp.playMode == "Multiplay")
        {
            // Multiplayer scores are logged here, before the model is destroyed; single-mode
            // scores are logged in SignelLogHuanshu afterwards.
            MutilplayLogHuanshu();
			mutliPlayerCard.GetComponent<MutliPlayerCard>().PlayerCardScore(curUserId);
			yield return new WaitForSeconds(2);
		}
        curPlayer.GetComponent<Animator>().SetBool("send", false);
        curPlayer.GetComponent<Animator>().SetBool("isStart", false);
        yield return new WaitForSeconds(1f);

        //从新开始人物跟箭
        if (bow != null)
        {
            Destroy(bow);
        }
        // The model is destroyed after every shot, and the next turn creates a fresh one.
        if (curPlayer != null)
        {
            DestroyImmediate(curPlayer);
        }

        //判断是否是npc还是玩家控制
        if (GameHelp.playMode == "single")
        {
            SignelLogHuanshu();
        }
        else
        {
            MultiplayPlayer();
        }
    }

    /// <summary>
    /// Records a finished single-mode shot and starts the next turn. Both skip flags are off while
    /// it runs, so the skip handlers return at once. A human score goes to singlePlayScore1, while
    /// a computer score was already logged in NpcShoot. Then the next computer archer shoots, or,
    /// once all have shot, the round ends with the leaderboard.
    /// </summary>
    private void SignelLogHuanshu()
    {
        CanSkipCurNPC = false;
        CanSkipCurRound = false;
        if (curId == 0 && !isSpecialSkill)
        {
            GameHelp.singlePlayScore1.Add(int.Parse(huanshuLabel.text));
        }
        // For ssx, the sixth shot sorts all six ascending and rebuilds singlePlayScore1 from index
        // 1 on, dropping the lowest. Example: 7,3,9,8,5,10 sorts to 3,5,7,8,9,10 and keeps
        // 5,7,8,9,10. The leaderboard then leads to ShowBR, and the method returns with both skip
        // flags still off.
        if (curId == 0 && isSpecialSkill)
        {
            SpecialScore.Add(int.Parse(huanshuLabel.text));
            if (SpecialScore.Count < 6)
            {
                GameHelp.singlePlayScore1.Add(int.Parse(huanshuLabel.text));

            }
            else
            {
                SpecialScore.Sort();
                GameHelp.singlePlayScore1.Clear();
                for (int i = 1; i < SpecialScore.Count; i++)
                {
                    GameHelp.singlePlayScore1.Add(SpecialScore[i]);
                }
                if (phb == null)
                {
                    ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
                    phb = Instantiate(paihangbang_S) as GameObject;
                    phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
                    phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowBR));

                }
                return;
            }



        }


        // All computer archers have shot, so the round is over.
        if (NpcId == NpcIndex.Count)
        {
            if (singleNum < 5)
            {
                singleNum++;
                NpcId = 0;
            }
            print("      第一轮结束      ");
            // After the fifth ssx round, NpcId stays at the archer count and singleNum goes back
            // to 4. NextRound therefore treats the extra human shot as another round, and
            // SpecialScore reaches six before this branch is reached again.
            if (singleNum == 5 && isSpecialSkill)
            {
                NpcId = NpcIndex.Count;
                singleNum = 4;
            }
            if (phb == null)
            {
                ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
                phb = Instantiate(paihangbang_S) as GameObject;
                phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
                phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(NextRound));

            }
        }
        else
        {
            // While skipping, the caller starts the next computer shot itself.
            if (!isSkipping)
            {
                NpcShoot(player[NpcIndex[NpcId]]);
            }
        }
        CanSkipCurNPC = true;
        CanSkipCurRound = true;
    }
    /// <summary>
    /// Appends the current ring to the score list for the shooter's position in MultiPlayName;
    /// positions past 4 are not recorded.
    /// </summary>
    private void MutilplayLogHuanshu()
    {
        switch (curUserId)
        {
            case 0:
                GameHelp.MultiPlayScore1.Add(int.Parse(huanshuLabel.text));
                break;
            case 1:
                GameHelp.MultiPlayScore2.Add(int.Parse(huanshuLabel.text));
                break;
            case 2:
                GameHelp.MultiPlayScore3.Add(int.Parse(huanshuLabel.text));
                break;
            case 3:
                GameHelp.MultiPlayScore4.Add(int.Parse(huanshuLabel.text));
                break;
            case 4:
                GameHelp.MultiPlayScore5.Add(int.Parse(huanshuLabel.text));
                break;
        }
    }

    /// <summary>
    /// Leaderboard Next handler in single mode. Before the last round it resets to the human's turn
    /// and shows the new round banner. After the fifth round an ssx human gets one more shot
    /// without a banner; anyone else sees the same leaderboard again with Next rewired to ShowBR.
    /// </summary>
    private void NextRound()
    {
        if (singleNum != 5)
        {
            if (phb != null)
            {
                Destroy(phb);
            }
            if (curPlayer == null)
            {
                curPlayer = Instantiate(player[curUserId]) as GameObject;
            }
            curId = 0;
            ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(true);

            rotateCamera.SetActive(false);
            skipCutSceneBt.SetActive(false);
            userCamera.SetActive(true);
            pauseBt.SetActive(true);
            StartCoroutine("RoundShow");
            canTouch = true;
            isAim = true;
        }
        else
        {
            if (GameHelp.singlePlayerName[0] == "ssx")
            {
                if (phb != null)
                {
                    Destroy(phb);
                }
                curPlayer = Instantiate(player[curUserId]) as GameObject;
                curId = 0;
                canTouch = true;
                isAim = true;
            }
            else
            {
                phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
                phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowBR));
            }
        }
    }

    /// <summary>
    /// Plays one computer archer's turn. Its attention is rolled from the table chosen by
    /// GameHelp.eventDifficult, between the entries picked by randomSeed[NpcId]: seed value k uses
    /// entries 2k-2 and 2k-1, so k = 3 reads entries 4 and 5. SetScore turns that into a ring,
    /// which is logged at once. Unless skipping, the model draws and ArrowMove runs after the draw
    /// clip's length.
    /// </summary>
    private void NpcShoot(GameObject npc)
    {
        // curId 1 stops Update from overwriting att and stops Aiming1 from re-rolling the ring.
        curId = 1;
        switch (GameHelp.eventDifficult)
        {
            case 0:
                att = Random.Range(GameHelp.lower[randomSeed[NpcId] * 2 - 2], GameHelp.lower[randomSeed[NpcId] * 2 - 1]);
                break;
            case 1:
                att = Random.Range(GameHelp.medium[randomSeed[NpcId] * 2 - 2], GameHelp.medium[randomSeed[NpcId] * 2 - 1]);
                break;
            case 2:
                att = Random.Range(GameHelp.senior[randomSeed[NpcId] * 2 - 2], GameHelp.senior[randomSeed[NpcId] * 2 - 1]);
                break;
        }
        SetScore();

        // NpcId counts from 1 here, so the first computer archer goes to singlePlayScore2; a fifth
        // or later archer is not logged.
        NpcId++;
        switch (NpcId)
        {
            case 1:
                GameHelp.singlePlayScore2.Add(int.Parse(huanshuLabel.text));
                break;
            case 2:
                GameHelp.singlePlayScore3.Add(int.Parse(huanshuLabel.text));
                break;
            case 3:
                GameHelp.singlePlayScore4.Add(int.Parse(huanshuLabel.text));
                break;
            case 4:
                GameHelp.singlePlayScore5.Add(int.Parse(huanshuLabel.text));
                break;
        }

        isAim = true;
        // SkipRound is hidden when the fourth archer shoots.
        if (NpcId != 4)
        {
            SkipRound.SetActive(true);
        }
        else
        {
            SkipRound.SetActive(false);
        }
        if (!isSkipping)
        {
            curPlayer = Instantiate(npc) as GameObject;
            curPlayer.GetComponent<Animator>().SetBool("isStart", true);
            curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>().Play("lagong");
            StartCoroutine("WaitTime", curPlayer.GetComponent<PlayerGj>().gj.GetComponent<Animation>()["lagong"].length);
        }
    }

    /// <summary>
    /// Advances the multiplayer turn at start and after each shot. After five shots the next name
    /// takes over: the cut-scene camera and the ChangeBR screen return, and touch waits for
    /// SkipCurScene. When every name has shot, the multiplayer leaderboard opens with Next wired to
    /// ShowAwards. Otherwise the shot count goes up; the first shot of a turn leaves touch off,
    /// while later shots enable it and show the round banner.
    /// </summary>
    void MultiplayPlayer()
    {
        isAim = true;
        curId = 0;
        if (multiShootNum == 5)
        {
            curUserId++;
            if (curUserId < GameHelp.MultiPlayName.Count)
            {

                rotateCamera.SetActive(true);
                skipCutSceneBt.SetActive(true);
                userCamera.SetActive(false);
                pauseBt.SetActive(false);
                canTouch = false;
                if (changeBrUI == null)
                {
                    changeBrUI = Instantiate(ChangeBR) as GameObject;
                }
                isAim = false;
            }
            multiShootNum = 0;
            if (curUserId == GameHelp.MultiPlayName.Count)
            {
                isAim = false;

                if (phb == null)
                {
                    ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
                    phb = Instantiate(paihangbang_M) as GameObject;
                    phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowAwards));
                }
            }
        }
        if (multiShootNum < 5 && curUserId < GameHelp.MultiPlayName.Count)
        {

            multiShootNum++;
            if (curPlayer == null)
            {
                curPlayer = Instantiate(player[MultiplayUserId[curUserId]]) as GameObject;
            }
            isAim = true;
            if (multiShootNum != 1)
            {
                canTouch = true;
                StartCoroutine("RoundShow");
            }
            print("canTouch  : " + canTouch);
        }
    }

    void ChangeBrAfter()
    {

    }

    /// <summary>
    /// Lets a computer archer finish the draw clip before firing.
    /// </summary>
    IEnumerator WaitTime(float time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine("ArrowMove");
    }

    /// <summary>
    /// With Time.timeScale at 0, FixedUpdate and every WaitForSeconds in the coroutines here are
    /// halted while it stays 0.
    /// </summary>
    public void pauseButton()
    {
        if (GameHelp.playMode == "single")
        {
            Instantiate(pausePrefab_S);
        }
        else
        {
            Instantiate(pausePrefab_M);
        }
        Time.timeScale = 0;
    }

    #region 跳过
    /// <summary>
    /// Both flags are cleared while SignelLogHuanshu runs and set again at its end; the skip
    /// handlers return at once while either is false.
    /// </summary>
    bool CanSkipCurNPC = true;
    bool CanSkipCurRound = true;

    /// <summary>
    /// Cuts the current computer archer's animation short. Its score was already logged in
    /// NpcShoot, so SignelLogHuanshu only advances the round, with isSkipping set so it does not
    /// start the next archer. This method then starts that archer with full animation.
    /// </summary>
    public void SkipCurNPC()
    {
        if (!CanSkipCurRound || !CanSkipCurNPC) { return; }
        isSkipping = true;
        Debug.Log("SKip Cur NPC.");
        SkipButton.SetActive(false);
        SkipNPC.SetActive(false);
        SkipRound.SetActive(false);
        StopAllCoroutines();
        if (bow != null)
        {
            Destroy(bow);
        }
        if (curPlayer != null)
        {
            Destroy(curPlayer);
        }
        SignelLogHuanshu();
        isSkipping = false;
        // The round ended: NpcId is back at 0, or held at the archer count for ssx's extra shot.
        if (NpcId == 0 || NpcId == NpcIndex.Count)
        {
            SkipRound.SetActive(false);
        }
        else
        {
            SkipRound.SetActive(true);
            NpcShoot(player[NpcIndex[NpcId]]);
        }
    }
    public GameObject SkipButton;
    public GameObject SkipNPC;
    public GameObject SkipRound;

    /// <summary>
    /// Swaps the single skip button for the choice between skipping one archer and skipping the
    /// whole round.
    /// </summary>
    public void ONSKIP()
    {
        SkipButton.SetActive(false);
        SkipNPC.SetActive(true);
        SkipRound.SetActive(true);
    }

    /// <summary>
    /// Set while a skip handler runs. NpcShoot then logs a score without spawning a model, and
    /// SignelLogHuanshu leaves the next shot to the handler.
    /// </summary>
    bool isSkipping = false;
    /// <summary>
    /// Runs the rest of the round instantly. Each pass rolls and logs one of the remaining computer
    /// archers through NpcShoot, with no animation because isSkipping is set. The loop runs one
    /// past the archer count so the round-end branch is reached.
    /// </summary>
    public void SkipCurRound()
    {
        if (!CanSkipCurRound || !CanSkipCurNPC) { return; }
        isSkipping = true;
        StopCoroutine("RoundShow");
        if(roundNum!=null)
        {
            DestroyImmediate(roundNum);
        }
        canTouch = false;
        if (arrowAS.isPlaying)
        {
            arrowAS.Stop();
        }
        SkipRound.SetActive(false);
        Debug.Log("SKip Cur ROUND.");
        StopAllCoroutines();
        if (bow != null)
        {
            Destroy(bow);
        }
        if (curPlayer != null)
        {
            Destroy(curPlayer);
        }
        // Example: with four archers and NpcId at 2, there are three passes: archers 2 and 3
        // shoot, then NpcId equals 4 and the round ends.
        for (int i = NpcId; i < NpcIndex.Count + 1; i++)
        {
            // curId is 1 here, so Aiming1 only moves the reticle and scroll bar; the rings come
            // from NpcShoot.
            Aiming1();
            if (NpcId == NpcIndex.Count)
            {
                if (singleNum < 5)
                {
                    singleNum++;
                    if(roundNum!=null)
                    {
                        roundNum.GetComponent<RoundTip>().Round(singleNum+1);
                    }
                }
                print("      第一轮结束      ");
                // On the last round NpcId is set to 4 rather than 0 and singleNum stays 5, so
                // NextRound takes its final-round branch.
                if(singleNum<5)
                {
                    NpcId = 0;
                }
                else
                {
                    NpcId = 4;
                }
                if (phb == null)
                {
                    ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
                    phb = Instantiate(paihangbang_S) as GameObject;
                    phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Clear();
                    phb.transform.FindChild("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(NextRound));

                }
            }
            else
            {
                NpcShoot(player[NpcIndex[NpcId]]);

            }
            CanSkipCurNPC = true;
            CanSkipCurRound = true;
        }
        isSkipping = false;
    }
	#endregion

	/// <summary>
	/// Final single-mode screen: stops the background audio, opens the brain report, and removes
	/// the leaderboard.
	/// </summary>
	void ShowBR(){
        if (AudioManager.instance.otherAudioSource.isPlaying)
        {
            AudioManager.instance.otherAudioSource.Stop();
        }
        GameObject brTm = Instantiate(brainShow_single) as GameObject;
        brTm.GetComponent<BRManager>().BrainAbility("shunjianjizhong", 0.05f);

        if (phb != null)
        {
            Destroy(phb);
        }
    }
    /// <summary>
    /// Multiplayer counterpart of ShowBR: stops the background audio, opens the awards screen, and
    /// removes the leaderboard.
    /// </summary>
    void ShowAwards()
    {
        if (AudioManager.instance.otherAudioSource.isPlaying)
        {
            AudioManager.instance.otherAudioSource.Stop();
        }
        GameObject awards = Instantiate(awards_mutilplay) as GameObject;
        if (phb != null)
        {
            Destroy(phb);
        }
    }
}
