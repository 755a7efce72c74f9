/*
 * Runs one dive. IsStart resets state, picks the splash thresholds from the dive degree and starts
 * CountDown. CountDown takes a meditation reading once a second, eleven times, from the headset
 * for users or from a random range for computer divers in single mode, and counts the readings
 * above hua2 × 10. DivingRuning then plays the dive, maps that count to a splash level and bonus,
 * and appends degree plus bonus to the player's score list in GameHelp. After the fade it
 * broadcasts a single- or multi-player message so the next diver can be brought on; SkipStop cuts
 * the sequence short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DivingManager : MonoBehaviour{

	public DivingUI divingUI;

	bool isUser;
	string userName;
	int minRandom,maxRandom;
	public GameObject mutliPlayerCard_prefab;
	GameObject mutliPlayerCard;
	public Transform playerCardParent;
	int timeCountDown;
	int medAverage;
	List<int> medValue=new List<int>();
	int med;
	public GameObject changeBR_prefab;
	GameObject changeBR;
	bool isSkip;
	/// <summary>
	/// round counts completed sets of three Multiplay dives. MultiplayCount is the dive number
	/// inside the current set and is reset to 0 after the third dive.
	/// </summary>
	public int round;
	public int MultiplayCount=0;
	DivingAnimation curPlayer;
	float v=0.15f;
	public GameObject userCamera;

	float waterScore;
	/// <summary>
	/// 0 is the smallest splash, 1 the middle and 2 the largest; DivingRuning sets it.
	/// </summary>
	public int waterLevel;

	public GameObject timeDownLabel_10s;
	public GameObject tdStartParent;
	public GameObject td_10s;

	int overStandard;
	public AudioSource heartAS,timeDownAS,startGameAS;


	// Use this for initialization
	void Start () {
		GameHelp.eventTypeIndex=1;
		timeCountDown=10;
		medAverage=0;
		isSkip=false;
		divingUI.heimu.SetActive(false);
		// Starts the background audio only when it is not already playing, so a running track is
		// not restarted.
		if(!AudioManager.instance.otherAudioSource.isPlaying){
			AudioManager.instance.otherAudioSource.Play();
		}
	}
	void Init(){
		timeCountDown=10;
		medAverage=0;
		isSkip=false;

	}
	/// <summary>
	/// Sets the standby animator parameter from the diver's degree: 1 for 2.4, 3.8 and 4.1, and 2
	/// for 2.8 and 3.5. Any other degree leaves it unchanged, and matching is on the value's string
	/// form.
	/// </summary>
	public void StandbyAnimator(int playerIndex, DivingAnimation da)
	{
		switch(GameHelp.divingDegree[playerIndex].ToString())
		{
		case "2.4":
		case "3.8":
		case "4.1":
			da.gameObject.GetComponent<Animator>().SetInteger("standby",1);
			break;
		case "2.8":
		case "3.5":
			da.gameObject.GetComponent<Animator>().SetInteger("standby",2);
			break;
					
		}
		}


	/// <summary>
	/// In single mode, playerNum 0 is the headset user and other indices are computer divers whose
	/// readings come from min and max. In Multiplay every diver is a headset user, and min and max
	/// are not stored.
	/// </summary>
	public void IsStart(int playerNum,DivingAnimation la,int min,int max){
		ThinkGearManager.instance.signal1.transform.parent.gameObject.SetActive(true);
		Init();
		curPlayer=la;
		if(userCamera!=null){
			userCamera.GetComponent<Animation>().Play("rotate");
		}
		divingUI.roamCamera.SetActive(false);
		divingUI.selectDegreeUI.SetActive(false);
		divingUI.pauseBt.SetActive(true);
		if(GameHelp.playMode=="single"){
			divingUI.startButton_S.SetActive(false);
		}
		else{
			divingUI.startButton_M.SetActive(false);
		}
		medAverage=0;
		isSkip=false;
		if(GameHelp.playMode=="single")
		{
			if(playerNum==0){
				isUser=true;
				userName=la.name;
				divingUI.med_game.SetActive(true);
				divingUI.med_gameSprite.fillAmount=1;
			}
			else{
				StandbyAnimator(playerNum,curPlayer);
				isUser=false;
				divingUI.med_game.SetActive(false);
			}
			}
		else{
			isUser=true;
			divingUI.med_game.SetActive(true);
			divingUI.med_gameSprite.fillAmount=1;
			// The player card is built once and only re-shown afterwards; DivingRuning hides it
			// after each dive.
			if(mutliPlayerCard==null){
				mutliPlayerCard=Instantiate(mutliPlayerCard_prefab)as GameObject;
				mutliPlayerCard.transform.parent=playerCardParent;
				mutliPlayerCard.transform.localPosition=new Vector3(720,-5,0);
				mutliPlayerCard.transform.localScale=new Vector3(1,1,1);
			}
			else{
				mutliPlayerCard.SetActive(true);
			}
		}
		if(GameHelp.playMode=="single")
		{
			minRandom=min;
			maxRandom=max;
		}

		//判断新手信息
		if(PlayerPrefs.GetInt("Diving")==0){

			// On first run this shows the tutorial overlay and freezes time. WaitForSeconds uses
			// scaled time, so CountDown makes no progress until timeScale is restored.
			divingUI.study_heimu.transform.FindChild("start").gameObject.SetActive(true);
			divingUI.study_heimu.transform.FindChild("next").gameObject.SetActive(false);
			divingUI.study_heimu.SetActive(true);
			Time.timeScale=0;
		}

		if(GameHelp.playMode=="single")
			SetDifficult(GameHelp.divingDegree[playerNum].ToString());
		else{
			SetDifficult(GameHelp.divingDegree[0].ToString());
		}
		// playerNum is passed to CountDown and on to DivingRuning, where it picks the reading
		// source, degree and score list.
		StartCoroutine("CountDown",playerNum);
	}

	float f;
	/// <summary>
	/// Lowers the bar by 0.002 per frame until it reaches 1 - times/10. For example, times 3
	/// targets 0.7, about 150 frames from full. Each counted second starts another instance with a
	/// lower target.
	/// </summary>
	IEnumerator FillAmountDown(int times){
		f=1-times/10f;   //  该变量代表 每次心率不达标 进度条变化的值

		float fill=divingUI.med_gameSprite.fillAmount;
		while(fill>f){
			fill-=0.002f;
			divingUI.med_gameSprite.fillAmount=fill;
			yield return null;
		}
	}
	IEnumerator MedValue(){
		while(isUser){
			f=divingUI.med_game.transform.FindChild("progress").GetComponent<UISprite>().fillAmount;
			divingUI.med_game_arrow.transform.localPosition=new Vector3(divingUI.med_game_arrow.transform.localPosition.x,Mathf.SmoothStep(divingUI.med_game_arrow.transform.localPosition.y,1-5.44f*hua2-272,0.16f),0);
			yield return null;
		}
	}




	/// <summary>
	/// Loop runs for timeCountDown 10 down to 0, so 11 readings are taken and overStandard can
	/// reach 11.
	/// </summary>
	IEnumerator CountDown(int playerNum){
		if(td_10s==null){
			td_10s=Instantiate(timeDownLabel_10s)as GameObject;
			td_10s.transform.parent=tdStartParent.transform;
			td_10s.transform.localPosition=Vector3.zero;
			td_10s.transform.localScale=Vector3.one;
		}
		AudioManager.instance.PlayPlayerAudio(heartAS);
		heartAS.loop=true;
		medValue.Clear();
		// Places the arrow at the threshold hua2 × 10 on a 0-100 scale where 0 is at y 272 and
		// each point is 5.44 units lower. For example, hua2 5 gives y 0.
		divingUI.med_game_arrow.transform.localPosition=new Vector3(divingUI.med_game_arrow.transform.localPosition.x, 272-5.44f*(this.hua2*10),0);
		// Counts the calm seconds; the first one passes 0 to FillAmountDown and leaves the bar full.
		overStandard=0;
		while (timeCountDown>=0){
			if(GameHelp.playMode=="single")
			{
				if(playerNum==0)
					med=ThinkGearManager.instance.GetMeditation();
				else{
					// Random.Range with ints never returns maxRandom.
					med=Random.Range(minRandom,maxRandom);
				}}

			else {
				med=ThinkGearManager.instance.GetMeditation();
			}
			medValue.Add(med);
			if(td_10s!=null){
				td_10s.GetComponent<TweenScale>().PlayForward();
				td_10s.GetComponent<UILabel>().text=timeCountDown.ToString();
			}
			// The tick plays while the display shows 5 down to 1.
			if(timeCountDown<=5&&timeCountDown>0){
				AudioManager.instance.PlayPlayerAudio(timeDownAS);
			}
			yield return new WaitForSeconds(1);
			if(td_10s!=null){
				td_10s.GetComponent<TweenScale>().ResetToBeginning();


			}
			timeCountDown--;
			// Each reading at or below the threshold stops every running FillAmountDown, which
			// leaves the bar where it is.
			if(med>this.hua2*10)
			{
				overStandard++;
				StartCoroutine("FillAmountDown",overStandard-1);
				heartAS.pitch=0.8f;
			}
			else{
				heartAS.pitch=1.1f;
				StopCoroutine("FillAmountDown");

			}
			// Shows the tutorial once more halfway through, then marks it as seen, so later dives
			// skip both tutorial pauses.
			if(timeCountDown==5){
				if(PlayerPrefs.GetInt("Diving")==0){
					divingUI.study_heimu.transform.FindChild("start").gameObject.SetActive(true);
					divingUI.study_heimu.transform.FindChild("next").gameObject.SetActive(false);
					divingUI.study_heimu.SetActive(true);
					Time.timeScale=0;
					PlayerPrefs.SetInt("Diving",1);
				}
			}
			if(timeCountDown==0){
				AudioManager.instance.PlayPlayerAudio(startGameAS);
			}
		}
		StopCoroutine("FillAmountDown");
		heartAS.Stop();

		if(td_10s!=null)
			DestroyImmediate(td_10s);
		for(int i=0;i<medValue.Count;i++){
			medAverage+=medValue[i];
		}
		// This is the integer average of the eleven readings; for example, a sum of 550 gives 50.
		// It is only printed.
		medAverage=medAverage/medValue.Count;
		print("开始跳        + medAverage "+medAverage);
		if(!isSkip){
			StartCoroutine("DivingRuning",playerNum);
		}
		yield return new WaitForSeconds(1);
		divingUI.med_game.SetActive(false);
	}
	/// <summary>
	/// Stops every coroutine on this component, so the countdown, the bar and the dive all halt
	/// where they are.
	/// </summary>
	public void SkipStop(){
		StopAllCoroutines();
		isSkip=true;

	}
	/// <summary>
	/// hua1 and hua2 are the overStandard counts that divide the splash levels. They keep their
	/// last values when SetDifficult receives an unknown degree.
	/// </summary>
	int hua1,hua2;
	void SetHua(int hua1,int hua2){
		this.hua1=hua1;
		this.hua2=hua2;
	}

	void SetDifficult(string degree){
		switch(degree)//选择跳水难度
		{	case "2.4"://1 2.4 3-5缝隙
			SetHua(3,5);
			break;
			
		case "2.8"://2 2.8 4-6缝隙
			SetHua(4,6);
			break;
		case "3.5"://3 3.5 5-7缝隙
			SetHua(5,7);
			break;
		case "3.8"://4 3.8 6-7缝隙
			SetHua(6,7);
			break;
		case "4.1"://5 4.1 7-8缝隙
			SetHua(7,8);
			break;
		}
	}


	IEnumerator DivingRuning(int playerNum){
		print("playerNum in Diving : "+playerNum+"         divingDegree.count : "+GameHelp.divingDegree.Count);
		if(GameHelp.playMode=="single")
		{
			// Maps the five degrees to animator difficulty 0 to 4; Multiplay always uses the first
			// degree.
			switch(GameHelp.divingDegree[playerNum].ToString())//选择跳水难度
			{	case "2.4"://1 2.4 3-5缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",0);
				break;
				
			case "2.8"://2 2.8 4-6缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",1);
				break;
			case "3.5"://3 3.5 5-7缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",2);
				break;
			case "3.8"://4 3.8 6-7缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",3);
				break;
			case "4.1"://5 4.1 7-8缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",4);
				break;
			}
		}
		else{
			switch(GameHelp.divingDegree[0].ToString())//选择跳水难度
			{	case "2.4"://1 2.4 3-5缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",0);
				break;
				
			case "2.8"://2 2.8 4-6缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",1);
				break;
			case "3.5"://3 3.5 5-7缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",2);
				break;
			case "3.8"://4 3.8 6-7缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",3);
				break;
			case "4.1"://5 4.1 7-8缝隙
				curPlayer.gameObject.GetComponent<Animator>().SetInteger("difficult",4);
				break;
			}
		}
		curPlayer.gameObject.GetComponent<Animator>().SetBool("diving",true);
		if(userCamera!=null){
			userCamera.GetComponent<Animation>().Play("diving");
		}

		// Scoring waits for the length of the scene camera's dive clip minus 2 seconds.
		float divingTime=divingUI.sceneCamera.GetComponent<Animation>().GetClip("diving").length;
		print("overStandard : "+overStandard);
		// Example with degree 3.5 (hua1 5, hua2 7): an overStandard of 6 is the middle splash,
		// adding 2, so 5.5 is recorded. An overStandard of 4 gives the largest splash and records
		// 1.5.
		if(overStandard< hua1)
		{
			Debug.Log("最大水花");
			waterScore=-2;
			waterLevel=2;

		}
		else if(overStandard>=hua1&&overStandard<hua2){
			Debug.Log("中间水花");
			waterScore=2;
			waterLevel=1;
			
		}
		else if(overStandard>=hua2&&overStandard<=11){
			Debug.Log("最小水花");
			waterScore=4f;
			waterLevel=0;
			
		}
		yield return new WaitForSeconds(divingTime-2);
		divingUI.skipBt.SetActive(false);
		if(GameHelp.playMode=="single"){
			SetScore(playerNum,GameHelp.divingDegree[playerNum]+waterScore);
			print("GameHelp.divingDegree[playerNum] + waterScore  :"+GameHelp.divingDegree[playerNum]+waterScore);
			
		}
		// Every third Multiplay dive closes a set: round goes up and MultiplayCount resets. The
		// change prefab is created only when round becomes 1.
		if(GameHelp.playMode=="Multiplay"){
			
			SetScore(playerNum,GameHelp.divingDegree[0]+waterScore);
			
			mutliPlayerCard.GetComponent<MutliPlayerCard>().PlayerCardScore(playerNum);
			
			MultiplayCount++;
			if(MultiplayCount==3){
				round++;
				MultiplayCount=0;
				if(round==1){
					changeBR=Instantiate(changeBR_prefab)as GameObject;
				}

			}
		
		}

		// Fades the black overlay in over one second before the diver change is broadcast, then
		// fades it back out.
		divingUI.heimu.SetActive(true);
		TweenAlpha.Begin(divingUI.heimu,1,1);
		yield return new WaitForSeconds(1);

		if(mutliPlayerCard!=null){
			mutliPlayerCard.SetActive(false);
		}
		// DivingPlayer_M listens for Substitute_diving_M, which is sent for any mode other than
		// single.
		if(!isSkip){
			if(GameHelp.playMode=="single")
				Messenger.Broadcast("Substitute_diving_S");
			else
				Messenger.Broadcast("Substitute_diving_M");
					}
		yield return new WaitForSeconds(1);
		divingUI.heimu.GetComponent<TweenAlpha>().PlayReverse();
		Destroy(divingUI.heimu.GetComponent<TweenAlpha>(),1);
		yield return new WaitForSeconds(1);
		divingUI.heimu.SetActive(false);

	}

	/// <summary>
	/// Appends the score to one of five per-player lists chosen by mode; a playerNum outside 0 to 4
	/// is not recorded.
	/// </summary>
	public void SetScore(int playerNum,float score){
		print("playernum "+playerNum+"    float score : "+score);
		if(GameHelp.playMode=="single"){
		switch(playerNum){
		case 0 : GameHelp.singlePlayScore1.Add(score);break;
		case 1 : GameHelp.singlePlayScore2.Add(score);break;
		case 2 : GameHelp.singlePlayScore3.Add(score);break;
		case 3 : GameHelp.singlePlayScore4.Add(score);break;
		case 4 : GameHelp.singlePlayScore5.Add(score);break;
		}
	   }
		else{
			switch(playerNum){
			case 0 : GameHelp.MultiPlayScore1.Add(score);break;
			case 1 : GameHelp.MultiPlayScore2.Add(score);break;
			case 2 : GameHelp.MultiPlayScore3.Add(score);break;
			case 3 : GameHelp.MultiPlayScore4.Add(score);break;
			case 4 : GameHelp.MultiPlayScore5.Add(score);break;
			}
		}
	}
}
