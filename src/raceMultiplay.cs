/*
 * Runs a turn-based multiplayer race in which each chosen runner takes rounds in turn under one
 * shared camera. Start maps GameHelp.MultiPlayName to runner slots, IsStart begins each attempt
 * through raceManager, and ChangePlayer advances the turn. After the last player's turn the
 * ranking screen opens, and its Next button leads to the awards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class raceMultiplay : MonoBehaviour {
	public raceAnimator[] player;
	public Animation[] playerAnimation;
	public raceManager RM;
	private raceAnimator curPlayer;
	private raceAnimator ra;
	/// <summary>
	/// Slot indices in player for the participants, in MultiPlayName order. A name with no runner
	/// of that GameObject name is skipped, and two runners sharing a name would both be added.
	/// </summary>
	public List<int> MultiIndex = new List<int> ();
	public int playerNum;
	public int playerRound;
	public GameObject userCameraPrefab;
	public GameObject userCamera;

	int[] min = new int[4];
	int[] max = new int[4];
	public GameObject phb_M;
	GameObject ranking;

	public GameObject mutliPlayerCard_prefab;
	public GameObject mutliPlayerCard;
	public Transform playerCardParent;

	public GameObject changeBrPrefab;
	GameObject changeBr;

	public GameObject awards_M;

	public Transform roundNumParent;
	public GameObject roundNumPrafab;
	GameObject roundNum;

	void Start() {
		
		for (int i = 0; i < GameHelp.MultiPlayName.Count; i++) {

			for (int j=0; j<player.Length; j++) {

				if( GameHelp.MultiPlayName[i] == player[j].gameObject.name) {
					MultiIndex.Add (j);
				}
			}

		}


		// All runners start hidden with the run animation frozen at speed 0; only the current
		// runner is then shown.
		for (int i = 0; i < player.Length; i++) {
			player[i].gameObject.SetActive(false);
			playerAnimation[i]["run"].speed = 0f;
		}

		curPlayer = player [MultiIndex [0]];
		curPlayer.gameObject.SetActive(true);

		if(userCamera==null){
			userCamera = (GameObject)Instantiate (userCameraPrefab);
			userCamera.transform.parent = curPlayer.transform;
			userCamera.transform.localPosition = Vector3.zero;

		}

	}

	/// <summary>
	/// Reuses the player card and camera if they already exist. Points every runner's look-at
	/// target at the camera's Camera01 child before handing the current slot to raceManager.
	/// </summary>
	public void IsStart()
	{
		if(AudioManager.instance.bgAudioSource.isPlaying)
		{
			AudioManager.instance.bgAudioSource.Stop();
		}



		Debug.Log (MultiIndex[playerNum]+"      "+player[MultiIndex[playerNum]].gameObject.name+"     playerNum : "+playerNum);

		if (mutliPlayerCard == null) {
						mutliPlayerCard = (GameObject)Instantiate (mutliPlayerCard_prefab);
			mutliPlayerCard.transform.parent = playerCardParent;
			mutliPlayerCard.transform.localPosition = new Vector3(720,-5,0);
			mutliPlayerCard.transform.localScale = new Vector3(1,1,1);
		}
		else
		{
			mutliPlayerCard.SetActive(true);
		}

		if (userCamera != null) {
			userCamera.GetComponent<TweenRotation>().enabled = false;
			userCamera.transform.localRotation = Quaternion.Euler (Vector3.zero);
			for(int i=0;i<player.Length;i++){
				for(int j=0;j<curPlayer.expression.GetComponent<ExpressinManager>().ep.Length;j++){
					player[i].expression.GetComponent<SmoothLookAt>().target=userCamera.transform.FindChild("Camera01");
				}
			}
				}
		RM.IsStart(MultiIndex[playerNum],player,min,max);
		StartCoroutine("RoundShow");
	}

	/// <summary>
	/// The null check stops a second banner from starting while one is still on screen. The banner
	/// scales up over 0.5 s, stays about 2 s, shrinks for 1 s and is then destroyed.
	/// </summary>
	IEnumerator RoundShow(){
		if(roundNum==null)
		{
			roundNum=(GameObject)Instantiate(roundNumPrafab);
			roundNum.transform.parent=roundNumParent;
			roundNum.transform.localPosition=Vector3.zero;
			roundNum.transform.localScale=Vector3.zero;
			TweenScale.Begin(roundNum,0.5f,Vector3.one);
			roundNum.GetComponent<RoundTip>().Round(playerRound+1);
			yield return new WaitForSeconds(2);
			roundNum.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(1);
			DestroyImmediate(roundNum);
		}
	}

	/// <summary>
	/// playerRound is not advanced here. Once it has reached 3, the turn passes to the next player.
	/// After the last player, both counters reset to 0 and Ranking runs, while the current runner
	/// stays active.
	/// </summary>
	public void ChangePlayer() {
		if (curPlayer.GetComponent<raceAnimator>().effects != null) {
			DestroyImmediate (curPlayer.GetComponent<raceAnimator>().effects);
		}
		if (playerRound == 3) {
			RM.startButton_M.SetActive(true);
			print (playerNum+"    "+MultiIndex.Count);
			playerNum++;
			if (playerNum > MultiIndex.Count-1) {

				playerNum = 0;
				playerRound = 0;
				Ranking();
				return;
			}		

			if(changeBr==null){
					changeBr=(GameObject)Instantiate(changeBrPrefab);
			}

			playerRound = 0;
		
		}
		curPlayer.gameObject.SetActive(false);
		curPlayer = player[MultiIndex[playerNum]];
		curPlayer.gameObject.SetActive(true);


		if(userCamera!=null){
			userCamera.transform.parent=curPlayer.transform;
			userCamera.transform.localPosition=Vector3.zero;
		}
		RM.failStartNum = 0;
	}

	/// <summary>
	/// Hides the parent of the signal display and creates the ranking screen once, wiring its Next
	/// button to ShowAwards.
	/// </summary>
	void Ranking() {
		ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
		Debug.Log ("排行榜");
		if (ranking == null) {
			ranking = (GameObject)Instantiate (phb_M);
			ranking.transform.FindChild ("Camera/Panel_BR/NextButton").GetComponent<UIButton>().onClick.Add (new EventDelegate (ShowAwards));
						
			}
		}

	/// <summary>
	/// Destroying the ranking screen here lets Ranking create a fresh one the next time it runs.
	/// </summary>
	void ShowAwards()
	{
		if(AudioManager.instance.otherAudioSource.isPlaying)
		{
			AudioManager.instance.otherAudioSource.Stop();
		}
		Instantiate (awards_M);
		if (ranking != null) Destroy (ranking);
	}
}
