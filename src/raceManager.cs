/*
 * Runs one race round. IsStart copies the runners, shows the tutorial on first play, sets everyone
 * ready and starts a 10-second countdown that samples meditation once per second. The average of
 * those samples decides whether the user false-starts; if not, every runner switches to run at the
 * gun. During the race Runing polls attention every physics step and turns it into run or tired
 * stays and animation speeds, through TiredTrasition_S in single mode (AI values from
 * RandomNpcAtt) or TiredTrasition_M in multi mode (user only), while RunTimer shows elapsed time.
 * FinishQP handles a completed false start, and isover, shared with raceAnimator, ends the loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class raceManager : MonoBehaviour {
	public GameObject topTimeLabel;
	List<int> med_qiangpao;	//存储抢跑前10秒的专注度与放松度数值。
	public GameObject pausePrefab_S;
	public GameObject pausePrefab_M;
	public UIButton pauseButton;

	public enum RaceStay{
		ready,
		readytorun,
		run,
		runTired,
		qiangpao,
		win,
		fail,
		over,
		none,
		reset,
		flash,
	}
	int[] runstay = new int[5];
	/// <summary>
	/// AI attention per runner index, refreshed by RandomNpcAtt; index 0 is never written because
	/// Runing gives runner 0 the headset attention.
	/// </summary>
	int[] npcAtt = new int[5];
	/// <summary>
	/// Init does not clear this, so it counts across retries; IsStart treats a value above 0 as a
	/// retry and FinishQP treats 2 as final.
	/// </summary>
	public int failStartNum;	//抢跑次数
	public GameObject timeDownLabel;
	UILabel timedLabel;			//倒计时
	public int ms,s,m;
	string time;
	float startTime;
	/// <summary>
	/// 0 means RunTimer has not yet captured the race start time.
	/// </summary>
	int clearNum;
	public bool isStartTime;	//是否开始计时，统计跑步时间
	int att,med;	//专注度，放松度
	int NpcAtt,NpcMed;	//AI专注度，放松度
	float speed = 0.5f;
	float stepSpeed = 1f;
	string FSName;	
	int T = 10;	//倒计时时间是10秒
	public raceSingle RS;
	raceAnimator Rm;
	public raceAnimator[] runplayers;
	public bool isover;	//整场赛跑是否结束的标志
	int userIndex;	//玩家队员在整个数组中的index
	public string userName;
	public GameObject attChangeTip;
	public GameObject attChangeParent;
	public GameObject falseStartTip;
	GameObject act;
	public GameObject heimu;
	public GameObject singlePlay;
	public GameObject MultiPlay;
	public GameObject startButton_S;
	public GameObject startButton_M;
	public GameObject awards_s;
	public GameObject awards_m;
	public GameObject study_heimu;
    public AudioSource gunAudio;
    public AudioSource timeDownAS;
    public AudioSource startGameAS;
    public raceMultiplay rMulti;
	public float playTime;
	void Awake(){
		// Only the exact value "single" selects the single-player UI; any other mode shows the
		// multiplayer one.
		if(GameHelp.playMode == "single"){
			singlePlay.SetActive(true);
			startButton_S.SetActive(true);
			MultiPlay.SetActive(false);
			startButton_M.SetActive(false);
		}
		else{
			singlePlay.SetActive(false);
			startButton_S.SetActive(false);
			MultiPlay.SetActive(true);
			startButton_M.SetActive(true);
		}
		T = 10;
		timedLabel = timeDownLabel.GetComponent<UILabel>();
		med_qiangpao = new List<int>(10);
		topTimeLabel.SetActive(false);
		heimu.SetActive(false);
		timeDownLabel.SetActive(false);
		falseStartTip.SetActive(false);
		if(!AudioManager.instance.otherAudioSource.isPlaying){
			AudioManager.instance.otherAudioSource.Play();
		}
	}
	public void StudyNextButton(){
		Time.timeScale = 1;
		study_heimu.SetActive(false);
	}
	void Init(){
		med_qiangpao.Clear();	//抢跑前10秒的专注度和放松度数据
		T = 10;		//倒计时时间
		med_qiangpao = new List<int>(10);
		isover = false;		
		// Stopping by name only reaches coroutines started with the string overload, as TimerDown
		// and Runing are.
		StopCoroutine("TimerDown");		//Init时所有协程结束。
		StopCoroutine("Runing");
		clearNum = 0;
		playTime = 0;
		heimu.GetComponent<UIPanel>().alpha = 0f;
	}
	public void IsStart(int playerIndex ,raceAnimator[] Runners,int[] min,int[] max){
		// A "Race" value of 0 shows the first tutorial page; with timeScale 0 the countdown's
		// scaled waits stand still until StudyNextButton sets it back to 1.
		if(PlayerPrefs.GetInt("Race") == 0){
			study_heimu.transform.FindChild("start").gameObject.SetActive(true);
			study_heimu.transform.FindChild("run").gameObject.SetActive(false);
			study_heimu.SetActive(true);
			Time.timeScale = 0;			
		}
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(true);
		if(GameHelp.playMode == "single"){
			startButton_S.SetActive(false);
		}
		else{
			startButton_M.SetActive(false);
		}
		userIndex = playerIndex;
		// The runners are copied into a new array, so later changes to the caller's array do not
		// reach runplayers.
		runplayers = new raceAnimator[Runners.Length];
		userName = Runners[playerIndex].gameObject.name;
		for(int i =0 ; i < Runners.Length; i++){
			runplayers[i] = Runners[i];
		}
		// On a retry, single mode re-inits every runner and multi mode only the user.
		if(failStartNum > 0){			//第一次不执行
			if(GameHelp.playMode == "single"){
				for(int i =0 ; i < runplayers.Length ; i++){
					runplayers[i].Init();
				}
			}
			else{
				runplayers[userIndex].Init();
			}
		}
		Init();
		for(int i = 0; i < runplayers.Length ; i++){
			runplayers[i].playerStay = RaceStay.ready;
			runplayers[i].IsReady();
		}
		StartCoroutine("TimerDown");		//执行倒计时
		// This coroutine runs until isover becomes true.
		StartCoroutine(RandomNpcAtt(min,max));
 	}
	IEnumerator TimerDown(){
		timeDownLabel.SetActive(true);
		// The loop runs 11 times, T going from 10 to -1, and each pass ends with one second of
		// waiting and one more meditation sample.
		while(T >= 0){
			med = ThinkGearManager.instance.GetMeditation();		//10秒采样单元，每次更新一次放松度
			// During the countdown, except its last second, ep[3] shows whenever meditation is
			// above 40.
			if(T > 1){
				if(med > 40){
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[3].SetActive(true);
				}
				else{
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[3].SetActive(false);
				}
			}
			timedLabel.text = T.ToString();
			timeDownLabel.GetComponent<TweenScale>().PlayForward();
			// The tick plays only for the counts 5 down to 1.
			if(T <= 5 && T > 0){
				AudioManager.instance.PlayPlayerAudio(timeDownAS);
				//播放滴答声
			}
			yield return new WaitForSeconds(1);
			timeDownLabel.GetComponent<TweenScale>().ResetToBeginning();
			T--;
			med_qiangpao.Add(med);
			
			// T reaches 1 after nine samples, so the false-start test averages those nine values.
			if(T == 1){
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[3].SetActive(false);
				FSName = FalseStart(med_qiangpao,runplayers[userIndex].name);
				if(FSName == runplayers[userIndex].name){
					runplayers[userIndex].playerStay = RaceStay.qiangpao;
					runplayers[userIndex].IsStartFail();
				}
			}
			if(T == 0){
				AudioManager.instance.PlayPlayerAudio(gunAudio);
				//播放起跑枪声
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[3].SetActive(false);
				// FSName is empty only when FalseStart found no false start; otherwise nobody is
				// set to run and the user's "qiangpao" animation leads on to FinishQP.
				if(FSName == string.Empty){
					for(int i =0; i < runplayers.Length ; i++){
							runplayers[i].playerStay = RaceStay.run;
					}
					// In single mode the "ddh" runner starts running at 1.3 speed and gets one
					// second before the race timer and attention loop begin.
					if(GameHelp.playMode == "single" && runplayers[userIndex].name == "ddh"){
						runplayers[userIndex].IsReadyRun();
						runplayers[userIndex].DdhSkill();
						yield return new WaitForSeconds(1);
					}
					// The attention tip is created once and kept across rounds.
					if(act == null){
						act = Instantiate(attChangeTip) as GameObject;
						act.transform.parent = attChangeParent.transform;
						act.transform.localPosition = new Vector3(-22,0,0);
						act.transform.localScale =new Vector3(1,1,1) ;
					}
					// Runing starts the race clock and attention loop, and PlayRunning starts the
					// user's flash-effect watcher.
					StartCoroutine("Runing");
					runplayers[userIndex].GetComponent<raceAnimator>().PlayRunning();
					
				}
			}
			if(T <= 0){
				timeDownLabel.SetActive(false);
				timeDownLabel.GetComponent<TweenScale>().ResetToBeginning();
			}
		}
		runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[3].SetActive(false);
	}
	string FalseStart(List<int> med10,string FSname){
		int total = 0;
		for(int i = 0 ; i < med10.Count; i++){
			total +=med10[i];
		}
		// The average uses integer division: a total of 359 over 9 samples gives 39, which is
		// below 40, so the user's name is returned.
		if(total / med10.Count < 40){
			return FSname;
		}
		else{
			return string.Empty;
		}
	}
	/// <summary>
	/// Single mode only: runner i (1 to 4) gets a value from min[i-1] up to but not including
	/// max[i-1], redrawn every second; in multi mode the loop just waits.
	/// </summary>
	IEnumerator RandomNpcAtt(int[] min,int[] max){
		while(!isover){
			if(GameHelp.playMode == "single"){
				for(int i = 1; i < 5 ; i++){
					npcAtt[i] = Random.Range(min[i-1],max[i-1]);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
	IEnumerator Runing(){			//计时
		topTimeLabel.SetActive(true);
		UILabel raceTime = topTimeLabel.transform.FindChild("raceTime").GetComponent<UILabel>();
		while(!isover){
			att = ThinkGearManager.instance.GetAttention();
			if(GameHelp.playMode == "single"){
				// Runners that have finished are skipped, and runner 0 uses the headset attention
				// while the others use npcAtt.
				for(int i = 0; i < runplayers.Length; i++){
				if(!runplayers[i].finished){
					if(i == 0){
						TiredTrasition_S(runplayers[i],att);
					}
					else{
						TiredTrasition_S(runplayers[i],npcAtt[i]);
					}
				}
			}
			}
			else{
				TiredTrasition_M(runplayers[userIndex],att);
			}
			RunTimer(raceTime);
			// At second 10 of the first race the second tutorial page shows once; setting "Race"
			// to 1 keeps it from showing again.
			if((int)playTime == 10 && PlayerPrefs.GetInt("Race") == 0){
				study_heimu.transform.FindChild("start").gameObject.SetActive(false);
				study_heimu.transform.FindChild("run").gameObject.SetActive(true);
				study_heimu.SetActive(true);
				Time.timeScale = 0;
				PlayerPrefs.SetInt("Race",1);
			}
			// isover can be set during this pass by FinishQP or raceAnimator.IsStartFail.
			if(isover){
				print("game over!!!");
				timeDownLabel.SetActive(false);
				break;
			}	
			yield return new WaitForFixedUpdate();
		}
	}
	public void MutilNextRound(){		//多人游戏下一局
		StartCoroutine(MutilNext());
	}
	public IEnumerator MutilNext(){
		// This local rMulti is read from MultiPlay, while FinishQP uses the rMulti field.
		raceMultiplay rMulti = MultiPlay.GetComponent<raceMultiplay>();
		rMulti.mutliPlayerCard.GetComponent<MutliPlayerCard>().PlayerCardScore(rMulti.playerNum);
		topTimeLabel.SetActive(false);
		heimu.SetActive(true);
		// The overlay fades in over one second, hiding the runner reset and the player change.
		TweenAlpha.Begin(heimu,1,1);
  		yield return new WaitForSeconds(1); 
		runplayers[userIndex].Reset();
		rMulti.ChangePlayer();
		startButton_M.SetActive(true);
		// When playerRound is 3 and playerNum is the last index of MultiIndex, the overlay is
		// hidden right after the switch.
		if(rMulti.playerRound == 3 && rMulti.playerNum == rMulti.MultiIndex.Count - 1){
			heimu.SetActive(false);
		}
    	yield return new WaitForSeconds(1); 
		heimu.GetComponent<TweenAlpha>().PlayReverse();
		// The tween is removed after the reverse fade, so the next TweenAlpha.Begin works on a
		// fresh component.
		Destroy(heimu.GetComponent<TweenAlpha>(),1);
		yield return new WaitForSeconds(1);
		heimu.SetActive(false);
	}
	public void FinishQiaoPao(){
		StartCoroutine(FinishQP());
	}
	IEnumerator FinishQP(){
		// Runs once per completed false-start animation and shows ep[0] on the user's runner.
		runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[0].SetActive(true);
		failStartNum++;
		if(failStartNum == 2){
			print("抢跑2次了");
			if(GameHelp.playMode == "single"){
				// Single mode ends the attempt by recording the user's name and opening the awards
				// screen.
				GameHelp.userIndex = 4;
				GameHelp.singlePlayerName.Add(runplayers[userIndex].name);
				Instantiate(awards_s);
			}
			else{
				// Only the first round records the player's name; every second false start records
				// a score of 0 for that player.
				rMulti.playerRound ++;
				switch(rMulti.playerRound){
					case 1:
						GameHelp.singlePlayerName.Add(userName);
					break;
				}
				runplayers[userIndex].GetComponent<raceAnimator>().finished = true;
				isover = true;
				// playerNum 0 to 4 selects which score list gets the 0; other values add nothing.
				switch(rMulti.playerNum){
					case 0:
						GameHelp.MultiPlayScore1.Add(0);
						break;
					case 1:
						GameHelp.MultiPlayScore2.Add(0);
						break;
					case 2:
						GameHelp.MultiPlayScore3.Add(0);
						break;
					case 3:
						GameHelp.MultiPlayScore4.Add(0);
						break;
					case 4:
						GameHelp.MultiPlayScore5.Add(0);
						break;
				}
				// Clearing finishQiangpao lets the runner false-start again on a later attempt.
				runplayers[userIndex].finishQiangpao = false;
				StartCoroutine("MutilNext");
			}
		}
		else{
			
			// First false start: show the tip, fade out, reset the runners, then show the start
			// button so IsStart can run again with failStartNum at 1.
			falseStartTip.SetActive(true);
			yield return new WaitForSeconds(1);
			runplayers[userIndex].finishQiangpao = false;
			heimu.SetActive(true);
			TweenAlpha.Begin(heimu,1,1);
			yield return new WaitForSeconds(1);
			if(GameHelp.playMode == "single"){
				for(int i = 0; i < runplayers.Length; i++){
					runplayers[i].playerStay = RaceStay.reset;
					runplayers[i].Reset();
				}
			}
			else{
				runplayers[userIndex].playerStay = RaceStay.reset;
				runplayers[userIndex].Reset();
			}
			yield return new WaitForSeconds(2);
			if(GameHelp.playMode == "single"){
				startButton_S.SetActive(true);
			}
			else{
				startButton_M.SetActive(true);
			}
			heimu.GetComponent<TweenAlpha>().PlayReverse();
			Destroy(heimu.GetComponent<TweenAlpha>(),1);
			yield return new WaitForSeconds(1);
			heimu.SetActive(false);
		}
	}
	/// <summary>
	/// Stay is set from time window and attention: from 10 to 20 s below 35 is tired, from 20 to 30
	/// s below 45, from 30 s on below 50; during the first 10 s the stay stays as the gun left it.
	/// For example, at 25 s attention 44 gives runTired and 46 gives run at speed 0.9.
	/// </summary>
	void TiredTrasition_S(raceAnimator ra, int runnerAtt){
		// A runner in the flash stay skips these rules and is handled by the "sdk" block below.
		if(ra.playerStay != RaceStay.flash){
			if(playTime > 10 && playTime < 20){
				if(runnerAtt < 35){
					ra.playerStay = RaceStay.runTired;
				}
				else
					ra.playerStay = RaceStay.run;
			}
			else if(playTime >= 20 && playTime < 30){
				if(runnerAtt < 45){
					ra.playerStay = RaceStay.runTired;
				}
				else
					ra.playerStay = RaceStay.run;
			}
			else if(playTime >= 30){
				if(runnerAtt < 50){
					ra.playerStay = RaceStay.runTired;
				}
				else
					ra.playerStay = RaceStay.run;
			}
			// Above 100 no branch matches and the last speed is kept.
			if(ra.playerStay == RaceStay.run){
				// speed and stepSpeed are fields shared by every runner passed through here.
				if(runnerAtt < 35){
					speed = 0.8f;
					stepSpeed = 0.9f;
				} 
				else if(runnerAtt >= 35 && runnerAtt < 50){
					speed = 0.9f;
					stepSpeed = 0.9f;
				}
				else if(runnerAtt >= 50 && runnerAtt < 70){
					speed = 1f;
					stepSpeed = 1f;
				}
				else if(runnerAtt >= 70 && runnerAtt < 80){
					speed = 1.1f;
					stepSpeed = 1.1f;
				}
				else if(runnerAtt >= 80 && runnerAtt < 90){
					speed = 1.2f;
					stepSpeed = 1.2f;
				}
				else if (runnerAtt >= 90 && runnerAtt <= 100){
					speed = 1.3f;
					stepSpeed = 1.3f;
				}
				ra.RunSpeed(speed,stepSpeed);
			}
		}
		// Applies only when the user is "sdk" and this runner is named "sdk" in the flash stay:
		// below 35 it tires, from 35 to 49 it runs at 0.9, and from 50 up at 1.3.
		if(userName == "sdk" && ra.playerStay == RaceStay.flash && ra.name == "sdk" ){
			if(runnerAtt < 35){
				ra.IsTired();
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(false);
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(true);
			}
			else if(runnerAtt >= 35 && runnerAtt < 50){
				ra.NoTired();
				ra.RunSpeed(0.9f,0.9f);
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(true);
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(false);
			}
			else if(runnerAtt >= 50){
				ra.NoTired();
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(true);
				runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(false);
				ra.RunSpeed(1.3f,1.3f);
			}
		}
		// Animator bools and expression icons change only on a stay change, tracked in lastStay,
		// while speeds update on every call; for the user, ep[2] shows on entering run at
		// attention 40 or more.
		if(ra.lastStay != ra.playerStay){
			if(ra.playerStay == RaceStay.run){
				ra.IsReadyRun();
				ra.NoTired();
				if(ra == runplayers[userIndex]){
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(false);
					if(runnerAtt < 40){
						runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(false);
					}
					else{
						runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(true);	
					}
				}
			}
			else if(ra.playerStay == RaceStay.runTired){
				ra.IsReadyRun();
				ra.IsTired();
				if(ra == runplayers[userIndex]){
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(false);
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(true);
				}
			}
			ra.lastStay = ra.playerStay;
		}
	}
	/// <summary>
	/// Multi mode uses shorter windows (2 to 4 s, 4 to 7 s, 7 s on) with the same 35, 45 and 50
	/// thresholds, and nothing changes in the first 2 s.
	/// </summary>
	void TiredTrasition_M(raceAnimator ra, int att_M){
		//att = attention in the time of running
		if(playTime >= 2 && playTime < 4){
			if(att_M < 35){
				ra.playerStay = RaceStay.runTired;
			}
			else
				ra.playerStay = RaceStay.run;
		}
		else if(playTime >= 4 && playTime < 7){
			if(att_M < 45){
				ra.playerStay = RaceStay.runTired;
			}
			else
				ra.playerStay = RaceStay.run;
		}
		else if(playTime >= 7){
			if(att_M < 50){
				ra.playerStay = RaceStay.runTired;
			}
			else
				ra.playerStay = RaceStay.run;
		}
		if(ra.playerStay == RaceStay.run){
			// Unlike single mode, the lowest band here slows the step speed to 0.8 as well.
			if(att_M < 35){
				speed = 0.8f;
				stepSpeed = 0.8f;
			} 
			else if(att_M >= 35 && att_M < 50){
				speed = 0.9f;
				stepSpeed = 0.9f;
			}
			else if(att_M >= 50 && att_M < 70){
				speed = 1f;
				stepSpeed = 1f;
			}
			else if(att_M >= 70 && att_M < 80){
				speed = 1.1f;
				stepSpeed = 1.1f;
			}
			else if(att_M >= 80 && att_M < 90){
				speed = 1.2f;
				stepSpeed = 1.2f;
			}
			else if (att_M >= 90 && att_M <= 100){
				speed = 1.3f;
				stepSpeed = 1.3f;
			}
			ra.RunSpeed(speed,stepSpeed);
		}
		if(ra.lastStay != ra.playerStay){
			if(ra.playerStay == RaceStay.run){
				ra.IsReadyRun();
				ra.NoTired();
				if(ra == runplayers[userIndex]){
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(false);
					// Here ep[2] needs attention of 50 or more, not 40 as in single mode.
					if(att_M < 50){
						runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(false);
					}
					else{
						runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(true);	
					}
				}
			}
			else if(ra.playerStay == RaceStay.runTired){
				ra.IsReadyRun();
				ra.IsTired();
				if(ra == runplayers[userIndex]){
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[2].SetActive(false);
					runplayers[userIndex].expression.GetComponent<ExpressinManager>().ep[1].SetActive(true);
				}
			}
			ra.lastStay = ra.playerStay;
		}
	}
	IEnumerator timeLabelTween(){
		yield return new WaitForSeconds(1);
	}
	public void ClickPauseButton(){
	    if(GameHelp.playMode == "single"){
	    	Instantiate(pausePrefab_S);
		}else{
			Instantiate(pausePrefab_M);
		}
		// With timeScale 0, scaled waits and the race clock stand still until something sets it
		// back.
		Time.timeScale = 0;
	}
	void RunTimer(UILabel playerTimer){
		clearNum ++;
		// The first call stores the start time and sets clearNum to 5, so later calls never match
		// 1; Init sets it back to 0 for the next race.
		if(clearNum == 1){
			startTime = Time.time;
			clearNum = 5;
		}
		playTime = Time.time - startTime;
		// m wraps every hour and ms is hundredths of a second; for example, 75.437 s gives m 1, s
		// 15, ms 43.
		m = (int)((playTime % 3600) /60);
		s = (int)(playTime % 60);
		ms = (int)((playTime *100) % 100);
		// Each part below 10 gets a leading zero, so 5.25 s shows as "00:05:25" and 75.437 s as
		// "01:15:43".
		if (m < 10) {
			if (s < 10)
			{
				if (ms < 10) {
					time = "0"+m + ":0" + s + ":0" + ms;
				} else {
					time = "0" + m + ":0" + s + ":" + ms;
				}
			}
			else {
				if (ms < 10) {
					time = "0" + m + ":" + s + ":0" + ms;
				} else {
					time = "0" + m + ":" + s + ":" + ms;
				}
			}
		} 
			else 
			{
				if (s < 10)
				{
					if (ms < 10) {
						time = m + ":0" + s + ":0" + ms;
					} else {
						time = m + ":0" + s + ":" + ms;
					}
				}
				else
				{
					if (ms < 10) {
						time = m + ":" + s + ":0" + ms;
					} else {
						time = m + ":" + s + ":" + ms;
					}
				}
			}
		playerTimer.text = time;
	}
}
