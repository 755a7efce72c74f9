/*
 * Sets up a single-player race against computer runners. The user's runner is moved into slot 0,
 * and a camera slowly orbits it until IsStart. Each opponent gets a minimum and maximum drawn from
 * a difficulty table through a shuffled seed, and IsStart hands these ranges to raceManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class raceSingle : MonoBehaviour {
	public raceAnimator[] players;
	public Animation[] playerAnimation=new Animation[5];
	private GameObject singleUser;
	private GameObject[] NpcPlayers;
	public int rounds;
	public int playerCount;
	public int playerNum=0;

	public int[] randomSeed=new int[4];
	public int[] minRandom=new int[4];
	public int[] maxRandom=new int[4];

	public GameObject paihangbang;
	private raceAnimator curPlayer;
	public raceManager RM;
	public GameObject userCameraPrefab;
	public GameObject userCamera;

	/// <summary>
	/// Never assigned here, so it stays 0, which is the slot the swap in Awake fills with the
	/// user's runner.
	/// </summary>
	private int userId;
	private List<int> NpcId;
	private List<int> NpcAtt;

	void Awake()
	{
		NpcId=new List<int>();
		randomSeed=GameHelp.MixArray(GameHelp.seed,typeof(int)) as int[];

		// Swaps the runner named in the saved game data into slot 0, moving its Animation with it
		// so both arrays stay aligned by index.
		for(int i=0;i<players.Length;i++)
		{	
			if(players[i].gameObject.name==XmlManager.XmlToObject("dd",typeof(GameData)).UserName&&i!=0)
			{
				raceAnimator temp=players[0];
				Animation tempAni=playerAnimation[0];
				players[0]=players[i];
				playerAnimation[0]=playerAnimation[i];
				players[i]=temp;
				playerAnimation[i]=tempAni;
			}



		}

		for (int i = 0; i < players.Length; i++) {
			playerAnimation[i]["run"].speed = 0f;
		}



		curPlayer = players [userId];
		if(userCamera==null){
			userCamera = (GameObject)Instantiate (userCameraPrefab);
			userCamera.transform.parent = curPlayer.transform;
			userCamera.transform.localPosition = Vector3.zero;
			userCamera.transform.localRotation=Quaternion.Euler(Vector3.zero);
			StartCoroutine("CameraRotate");
		}
	}

	void Start() {
		for(int i=0;i<players.Length;i++){
			for(int j=0;j<curPlayer.expression.GetComponent<ExpressinManager>().ep.Length;j++){
				players[i].expression.GetComponent<SmoothLookAt>().target=userCamera.transform.FindChild("Camera01");
			}
		}
		// playerNum runs from 1 to 4 here, so SelectDifficult fills indices 0 to 3.
		for (int j = 0; j < 4; j++) {
			  playerNum++;
			SelectDifficult();
			
		}


	}

	/// <summary>
	/// Turns the camera at 6 degrees per second about the vertical axis until the camera is
	/// destroyed or IsStart stops this coroutine.
	/// </summary>
	IEnumerator CameraRotate(){
		while(userCamera!=null){
			userCamera.transform.Rotate(-Vector3.up*Time.deltaTime*6);
			yield return null;
		}
	}

	public void IsStart()
	{
		StopCoroutine("CameraRotate");
		if(AudioManager.instance.bgAudioSource.isPlaying)
		{
			AudioManager.instance.bgAudioSource.Stop();
		}

		if (userCamera != null) {
			userCamera.GetComponent<TweenRotation>().enabled = false;
			userCamera.transform.localRotation = Quaternion.Euler (Vector3.zero);
		}
		RM.IsStart(userId,players,minRandom,maxRandom);

	
	}
	/// <summary>
	/// A seed value k reads the pair at 2k-2 and 2k-1, so seed 3 gives indices 4 and 5. Seed values
	/// must be at least 1, because 0 gives a negative index. An unknown difficulty leaves that
	/// range at 0.
	/// </summary>
	public void SelectDifficult(){

		switch (GameHelp.eventDifficult) {
		case 0:
			minRandom[playerNum-1] = GameHelp.lower[randomSeed[playerNum - 1] * 2 - 2];
			maxRandom[playerNum-1] = GameHelp.lower[randomSeed[playerNum - 1] * 2 - 1];
			break;
		case 1:
			minRandom[playerNum-1] = GameHelp.medium[randomSeed[playerNum - 1] * 2 - 2];
			maxRandom[playerNum-1] = GameHelp.medium[randomSeed[playerNum - 1] * 2 - 1];
			break;
		case 2:
			minRandom[playerNum-1] = GameHelp.senior[randomSeed[playerNum - 1] * 2 - 2];
			maxRandom[playerNum-1] = GameHelp.senior[randomSeed[playerNum - 1] * 2 - 1];
			break;
		default:
			break;
		}
	}
}
