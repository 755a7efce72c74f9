using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Results screen for one round: builds five rows, orders them by score (or by time for event type
/// 2), slides them into RankingPos and records the winner.
/// </summary>
public class rankings : MonoBehaviour
{        
   public Transform seedParent;
   public GameObject rankSeed;

    public RankSeed[] rs=new RankSeed[5];

   public GameObject[] peopleRanking = new GameObject[5];
   public Vector3[] RankingPos = new Vector3[5];
   private int[] scoreArray = new int[5];
   private int[] scoreIndex;
   public UISprite eventSprite;
   public UILabel curEventName;
        int m;
        int s;
        int ms;
        string time;

   void Start()
   {
       SetRankSeed();
       eventSprite.spriteName = GameHelp.curEventSpriteName;
       curEventName.text = GameHelp.curEventName;
   }


   /// <summary>
   /// Row i always belongs to competitor i, so singlePlayerName, the score fields and scoreTotal
   /// share one index until the sort.
   /// </summary>
   void SetRankSeed()
   {
       float[] scoreTotal = new float[5];
       for (int i = 0; i < peopleRanking.Length; i++)
       {
           peopleRanking[i] = Instantiate(rankSeed) as GameObject;
           peopleRanking[i].transform.parent = seedParent;
           // Rows start off to the right, and the tween later moves them in to their rank slot.
           peopleRanking[i].transform.localPosition = new Vector3(1800, 0, 0);
           peopleRanking[i].transform.localScale = Vector3.one;
           rs[i] = peopleRanking[i].GetComponent<RankSeed>();
           rs[i].SetIcon(GameHelp.singlePlayerName[i]);
           if (GameHelp.eventTypeIndex != 2)
           {
               switch (i)
               {
                   case 0:
                       rs[i].Init(GameHelp.singlePlayScore1);
                       break;
                   case 1:
                       rs[i].Init(GameHelp.singlePlayScore2);
                       break;
                   case 2:
                       rs[i].Init(GameHelp.singlePlayScore3);
                       break;
                   case 3:
                       rs[i].Init(GameHelp.singlePlayScore4);
                       break;
                   case 4:
                       rs[i].Init(GameHelp.singlePlayScore5);
                       break;
               }
               // Non-time events read the total back from the row's own label after Init, so
               // float.Parse throws if that label holds text that isn't a number.
               if (GameHelp.eventTypeIndex == 3)
               {
                   scoreTotal[i] = float.Parse(rs[i].archery[5].text);
               }
               else
               {
                   scoreTotal[i] = float.Parse(rs[i].lift[3].text);
               }
           }
           else
           {
               // Event type 2 keeps raw seconds for sorting and shows only the formatted time.
               rs[i].Init(RunTimer(GameHelp.singlePlayScore[i]));
               scoreTotal[i] = GameHelp.singlePlayScore[i];
           }
       }

       Paixu(scoreTotal);
    }

    /// <summary>
    /// Bubble sort that swaps rows in step with values: ascending for time (lowest wins),
    /// descending otherwise. Values that are equal are never swapped, so ties keep entry order.
    /// </summary>
    public void Paixu(float[] scoreTotal)
    {
        float tempScore = 0;
        GameObject tempRow;
        float[] sortedScores = new float[scoreTotal.Length];
        float[] oldScores = new float[scoreTotal.Length];
        for (int i = 0; i < sortedScores.Length; i++)
        {
            sortedScores[i] = scoreTotal[i];
            oldScores[i] = scoreTotal[i];
        }
        if (GameHelp.eventTypeIndex == 2)
        {
            for (int i = 0; i < sortedScores.Length - 1; i++)
            {
                for (int j = 0; j < sortedScores.Length - 1 - i; j++)
                {
                    if (sortedScores[j] > sortedScores[j + 1])
                    {
                        tempScore = sortedScores[j + 1];
                        sortedScores[j + 1] = sortedScores[j];
                        sortedScores[j] = tempScore;
                        tempRow = peopleRanking[j + 1];
                        peopleRanking[j + 1] = peopleRanking[j];
                        peopleRanking[j] = tempRow;
                    }
                }
            }
            // Only the time event tints the winner's score; the RGB values are given in 0–255 and
            // divided to Unity's 0–1 range.
            peopleRanking[0].GetComponent<RankSeed>().ScoreLabel.color = new Color(255f/255, 241f/255, 0/255, 1);
        }
        else
        {
            for (int i = 0; i < sortedScores.Length - 1; i++)
            {
                for (int j = 0; j < sortedScores.Length - 1 - i; j++)
                {
                    if (sortedScores[j] < sortedScores[j + 1])
                    {
                        tempScore = sortedScores[j + 1];
                        sortedScores[j + 1] = sortedScores[j];
                        sortedScores[j] = tempScore;
                        tempRow = peopleRanking[j + 1];
                        peopleRanking[j + 1] = peopleRanking[j];
                        peopleRanking[j] = tempRow;
                    }
                }
            }
        }
        //此处初始化目标值
        for (int i = 0; i < sortedScores.Length; i++)
        {
            // Targets must be set before AnimationRank plays the tweens, or rows would slide to
            // stale positions.
            peopleRanking[i].GetComponent<TweenPosition>().to = RankingPos[i];
        }

        scoreIndex = new int[sortedScores.Length];
        for (int i = 0; i < sortedScores.Length; i++)
        {
            // IndexOf returns the first match, so tied scores all map to the same original index.
            scoreIndex[i] = System.Array.IndexOf(oldScores, sortedScores[i]);
        }

        StartCoroutine(AnimationRank());
        string numLetter = peopleRanking[0].name.Substring(6);
        for (int i = 0; i < sortedScores.Length; i++)
        {
            // With ties, the last competitor holding the top value becomes WinnerName.
            if (oldScores[i] == sortedScores[0])
            {
                GameHelp.WinnerName = GameHelp.singlePlayerName[i];
            }
        }
        // In single-player the player is entry 0; userIndex is its rank position, e.g. scores
        // {5,9,7,3,1} sorted {9,7,5,3,1} give userIndex 2. On a tie it ends as the last position
        // with that value.
        if (GameHelp.playMode == "single")
        {
            for (int i = 0; i < sortedScores.Length; i++)
            {
                if (oldScores[0] == sortedScores[i])
                {
                    GameHelp.userIndex = i;
                    switch (GameHelp.eventTypeIndex)
                    {

                        case 0:
                            GameHelp.liftingScore = sortedScores[i];
                            break;
                        case 1:
                            GameHelp.divingScore = sortedScores[i];
                            break;
                        case 2:
                            GameHelp.runingScore = sortedScores[i];
                            break;
                        case 3:
                            GameHelp.archeryScore = sortedScores[i];
                            break;
                    }
                }
            }
        }
    }

    IEnumerator AnimationRank()
    {
        // Rows enter one by one, half a second apart; five rows take about 2.5 s.
        for (int i = 0; i < scoreArray.Length; i++)
        {
            peopleRanking[i].GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss:cc with two-digit fields, e.g. 75.34 gives "01:15:34". Minutes wrap
    /// at an hour and the hundredths are truncated, not rounded.
    /// </summary>
    private string RunTimer(float totalTime)
    {
        m = (int)(totalTime % 3600 / 60);
        s = (int)(totalTime % 60);
        ms = (int)(totalTime * 100 % 100);
        if (m < 10)
        {
            if (s < 10)
            {
                if (ms < 10)
                {
                    time = "0" + m + ":" + "0" + s + ":" + "0" + ms;
                }
                else
                {
                    time = "0" + m + ":" + "0" + s + ":" + ms;
                }
            }
            else
            {
                if (ms < 10)
                {
                    time = "0" + m + ":" + s + ":" + "0" + ms;
                }
                else
                {
                    time = "0" + m + ":" + s + ":" + ms;
                }
            }
        }
        else
        {
            if (s < 10)
            {
                if (ms < 10)
                {
                    time = m + ":" + "0" + s + ":" + "0" + ms;
                }
                else
                {
                    time = m + ":" + "0" + s + ":" + ms;
                }
            }
            else
            {
                if (ms < 10)
                {
                    time = m + ":" + s + ":" + "0" + ms;
                }
                else
                {
                    time = m + ":" + s + ":" + ms;
                }
            }
        }
        return time;
    }

    /// <summary>
    /// Strips Unity's "(Clone)" suffix so instantiated names look up the same localization key.
    /// </summary>
    void ChangeName(string PlayerName, UILabel nameLabel)
    {
        switch (PlayerName)
        {
            case "sdk(Clone)":
                PlayerName = "sdk";
                break;
            case "ssx(Clone)":
                PlayerName = "ssx";
                break;
            case "bj(Clone)":
                PlayerName = "bj";
                break;
            case "mmt(Clone)":
                PlayerName = "mmt";
                break;
            case "ddh(Clone)":
                PlayerName = "ddh";
                break;
        }
        switch (PlayerName)
        {
            case "sdk":
                nameLabel.text = Localization.Get("sdk");
                break;
            case "mmt":
                nameLabel.text = Localization.Get("mmt");
                break;
            case "ssx":
                nameLabel.text = Localization.Get("ssx");
                break;
            case "ddh":
                nameLabel.text = Localization.Get("ddh");
                break;
            case "bj":
                nameLabel.text = Localization.Get("bj");
                break;
        }
    }
    public void NextButton()
    {
        // The broadcast goes out before this screen destroys itself, so listeners can still run
        // while it exists.
        Messenger.Broadcast("NextRound");
        Destroy(gameObject);
    }
}
