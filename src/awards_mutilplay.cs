/*
 * Shows the multiplayer winner. Start uses the number of names in GameHelp.MultiPlayName (2 to 5)
 * to decide how many score lists to sum into totals. FirstPlayer then labels and spawns the
 * character named by GameHelp.WinnerName, with a win animation and sound. Any other count leaves
 * only the background audio playing. menu and PlayAgain load a scene and clear shared match data,
 * and BrainShow opens an overlay that its return button closes.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class awards_mutilplay : MonoBehaviour {

	public UILabel winLabel;
	private List<float> totals = new List<float>();
	private List<float> abcd = new List<float>();
	private float total;
	private int[] tt;
	public GameObject brainShowPrefab;
	public GameObject player_sdk;
	public GameObject player_ssx;
	public GameObject player_mmt;
	public GameObject player_ddh;
	public GameObject player_bj;
	private GameObject user;
	public AudioSource bgAS;
	public AudioSource winAS;
	private GameObject brainShowOverlay;
	
	void Start () {

		AudioManager.instance.PlayPlayerAudio (bgAS);

		switch (GameHelp.MultiPlayName.Count) {
		case 2:
			TotalScore(GameHelp.MultiPlayScore1);
			TotalScore(GameHelp.MultiPlayScore2);
			FirstPlayer();
			break;
		case 3:
			TotalScore(GameHelp.MultiPlayScore1);
			TotalScore(GameHelp.MultiPlayScore2);
			TotalScore(GameHelp.MultiPlayScore3);
			FirstPlayer();
			break;
		case 4:
			TotalScore(GameHelp.MultiPlayScore1);
			TotalScore(GameHelp.MultiPlayScore2);
			TotalScore(GameHelp.MultiPlayScore3);
			TotalScore(GameHelp.MultiPlayScore4);
			FirstPlayer();
			break;
		case 5:
			TotalScore(GameHelp.MultiPlayScore1);
			TotalScore(GameHelp.MultiPlayScore2);
			TotalScore(GameHelp.MultiPlayScore3);
			TotalScore(GameHelp.MultiPlayScore4);
			TotalScore(GameHelp.MultiPlayScore5);
			FirstPlayer();

			break;
		}
	}

	/// <summary>
	/// Appends one player's summed score to totals, so totals follows MultiPlayScore1..N order.
	/// </summary>
	private void TotalScore(List<float> score)
	{
		// total is a field, so it is reset on every call; an empty list adds 0 to totals.
		total = 0;
		for (int i = 0; i < score.Count; i++) {
			total+=score[i];
		}
		totals.Add (total);
	}

	private void FirstPlayer()
	{
		// The winner shown comes from GameHelp.WinnerName, not from the summed totals.
		ChangeName (GameHelp.WinnerName, winLabel);
	}
	
	public void menu()
	{
		// Stores "sports" in loadlevelName, the same key PlayAgain reads as its scene name.
		PlayerPrefs.SetString ("loadlevelName", "sports");
		Application.LoadLevel ("gameLoading");
		
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
		
		// menu clears the multiplayer names and scores and also the single-player lists, so no
		// data from either mode carries into the next match.
		GameHelp.MultiPlayName.Clear ();
		GameHelp.MultiPlayScore1.Clear ();
		GameHelp.MultiPlayScore2.Clear ();
		GameHelp.MultiPlayScore3.Clear ();
		GameHelp.MultiPlayScore4.Clear ();
		GameHelp.MultiPlayScore5.Clear ();
		GameHelp.singlePlayerName.Clear ();
		GameHelp.singlePlayScore1.Clear ();
		GameHelp.singlePlayScore2.Clear ();
		GameHelp.singlePlayScore3.Clear ();
		GameHelp.singlePlayScore4.Clear ();
		GameHelp.singlePlayScore5.Clear ();
		GameHelp.singlePlayScore.Clear ();
		GameHelp.WinnerName = string.Empty;
	}
	
	public void PlayAgain(){
		Application.LoadLevel(PlayerPrefs.GetString("loadlevelName"));
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
		
		// Unlike menu, this keeps MultiPlayName and the single-player lists, so the same players
		// stay set for the reloaded scene.
		GameHelp.MultiPlayScore1.Clear ();
		GameHelp.MultiPlayScore2.Clear ();
		GameHelp.MultiPlayScore3.Clear ();
		GameHelp.MultiPlayScore4.Clear ();
		GameHelp.MultiPlayScore5.Clear ();
		GameHelp.WinnerName = string.Empty;
	}
	
	public void BrainShow()
	{
		brainShowOverlay = (GameObject)Instantiate(brainShowPrefab);
		// Clearing first leaves DestroyBrainShow as the return button's only click handler.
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

	private void ChangeName (string PlayerName, UILabel nameLabel)
	{
		// Each known name sets the localized label and picks the matching prefab; with an unknown
		// name, user keeps its earlier value.
		switch (PlayerName) {
		case "sdk":
			nameLabel.text = Localization.Get("sdk");
			user = (GameObject)Instantiate(player_sdk);
			break;
		case "mmt":
			nameLabel.text = Localization.Get("mmt");
			user = (GameObject)Instantiate (player_mmt);
			break;
		case "ssx":
			nameLabel.text = Localization.Get("ssx");
			user = (GameObject)Instantiate (player_ssx);
			break;
		case "ddh":
			nameLabel.text = Localization.Get("ddh");
			user = (GameObject)Instantiate (player_ddh);
			break;
		case "bj":
			nameLabel.text = Localization.Get("bj");
			user = (GameObject)Instantiate (player_bj);
			break;
		} 
		// The character goes under the child "Camera 1" at a fixed local position and scale, then
		// gets the win sound and animation.
		user.transform.parent = this.transform.FindChild ("Camera 1");
		user.transform.localPosition = new Vector3 (298, -423, -241);
		user.transform.localScale = new Vector3 (7744, 7744, 7744);
		AudioManager.instance.PlayPlayerAudio (winAS);
		user.GetComponent<Animator> ().SetBool ("win", true);
	}

}
