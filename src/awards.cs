/*
 * Runs the single-player results screen. Start reads the saved GameData and picks prize strings by
 * GameHelp.eventDifficult. It spawns the character named by the first entry of singlePlayerName.
 * GameHelp.userIndex then sets the medal sprite, animation, sound and prize; 3 and 4 give no money
 * and the "fail" animation. Start then records the medal flags, starts the money count-up, saves
 * the new total and, when logged in, writes scores and difficulty-2 flags to PlayerPrefs before
 * pushing them.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class awards : MonoBehaviour {
	public UISprite model;
	public GameObject brainShowPrefab;
	public UILabel winnerNameLabel;
	public UILabel moneyLabel;
	public UILabel goldAward;
	public UILabel sliverAward;
	public UILabel bronzeAward;
	public UILabel goldAward1;
	public UILabel sliverAward1;
	public UILabel bronzeAward1;
	private string goldMoney;
	private string sliverMoney;
	private string bronzeMoney;
	public GameObject player_sdk;
	public GameObject player_ssx;
	public GameObject player_mmt;
	public GameObject player_ddh;
	public GameObject player_bj;
	private GameObject user;
	private GameData gd = new GameData ();
	/// <summary>
	/// Prize for this result, parsed from a prize string; 0 for userIndex 3 and 4.
	/// </summary>
	private int getMoney;
	/// <summary>
	/// Money saved before this result; AddMoney counts the label up from it to beforeMoney +
	/// getMoney.
	/// </summary>
	private int beforeMoney;
	public UILabel awardsWords;
	public AudioSource bgAS;
	public AudioSource moneyAS;
	public AudioSource winAS;
	private GameObject brainShowOverlay;
	
	void Start () {
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);

		// Only the difficulty-2 flags are cleared here. GetMedalNum may then set one of them, and
		// PushMedal sends exactly these _2 values.
		GameHelp.liftingGold_2 = 0;
		GameHelp.liftingSilver_2 = 0;
		GameHelp.liftingBronze_2 = 0;
		
		GameHelp.divingGold_2 = 0;
		GameHelp.divingSilver_2 = 0;
		GameHelp.divingBronze_2 = 0;
		
		GameHelp.runingGold_2 = 0;
		GameHelp.runingSilver_2 = 0;
		GameHelp.runingBronze_2 = 0;
		
		GameHelp.archeryGold_2 = 0;
		GameHelp.archerySilver_2 = 0;
		GameHelp.archeryBronze_2 = 0;
	
		AudioManager.instance.PlayPlayerAudio (bgAS);
		gd = XmlManager.XmlToObject("dd",typeof(GameData)) as GameData;
		beforeMoney = gd.Money;
		moneyLabel.text = gd.Money.ToString();
		// Prize strings keep a leading "$" for display; the amount is parsed later with
		// Substring(1), so "$2500" at difficulty 1 gives 2500.
		switch (GameHelp.eventDifficult)
		{
		case 0:
			goldMoney = "$700";
			sliverMoney = "$350";
			bronzeMoney = "$100";
			break;
		case 1:
			goldMoney = "$2500";
			sliverMoney = "$1000";
			bronzeMoney = "$700";
			break;
		case 2:
			goldMoney = "$5000";
			sliverMoney = "$2300";
			bronzeMoney = "$1400";
			break;
		}

		// The first entry of singlePlayerName picks which character prefab is spawned; later code
		// uses user, so it relies on one of these cases matching.
		switch (GameHelp.singlePlayerName [0]) {
		case "sdk":
			user = (GameObject)Instantiate (player_sdk);
			break;
		case "mmt":
			user = (GameObject)Instantiate (player_mmt);
			break;
		case "ssx":
			user = (GameObject)Instantiate (player_ssx);
			break;
		case "ddh":
			user = (GameObject)Instantiate (player_ddh);
			break;
		case "bj":
			user = (GameObject)Instantiate (player_bj);
			break;
		}

		user.transform.parent = this.transform;
		user.transform.localPosition = new Vector3 (298, -423, -241);
		user.transform.localScale = new Vector3 (7744, 7744, 7744);
		switch (GameHelp.userIndex) {
		case 0:
			model.spriteName = "jinpai";
			user.GetComponent<Animator> ().SetBool ("win", true);
			AudioManager.instance.PlayPlayerAudio (winAS);
			// Example: at difficulty 0 a gold result parses "$700" into getMoney 700.
			getMoney = int.Parse (goldMoney.Substring (1));
			awardsWords.text = Localization.Get ("awardWords1");
			break;
		case 1:
			model.spriteName = "yinpai";
			user.GetComponent<Animator> ().SetBool ("standby", true);
			AudioManager.instance.PlayPlayerAudio (winAS);
			getMoney = int.Parse (sliverMoney.Substring (1));
			awardsWords.text = Localization.Get ("awardWords2");
			break;
		case 2:
			model.spriteName = "tongpai";
			user.GetComponent<Animator> ().SetBool ("standby", true);
			AudioManager.instance.PlayPlayerAudio (winAS);
			getMoney = int.Parse (bronzeMoney.Substring (1));
			awardsWords.text = Localization.Get ("awardWords3");
			break;
		case 3:
			model.spriteName = "mupai";
			user.GetComponent<Animator> ().SetBool ("fail", true);
			getMoney = 0;
			awardsWords.text = Localization.Get ("awardWords4");
			break;
		case 4:
			model.spriteName = "mupai";
			user.GetComponent<Animator> ().SetBool ("fail", true);
			getMoney = 0;
			awardsWords.text = Localization.Get ("awardWords5");
			break;
		}

		// Chinese and TC append the prize amount to a localized caption in the base labels and
		// also set the winner name. English writes the bare amounts into the separate ...1 labels.
		// Any other language changes neither set.
		if(Localization.language == "Chinese" || Localization.language == "TC")
		{
			goldAward1.gameObject.SetActive(false);
			sliverAward1.gameObject.SetActive(false);
			bronzeAward1.gameObject.SetActive(false);
			goldAward.text = Localization.Get ("goldAward") + goldMoney;
			sliverAward.text = Localization.Get ("sliverAward") + sliverMoney;
			bronzeAward.text = Localization.Get ("bronzeAward") + bronzeMoney;
			winnerNameLabel.text = Localization.Get (GameHelp.singlePlayerName [0]);
			
		}

		if(Localization.language == "English")
		{
			goldAward1.text = goldMoney;
			sliverAward1.text = sliverMoney;
			bronzeAward1.text = bronzeMoney;
			goldAward1.gameObject.SetActive(true);
			sliverAward1.gameObject.SetActive(true);
			bronzeAward1.gameObject.SetActive(true);
		}

		// GetMedalNum runs before the save and the push, so their flags include this result.
		// AddMoney reads gd.Money in its first step, which runs inside StartCoroutine before the
		// next line changes gd.Money, so the count starts from the old total.
		GetMedalNum ();
		StartCoroutine (AddMoney ());
		gd.Money = beforeMoney + getMoney;
		// The new total is stored at once and does not wait for the count-up to finish.
		XmlManager.ObjectToXml("dd",gd,typeof(GameData));

		// Records the current event together with the medal sprite name chosen above.
		GameHelp.AddEventInfo (GameHelp.curEventSpriteName, model.spriteName); 

		if (GameKey.isLogin) {
			PushMedal ();
		}
	}
	//完成事件后获得的奖牌信息
	private void GetMedalNum()
	{
		// Sets to 1 the flag picked by difficulty, event type and medal; userIndex 3 or 4 sets
		// nothing. For example, difficulty 1, eventTypeIndex 2 and userIndex 0 set
		// GameHelp.runingGold_1. Flags are never cleared here.
		switch (GameHelp.eventDifficult) {
		case 0:
			switch (GameHelp.eventTypeIndex) {
			case 0:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.liftingGold_0 = 1;
					break;
				case 1:
					GameHelp.liftingSilver_0 = 1;
					break;
				case 2:
					GameHelp.liftingBronze_0 = 1;
					break;
				}
				break;
			case 1:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.divingGold_0 = 1;
					break;
				case 1:
					GameHelp.divingSilver_0 = 1;
					break;
				case 2:
					GameHelp.divingBronze_0 = 1;
					break;
				}
				break;
			case 2:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.runingGold_0 = 1;
					break;
				case 1:
					GameHelp.runingSilver_0 = 1;
					break;
				case 2:
					GameHelp.runingBronze_0 = 1;
					break;
				}
				break;
			case 3:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.archeryGold_0 = 1;
					break;
				case 1:
					GameHelp.archerySilver_0 = 1;
					break;
				case 2:
					GameHelp.archeryBronze_0 = 1;
					break;
				}
				break;
			}
			break;
		case 1:
			switch (GameHelp.eventTypeIndex) {
			case 0:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.liftingGold_1 = 1;
					break;
				case 1:
					GameHelp.liftingSilver_1 = 1;
					break;
				case 2:
					GameHelp.liftingBronze_1 = 1;
					break;
				}
				break;
			case 1:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.divingGold_1 = 1;
					break;
				case 1:
					GameHelp.divingSilver_1 = 1;
					break;
				case 2:
					GameHelp.divingBronze_1 = 1;
					break;
				}
				break;
			case 2:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.runingGold_1 = 1;
					break;
				case 1:
					GameHelp.runingSilver_1 = 1;
					break;
				case 2:
					GameHelp.runingBronze_1 = 1;
					break;
				}
				break;
			case 3:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.archeryGold_1 = 1;
					break;
				case 1:
					GameHelp.archerySilver_1 = 1;
					break;
				case 2:
					GameHelp.archeryBronze_1 = 1;
					break;
				}
				break;
			}
			break;
		case 2:
			switch (GameHelp.eventTypeIndex) {
			case 0:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.liftingGold_2 = 1;
					break;
				case 1:
					GameHelp.liftingSilver_2 = 1;
					break;
				case 2:
					GameHelp.liftingBronze_2 = 1;
					break;
				}
				break;
			case 1:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.divingGold_2 = 1;
					break;
				case 1:
					GameHelp.divingSilver_2 = 1;
					break;
				case 2:
					GameHelp.divingBronze_2 = 1;
					break;
				}
				break;
			case 2:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.runingGold_2 = 1;
					break;
				case 1:
					GameHelp.runingSilver_2 = 1;
					break;
				case 2:
					GameHelp.runingBronze_2 = 1;
					break;
				}
				break;
			case 3:
				switch (GameHelp.userIndex) {
				case 0:
					GameHelp.archeryGold_2 = 1;
					break;
				case 1:
					GameHelp.archerySilver_2 = 1;
					break;
				case 2:
					GameHelp.archeryBronze_2 = 1;
					break;
				}
				break;
			}
			break;
		}
	}
	private void PushMedal()
	{
		// Each event's score and its difficulty-2 medal flags are stored as strings in PlayerPrefs
		// before UserPush is called.
		PlayerPrefs.SetString("weightlifting", GameHelp.liftingScore.ToString());
		PlayerPrefs.SetString("weightlifting_gold", GameHelp.liftingGold_2.ToString());
		PlayerPrefs.SetString("weightlifting_silver", GameHelp.liftingSilver_2.ToString());
		PlayerPrefs.SetString("weightlifting_bronze", GameHelp.liftingBronze_2.ToString());
		
		PlayerPrefs.SetString("dive", GameHelp.divingScore.ToString());
		// The print calls only log the dive values just stored.
		print(PlayerPrefs.GetString("dive"));
		PlayerPrefs.SetString("dive_gold", GameHelp.divingGold_2.ToString());
		print(PlayerPrefs.GetString("dive_gold"));
		PlayerPrefs.SetString("dive_silver", GameHelp.divingSilver_2.ToString());
		print(PlayerPrefs.GetString("dive_silver"));
		PlayerPrefs.SetString("dive_bronze", GameHelp.divingBronze_2.ToString());
		print(PlayerPrefs.GetString("dive_bronze"));
		
		PlayerPrefs.SetString("running", GameHelp.runingScore.ToString());
		PlayerPrefs.SetString("running_gold", GameHelp.runingGold_2.ToString());
		PlayerPrefs.SetString("running_silver", GameHelp.runingSilver_2.ToString());
		PlayerPrefs.SetString("running_bronze", GameHelp.runingBronze_2.ToString());
		
		PlayerPrefs.SetString("archery", GameHelp.archeryScore.ToString());
		PlayerPrefs.SetString("archery_gold", GameHelp.archeryGold_2.ToString());
		PlayerPrefs.SetString("archery_silver", GameHelp.archerySilver_2.ToString());
		PlayerPrefs.SetString("archery_bronze", GameHelp.archeryBronze_2.ToString());

		PushDataManager.instance.UserPush ();

	}
	IEnumerator AddMoney()
	{
		// The money sound plays only for a medal result, userIndex below 3.
		if (GameHelp.userIndex < 3) {
						AudioManager.instance.PlayPlayerAudio (moneyAS);
				}
		int money = gd.Money;
		// Adds 10 per frame, so the last step can pass the target when the old total is not a
		// multiple of 10. From 95 with a 700 prize it ends showing 805. With a prize of 0 the loop
		// does not run.
		while (money< beforeMoney + getMoney) {
			money+=10;
			moneyLabel.text = money.ToString();
			yield return null;
		}
	}
	public void menu()
	{
		// Stores "sports" in loadlevelName, the same key PlayAgain reads as its scene name.
		PlayerPrefs.SetString ("loadlevelName", "sports");
		Application.LoadLevel ("gameLoading");

		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);

		// The shared single-player lists and the winner name are cleared so the next match starts
		// empty.
		GameHelp.singlePlayerName.Clear ();
		GameHelp.singlePlayScore1.Clear ();
		GameHelp.singlePlayScore2.Clear ();
		GameHelp.singlePlayScore3.Clear ();
		GameHelp.singlePlayScore4.Clear ();
		GameHelp.singlePlayScore5.Clear ();
		GameHelp.singlePlayScore.Clear ();
		GameHelp.WinnerName = string.Empty;

		// Resets the animator flags on the character spawned in Start; this needs user to have
		// been set there.
		user.GetComponent<Animator> ().SetBool ("win", false);
		user.GetComponent<Animator> ().SetBool ("fail", false);
		user.GetComponent<Animator> ().SetBool ("standby", false);

	}
	
	public void PlayAgain(){
		// Reloads the scene named by loadlevelName, then clears the same shared data as menu.
		Application.LoadLevel(PlayerPrefs.GetString("loadlevelName"));
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
		
		GameHelp.singlePlayerName.Clear ();
		GameHelp.singlePlayScore1.Clear ();
		GameHelp.singlePlayScore2.Clear ();
		GameHelp.singlePlayScore3.Clear ();
		GameHelp.singlePlayScore4.Clear ();
		GameHelp.singlePlayScore5.Clear ();
		GameHelp.singlePlayScore.Clear ();
		GameHelp.WinnerName = string.Empty;
		
		user.GetComponent<Animator> ().SetBool ("win", false);
		user.GetComponent<Animator> ().SetBool ("fail", false);
		user.GetComponent<Animator> ().SetBool ("standby", false);
	}
	
	public void BrainShow()
	{
		// Each call spawns a new overlay, and the field keeps only the latest one. Its return
		// button's click list is replaced so that it calls DestroyBrainShow.
		brainShowOverlay = (GameObject)Instantiate(brainShowPrefab);
		brainShowOverlay.transform.FindChild("Camera/Panel_left/returnButton").GetComponent<UIButton>().onClick.Clear();
		brainShowOverlay.transform.FindChild("Camera/Panel_left/returnButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(DestroyBrainShow));
	}
	
	public void DestroyBrainShow()
	{
		// The null check covers a call before any overlay was spawned.
		if(brainShowOverlay != null)
		{
			Destroy(brainShowOverlay);
		}
	}
}
