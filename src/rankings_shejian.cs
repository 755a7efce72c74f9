/*
 * Fills and sorts a five-player results board in single-player mode. On enable it picks, for each
 * player row, the child panel matching GameHelp.eventTypeIndex, binds that panel's name, round and
 * total labels into the label1–label5, playerName and ScoreLabel arrays, writes names and round
 * scores from GameHelp, and starts each row's rotation tween. The labelNRotate methods then total
 * one row each into ScoreLabel; label5Rotate also calls Paixu, which ranks rows by total, tweens
 * them to the RankingPos slots and records the winner in GameHelp. NextButton broadcasts NextRound
 * and closes the board.
 */
using UnityEngine;
using System.Text.RegularExpressions;
public class rankings_shejian : MonoBehaviour
{
    public UILabel[] label1;
    public UILabel[] label2;
    public UILabel[] label3;
    public UILabel[] label4;
    public UILabel[] label5;
    public UILabel[] playerName;
    public UILabel[] ScoreLabel;
    /// <summary>
    /// Row objects in display order; Paixu reorders this array itself, so after sorting index 0 is
    /// the top row, not the first player.
    /// </summary>
    public GameObject[] peopleRanking = new GameObject[5];
    /// <summary>
    /// Target slots by rank: RankingPos[0] receives the top-scoring row.
    /// </summary>
    public Vector3[] RankingPos = new Vector3[5];
    /// <summary>
    /// Set in OnEnable; the pattern takes the first run of digits, so "12.5" parses as 12.
    /// </summary>
    string regex;
    int[] scoreIndex;
    int[] scoreArray = new int[5];
    int[] scoreTotal = new int[5];
    int[] scoreData; int total; //转换单个label，总分数
    int m, s, ms;
    string time;
    void OnEnable()
    {
        // LabelValue runs before regex is set; it only writes labels, and regex is first needed by
        // Score_SJ.
        LabelValue();
        regex = @"(\d+)";
        // The loop bound comes from scoreArray, which has five entries, so peopleRanking needs at
        // least five rows.
        for (int i = 0; i < scoreArray.Length; i++)
        {
            peopleRanking[i].transform.GetComponent<TweenRotation>().PlayForward();
        }
    }
    public void label1Rotate()
    {
        Score_SJ(label1);
    }
    public void label2Rotate()
    {
        Score_SJ(label2);
    }
    public void label3Rotate()
    {
        Score_SJ(label3);
    }
    public void label4Rotate()
    {
        Score_SJ(label4);

    }
    public void label5Rotate()
    {
        Score_SJ(label5);
        // Paixu reads all five ScoreLabel texts, so it comes after this last row's total, and the
        // other four rows need their totals filled before label5Rotate runs.
        Paixu();
    }
    /// <summary>
    /// 将label分数数据全部赋值为0分
    /// </summary>
    public void Score_SJ(UILabel[] label)
    {

        // Event type 2 has one total per player, in label[0] (singlePlayScore holds one entry per
        // player). The block after it runs for every event type and uses the per-round list count.
        if (GameHelp.eventTypeIndex == 2)
        {
            for (int i = 0; i < 1; i++)
            {
                if (label[i].text == "X" || label[i].text == string.Empty || label[i]==null)
                    label[i].text = "0";
            }

            scoreData = new int[1];
            total = 0;
            for (int j = 0; j < scoreData.Length; j++)
            {
                if (label[j].text != string.Empty)
                    scoreData[j] = int.Parse(Regex.Match(label[j].text, regex).Groups[1].Value);
                else
                    scoreData[j] = 0;
                // Running total on this player's ScoreLabel: rounds 3, 5 and 2 give 3, 8 and 10, so
                // it ends on the full total.
                total = total + scoreData[j];
                ScoreLabel[System.Array.IndexOf(new[] { label1, label2, label3, label4, label5 }, label)].text = total.ToString();
            }

     
        }
        //转换label分数数据为int型

        for (int i = 0; i < GameHelp.singlePlayScore1.Count; i++)
        {
            // The texts "X" and empty become "0" so the regex parse below finds digits; the number
            // of rounds comes from singlePlayScore1 and is used for every row.
            if (label[i].text == "X" || label[i].text == string.Empty || label[i] == null)
                label[i].text = "0";
        }

        // With an empty singlePlayScore1 the array is empty, the loop does nothing and ScoreLabel
        // keeps its previous text.
        scoreData = new int[GameHelp.singlePlayScore1.Count];
        total = 0;
        for (int j = 0; j < scoreData.Length; j++)
        {
            if (label[j].text != string.Empty)
                scoreData[j] = int.Parse(Regex.Match(label[j].text, regex).Groups[1].Value);
            else
                scoreData[j] = 0;
            total = total + scoreData[j];
            ScoreLabel[System.Array.IndexOf(new[] { label1, label2, label3, label4, label5 }, label)].text = total.ToString();
        }

    }
    /// <summary>
    /// Totals are read back out of the ScoreLabel texts, so every ScoreLabel must hold digits
    /// before this runs.
    /// </summary>
    public void Paixu()
    {
        int scoreTemp = 0; GameObject rankingTemp;
        for (int j = 0; j < scoreTotal.Length; j++)
        {
            scoreTotal[j] = int.Parse(Regex.Match(ScoreLabel[j].text, regex).Groups[1].Value);
            print(scoreTotal[j]);
        }

        // shuzu gets sorted; jilu keeps the totals in original row order so that ranks can be
        // mapped back to players.
        int[] shuzu = new int[scoreTotal.Length];
        int[] jilu = new int[scoreTotal.Length];

        for (int ab = 0; ab < shuzu.Length; ab++)
        {
            shuzu[ab] = scoreTotal[ab];
            jilu[ab] = scoreTotal[ab];
        }

        // Bubble sort, highest first, swapping peopleRanking alongside so each row follows its
        // score; the strict < keeps tied rows in their old order. Example: totals {4, 9, 9, 1, 6}
        // become {9, 9, 6, 4, 1}, with rows 1 and 2 leading.
        for (int i = 0; i < shuzu.Length - 1; i++)
        {
            for (int j = 0; j < shuzu.Length - 1 - i; j++)
            {
                if (shuzu[j] < shuzu[j + 1])
                {
                    scoreTemp = shuzu[j + 1];
                    shuzu[j + 1] = shuzu[j];
                    shuzu[j] = scoreTemp;


                    rankingTemp = peopleRanking[j + 1];
                    peopleRanking[j + 1] = peopleRanking[j];
                    peopleRanking[j] = rankingTemp;
                }
            }
        }

        for (int i = 0; i < shuzu.Length; i++)
        {
            peopleRanking[i].GetComponent<TweenPosition>().to = RankingPos[i];
        }
        for (int i = 0; i < shuzu.Length; i++)
        {
            int index = System.Array.IndexOf(jilu, shuzu[i]);
            scoreIndex = new int[shuzu.Length];
            scoreIndex[i] = index;

        }
        for (int i = 0; i < scoreArray.Length; i++)
        {

            peopleRanking[i].transform.GetComponent<TweenPosition>().PlayForward();
        }

        // After sorting, peopleRanking[0] is the top row, so it gets the first-place sprite.
        peopleRanking[0].GetComponent<UISprite>().spriteName = "paihangbangdiyiming";

        string winnerName = peopleRanking[0].name.Substring(6);//第一名的名字
        print(shuzu.Length + "       " + jilu.Length + "      " + GameHelp.singlePlayerName.Count);
        // Matches the top total against the original order; on a tie the last matching player is
        // kept, so {4, 9, 9, 1, 6} names player 2. singlePlayerName needs an entry at each
        // matching index.
        for (int i = 0; i < shuzu.Length; i++)
        {
            if (jilu[i] == shuzu[0])
            {
                GameHelp.WinnerName = GameHelp.singlePlayerName[i];

            }
        }
        print("(phb)   GameHelp.mutilWinLabel    " + GameHelp.WinnerName);

        // userIndex becomes the rank position of the first row's total, counting from 0, and on
        // ties the later position is kept; in the example, player 0 with 4 gets 3.
        if (GameHelp.playMode == "single")
        {
            for (int i = 0; i < shuzu.Length; i++)
            {
                if (jilu[0] == shuzu[i])
                {
                    GameHelp.userIndex = i;
                }
            }
        }
    }
    /// <summary>
    /// Does nothing outside single-player mode. Each row must have children "sj", "race" and
    /// "three"; for event types 0 to 3 one of them is shown, and its labels become the ones the
    /// rest of the class reads.
    /// </summary>
    private void LabelValue()
    {
        GameObject[] sj;//双击
        
        GameObject[] react;//反应能力
        GameObject[] three;//3支的
        sj = new GameObject[5];
        react = new GameObject[5];
        three = new GameObject[5];
        if (GameHelp.playMode == "single")
        {

            for (int i = 0; i < peopleRanking.Length; i++)
            {
                sj[i] = peopleRanking[i].transform.FindChild("sj").gameObject;
                react[i] = peopleRanking[i].transform.FindChild("race").gameObject;
                three[i] = peopleRanking[i].transform.FindChild("three").gameObject;
            }
            // Types 0 and 1 use three round labels per row, on the "three" panel.
            if (GameHelp.eventTypeIndex == 0 || GameHelp.eventTypeIndex == 1)
            {

                for (int j = 0; j < peopleRanking.Length; j++)
                {
                    sj[j].SetActive(false);
                    react[j].SetActive(false);
                    three[j].SetActive(true);
                    playerName[j] = three[j].transform.FindChild("Label").GetComponent<UILabel>();
                    ScoreLabel[j] = three[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();
                    for (int i = 0; i < 3; i++)
                    {
                        // String concatenation runs left to right, so i = 0 gives "Score 01", i =
                        // 1 gives "Score 11" and i = 2 gives "Score 21"; the child objects must
                        // carry these names.
                        string childName = "Score " + i + 1;
                        switch (j)
                        {
                            case 0:
                                label1[i] = three[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 1:
                                label2[i] = three[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 2:
                                label3[i] = three[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 3:
                                label4[i] = three[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 4:
                                label5[i] = three[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;

                        }
                    }
                }

            }
            if (GameHelp.eventTypeIndex == 2)
            {
                // This type allocates fresh playerName and ScoreLabel arrays sized to the rows;
                // the other types write into the existing arrays.
                playerName = new UILabel[peopleRanking.Length];
                ScoreLabel = new UILabel[peopleRanking.Length];
                for (int j = 0; j < peopleRanking.Length; j++)
                {
                    sj[j].SetActive(false);
                    react[j].SetActive(true);
                    three[j].SetActive(false);
                    playerName[j] = react[j].transform.FindChild("Label").GetComponent<UILabel>();
                    ScoreLabel[j] = react[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();

                    switch (j)
                    {
                        case 0:
                            // Here a row's only round label and its total label are the same
                            // ScoreTotal object, so Score_SJ reads and rewrites one label.
                            label1[0] = react[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();
                            break;
                        case 1:
                            label2[0] = react[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();
                            break;
                        case 2:
                            label3[0] = react[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();
                            break;
                        case 3:
                            label4[0] = react[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();
                            break;
                        case 4:
                            label5[0] = react[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();
                            break;

                    }
                }
            }
            if (GameHelp.eventTypeIndex == 3)
            {
                string childName;

                for (int j = 0; j < peopleRanking.Length; j++)
                {
                    // Type 3 uses five round labels on the "sj" panel, named the same way as for
                    // types 0 and 1.
                    sj[j].SetActive(true);
                    react[j].SetActive(false);
                    three[j].SetActive(false);
                    playerName[j] = sj[j].transform.FindChild("Label").GetComponent<UILabel>();
                    ScoreLabel[j] = sj[j].transform.FindChild("ScoreTotal").GetComponent<UILabel>();

                    for (int i = 0; i < 5; i++)
                    {
                        childName = "Score " + i + 1;
                        switch (j)
                        {
                            case 0:
                                label1[i] = sj[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 1:
                                label2[i] = sj[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 2:
                                label3[i] = sj[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 3:
                                label4[i] = sj[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;
                            case 4:
                                label5[i] = sj[j].transform.FindChild(childName).GetComponent<UILabel>();
                                break;

                        }
                    }
                }
            }
            print("single:  " + GameHelp.singlePlayScore1.Count);

            // Names are written only for as many players as singlePlayerName holds; rows beyond
            // that keep their existing text.
            for (int i = 0; i < GameHelp.singlePlayerName.Count; i++)
            {
                ChangeName(GameHelp.singlePlayerName[i], playerName[i]);
            }
            if (GameHelp.eventTypeIndex == 2)
            {
                // Type 2 shows one total per player from singlePlayScore, which needs five entries
                // here.
                label1[0].text = GameHelp.singlePlayScore[0].ToString();
                label2[0].text = GameHelp.singlePlayScore[1].ToString();
                label3[0].text = GameHelp.singlePlayScore[2].ToString();
                label4[0].text = GameHelp.singlePlayScore[3].ToString();
                label5[0].text = GameHelp.singlePlayScore[4].ToString();
            }
            else
            {
                // Other types copy round i of each player's list into that row's i-th label; all
                // five lists are read up to singlePlayScore1's count, so each must be at least
                // that long.
                for (int i = 0; i < GameHelp.singlePlayScore1.Count; i++)
                {
                    label1[i].text = GameHelp.singlePlayScore1[i].ToString();
                    print("  label1  " + label1[i].text);
                    label2[i].text = GameHelp.singlePlayScore2[i].ToString();
                    print("  label1  " + label2[i].text);
                    label3[i].text = GameHelp.singlePlayScore3[i].ToString();
                    label4[i].text = GameHelp.singlePlayScore4[i].ToString();
                    label5[i].text = GameHelp.singlePlayScore5[i].ToString();
                }
            }

        }
    }
    /// <summary>
    /// 将时间转换为XX:XX:XX
    /// </summary>
    /// <param name="totalTime"></param>
    /// <returns></returns>
    private string RunTimer(float totalTime)
    {
        // m is minutes within the hour, with whole hours dropped; s is whole seconds and ms is
        // hundredths. For example, 125.37 s gives m = 2, s = 5 and ms = 37, shown as "02:05:37";
        // float rounding can shift ms by one.
        m = (int)((totalTime % 3600) / 60);
        s = (int)(totalTime % 60);
        ms = (int)((totalTime * 100) % 100);

        // The nested branches only add a leading zero to each part below 10; parts of 10 or more
        // are written as they are.
        if (m < 10)
        {
            if (s < 10)
            {
                if (ms < 10)
                {
                    time = "0" + m + ":0" + s + ":0" + ms;
                }
                else
                {
                    time = "0" + m + ":0" + s + ":" + ms;
                }
            }
            else
            {
                if (ms < 10)
                {
                    time = "0" + m + ":" + s + ":0" + ms;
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
                    time = m + ":0" + s + ":0" + ms;
                }
                else
                {
                    time = m + ":0" + s + ":" + ms;
                }
            }
            else
            {
                if (ms < 10)
                {
                    time = m + ":" + s + ":0" + ms;
                }
                else
                {
                    time = m + ":" + s + ":" + ms;
                }
            }
        }

        return time;
    }
    private void ChangeName(string PlayerName, UILabel nameLabel)
    {
        // Unity gives instantiated objects a "(Clone)" suffix, so that suffix is stripped first;
        // names other than the five known ones leave the label unchanged.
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
        // Destroy takes effect at the end of the frame, so this object still exists while the
        // broadcast is handled.
        Messenger.Broadcast("NextRound");
        Destroy(gameObject);
    }

}
