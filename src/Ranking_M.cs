/*
 * Builds the two-player results screen from GameHelp's per-round score arrays and sets
 * GameHelp.WinnerName. Start first collects each player's non-zero race times and sorts them so
 * the fastest sits at index 0. Init then instantiates the player header, one row per round and a
 * totals footer, choosing the layout by eventTypeIndex. Race rounds are shown as times through
 * RunTimer and decided by best time, while other events show raw scores and are decided by summed
 * totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ranking_M : MonoBehaviour {

	public GameObject seed_M;
	public GameObject playerInfo;
	public GameObject scorePrefab;
	public GameObject smPanel;
	public GameObject rootPanel;
	GameObject sm;
	GameObject pi;
	GameObject sp;
	/// <summary>
	/// Local positions of the round rows for eventTypeIndex 3; their count sets how many rounds
	/// that layout shows.
	/// </summary>
	public Vector3[] sm_sj;
	/// <summary>
	/// Row positions for every other event. Start also uses this length as the number of race
	/// rounds to scan.
	/// </summary>
	public Vector3[] sm_other;

	int m;
	int s;
	int ms;
	string time;
	List<float> player1RaceScore=new List<float>();
	List<float> player2RaceScore=new List<float>();

	/// <summary>
	/// A zero entry means no recorded time for that round, so it is left out. After sorting, index
	/// 0 is the best time: times 12.3, 0 and 11.8 give [11.8, 12.3]. Init depends on these lists,
	/// so it runs only after they are built.
	/// </summary>
	void Start () {


		if (GameHelp.eventTypeIndex == 2) {
			for(int i=0;i<sm_other.Length;i++)
			{
				if(GameHelp.MultiPlayScore1[i]!=0)
				{
					player1RaceScore.Add(GameHelp.MultiPlayScore1[i]);
				}
				if(GameHelp.MultiPlayScore2[i]!=0)
				{
					player2RaceScore.Add(GameHelp.MultiPlayScore2[i]);
				}
			}
			player1RaceScore.Sort();
			player2RaceScore.Sort();
		}
		
		Init ();
	}

	/// <summary>
	/// Uses the same name keys as the single-player row, but sets the portrait sprites used on the
	/// two-player screen. An unknown name leaves both the icon and the label unchanged.
	/// </summary>
	public void SetIcon (string playerName, UISprite playerIcon, UILabel pName) {
		switch (playerName) {
		case "sdk":
			pName.text=Localization.Get("sdk");
			playerIcon.spriteName = "heishandiankong";
			break;
		case "ssx":
			pName.text=Localization.Get("ssx");
			playerIcon.spriteName = "heishensuan";
			break;
		case "bj":
			pName.text=Localization.Get("bj");
			playerIcon.spriteName = "heibajun";
			break;
		case "mmt":
			pName.text=Localization.Get("mmt");
			playerIcon.spriteName = "heimiaomiao";
			break;
		case "ddh":
			pName.text=Localization.Get("ddh");
			playerIcon.spriteName = "heidoudou";
			break;
		}
	}
	void Init () {
		float totalScore1=0;
		float totalScore2=0;
		// The child paths "Player1", "Player1/Label", "Player2" and "Player2/Label" must exist in
		// the playerInfo prefab, or GetComponent is called on a missing child.
		pi = (GameObject)Instantiate (playerInfo);
		UISprite player1Icon=pi.transform.FindChild ("Player1").GetComponent<UISprite> ();
		UILabel player1Name = pi.transform.FindChild ("Player1/Label").GetComponent<UILabel>();
		UISprite player2Icon=pi.transform.FindChild ("Player2").GetComponent<UISprite>();
		UILabel player2Name = pi.transform.FindChild ("Player2/Label").GetComponent<UILabel>();
		SetIcon (GameHelp.MultiPlayName [0], player1Icon, player1Name);
		SetIcon (GameHelp.MultiPlayName [1], player2Icon, player2Name);
		sp=(GameObject)Instantiate(scorePrefab);
		if (GameHelp.eventTypeIndex == 3) {
			pi.transform.parent = rootPanel.transform;
			pi.transform.localPosition = new Vector3 (0, 80, 0);
			pi.transform.localScale = new Vector3 (1, 1, 1);
			// Every round, zero or not, is added to the totals here, and a zero is shown as "0"
			// rather than "x".
			for(int i=0;i<sm_sj.Length;i++)
			{
				sm = (GameObject)Instantiate (seed_M);
				sm.transform.parent = smPanel.transform;
				sm.transform.localPosition = sm_sj [i];
				sm.transform.localScale = new Vector3 (1, 1, 1);
				// Only indices 0 to 4 get a "ROUND n" caption; any further rows keep the prefab's
				// label text.
				switch(i)
				{
				case 0:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 1";
					break;
				case 1:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 2";
					break;
				case 2:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 3";
					break;
				case 3:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 4";
					break;
				case 4:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 5";
					break;
				default:
					break;
				}

					sm.transform.FindChild ("Score 1").GetComponent<UILabel>().text = GameHelp.MultiPlayScore1 [i].ToString();

			
					sm.transform.FindChild ("Score 2").GetComponent<UILabel>().text = GameHelp.MultiPlayScore2 [i].ToString();


						totalScore1 += GameHelp.MultiPlayScore1 [i];
						totalScore2 += GameHelp.MultiPlayScore2 [i];

				
			}
			sp.transform.parent=rootPanel.transform;
			sp.transform.localPosition=new Vector3(0,-102,0);
			sp.transform.localScale=new Vector3(1,1,1);
		}
		else
		{
			pi.transform.parent = rootPanel.transform;
			pi.transform.localPosition = new Vector3 (0, 0, 0);
			pi.transform.localScale = new Vector3 (1, 1, 1);
			for(int i=0;i<sm_other.Length;i++)
			{
				sm = (GameObject)Instantiate (seed_M);
				sm.transform.parent = smPanel.transform;
				sm.transform.localPosition = sm_other [i];
				sm.transform.localScale = new Vector3 (1, 1, 1);
				switch(i)
				{
				case 0:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 1";
					break;
				case 1:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 2";
					break;
				case 2:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 3";
					break;
				case 3:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 4";
					break;
				case 4:
					sm.transform.FindChild("Label").GetComponent<UILabel>().text="ROUND 5";
					break;
				default:
					break;
				}
				// Race rows show formatted times. A zero is shown as "x" because it means no time
				// was recorded.
				if(GameHelp.eventTypeIndex==2)
				{
						if(GameHelp.MultiPlayScore1 [i]!=0)
						{
							sm.transform.FindChild ("Score 1").GetComponent<UILabel>().text = RunTimer(GameHelp.MultiPlayScore1[i]);
						}
					    else
						{
							sm.transform.FindChild ("Score 1").GetComponent<UILabel>().text = "x";
						}
				
					if(GameHelp.MultiPlayScore2 [i]!=0)
					{
						sm.transform.FindChild ("Score 2").GetComponent<UILabel>().text = RunTimer(GameHelp.MultiPlayScore2[i]);
					}
					else
					{
						sm.transform.FindChild("Score 2").GetComponent<UILabel>().text = "x";
					}
				// Highlights each player's best time in yellow. Two rounds with the same best time
				// are both highlighted. A zero never matches, because the sorted list holds only
				// non-zero times.
				if(player1RaceScore.Count > 0 &&player1RaceScore[0]==GameHelp.MultiPlayScore1[i])
				{
					sm.transform.FindChild ("Score 1").GetComponent<UILabel>().color = new Color(255/255f,241/255f,0/255f,255/255f);
				}
				if(player2RaceScore.Count > 0 && player2RaceScore[0]==GameHelp.MultiPlayScore2[i])
				{
					sm.transform.FindChild ("Score 2").GetComponent<UILabel>().color = new Color(255/255f,241/255f,0/255f,255/255f);
				}
				}
				else
				{
					// A zero is shown as "x" here but still adds nothing to the total.
					if(GameHelp.MultiPlayScore1 [i]==0)
					{
						sm.transform.FindChild ("Score 1").GetComponent<UILabel>().text = "x";
					}
					else
					{
						sm.transform.FindChild ("Score 1").GetComponent<UILabel>().text = GameHelp.MultiPlayScore1 [i].ToString();
					}
					if(GameHelp.MultiPlayScore2 [i]==0)
					{
						sm.transform.FindChild ("Score 2").GetComponent<UILabel>().text = "x";
					}
					else
					{
						sm.transform.FindChild ("Score 2").GetComponent<UILabel>().text = GameHelp.MultiPlayScore2 [i].ToString();
					}
					totalScore1 += GameHelp.MultiPlayScore1 [i];
					totalScore2 += GameHelp.MultiPlayScore2 [i];
				}
				
			}
			sp.transform.parent=rootPanel.transform;
			sp.transform.localPosition=new Vector3(0,0,0);
			sp.transform.localScale=new Vector3(1,1,1);
		}

		// In a race the lower best time wins, and a tie goes to player 1. A player with no times
		// loses to one who has any. When neither player has a time, player 1 is named winner.
		if (GameHelp.eventTypeIndex == 2) {
			if(player1RaceScore.Count > 0)
			sp.transform.FindChild ("Sprite_bottom/player1Score").GetComponent<UILabel> ().text = RunTimer(player1RaceScore[0]);
			if(player2RaceScore.Count > 0)
			sp.transform.FindChild ("Sprite_bottom 1/player2Score").GetComponent<UILabel> ().text = RunTimer(player2RaceScore[0]);
			//命名赛跑速度快的获胜
			if(player1RaceScore.Count > 0 && player2RaceScore.Count > 0)
			{
				GameHelp.WinnerName =(player1RaceScore[0] <= player2RaceScore[0])? GameHelp.MultiPlayName [0] : GameHelp.MultiPlayName [1];
				
			}
			if(player1RaceScore.Count==0 && player2RaceScore.Count>0)
			{
				GameHelp.WinnerName = GameHelp.MultiPlayName [1];
			}
			if(player1RaceScore.Count >0 && player2RaceScore.Count==0)
			{
				GameHelp.WinnerName = GameHelp.MultiPlayName [0];
			}
			if(player1RaceScore.Count ==0 && player2RaceScore.Count==0)
			{
				GameHelp.WinnerName = GameHelp.MultiPlayName [0];
			}
		} else {
			sp.transform.FindChild ("Sprite_bottom/player1Score").GetComponent<UILabel> ().text = totalScore1.ToString ();
			sp.transform.FindChild ("Sprite_bottom 1/player2Score").GetComponent<UILabel> ().text = totalScore2.ToString ();
			// The higher total wins, and a tie goes to player 1.
			GameHelp.WinnerName = (totalScore1 >= totalScore2) ? GameHelp.MultiPlayName [0] : GameHelp.MultiPlayName [1];
		}
	}
	/// <summary>
	/// Formats seconds as minutes:seconds:hundredths, padding each part below 10 with a leading
	/// zero. For 65.5, m is 1, s is 5 and ms is 6550 % 100 = 50, giving "01:05:50". Minutes are
	/// taken modulo an hour, so 3700 seconds shows as "01:40:00". Results pass through the shared
	/// fields m, s, ms and time, which keep the last call's values.
	/// </summary>
	string RunTimer(float totalTime)
	{
		m= (int)(totalTime%3600/60);
		s = (int)(totalTime % 60);
		ms = (int)((totalTime * 100 % 100));
		if (m < 10) {
			if(s < 10 )
			{		
				if(ms < 10)
				{
					time = "0" + m + ":0" + s+":0"+ms;
				}
				else
				{
					time = "0" + m + ":0" + s+":"+ms;
				}
					
			}
			else
			{
				if(ms < 10 )
				{		
					time = "0" + m + ":" + s+":0"+ms;
				}
				else
				{		
					time = "0" + m + ":" + s+":"+ms;
				}
			}
		}
		else
		{
			if(s < 10 )
			{		
				if(ms < 10)
				{		
					time = m + ":0" + s+":0"+ms;
				}
				else
				{		
					time = m + ":0" + s+":"+ms;
				}
				
			}
			else
			{
				if(ms < 10 )
				{		
					time = m + ":" + s+":0"+ms;
				}
				else
				{		
					time = m + ":" + s+":"+ms;
				}
			}
		}
		return time;
	
	}
}
