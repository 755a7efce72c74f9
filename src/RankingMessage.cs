using UnityEngine;
using System.Text.RegularExpressions;

public class RankingMessage : MonoBehaviour
{
    public UILabel label1_1;
    public UILabel label1_2;
    public UILabel label1_3;
    public UILabel score1;
    public UILabel name1;

    public UILabel label2_1;
    public UILabel label2_2;
    public UILabel label2_3;
    public UILabel score2;
    public UILabel name2;

    public UILabel label3_1;
    public UILabel label3_2;
    public UILabel label3_3;
    public UILabel score3;
    public UILabel name3;

    public UILabel label4_1;
    public UILabel label4_2;
    public UILabel label4_3;
    public UILabel score4;
    public UILabel name4;

    public UILabel label5_1;
    public UILabel label5_2;
    public UILabel label5_3;
    public UILabel score5;
    public UILabel name5;

    public GameObject[] peopleRanking = new GameObject[5];
    string regex;
    int scoreData1;
    int scoreData2;
    int scoreData3;
    int scoreData4;
    int scoreData5;
    int[] scoreIndex;

    public Vector3[] RankingPos = new Vector3[5];
    public string text1;
    public string text2;
    public string text3;
    public string text4;
    public string text5;
    private int[] scoreArray = new int[5];

    /// <summary>
    /// Sums three lift attempts into "N kg". "X" or empty attempts count as zero; only the first
    /// run of digits in each label is used.
    /// </summary>
    public void Score(string label1,string label2,string label3,UILabel scorelabel)
    {
        if (label1 == "X" || label1 == string.Empty)
        {
            label1 = "0";
        }
        if (label2 == "X" || label2 == string.Empty)
        {
            label2 = "0";
        }
        if (label3 == "X" || label3 == string.Empty)
        {
            label3 = "0";
        }
        // regex is set in OnEnable, so Score must not run before the object is enabled.
        int weight1 = int.Parse(Regex.Match(label1, regex).Groups[1].Value);
        int weight2 = int.Parse(Regex.Match(label2, regex).Groups[1].Value); 
        int weight3 = int.Parse(Regex.Match(label3, regex).Groups[1].Value);
        scorelabel.text = (weight1 + weight2 + weight3).ToString() + "kg";
    }

    /// <summary>
    /// Ranks rows by the totals already written into the score labels, highest first, and moves
    /// each row to its slot at once.
    /// </summary>
    public void Paixu()
    {
        int tempScore=0;
        scoreData1 = int.Parse(Regex.Match(score1.text, regex).Groups[1].Value); 
        scoreData2 = int.Parse(Regex.Match(score2.text, regex).Groups[1].Value);
        scoreData3 = int.Parse(Regex.Match(score3.text, regex).Groups[1].Value);
        scoreData4 = int.Parse(Regex.Match(score4.text, regex).Groups[1].Value);
        scoreData5 = int.Parse(Regex.Match(score5.text, regex).Groups[1].Value);
        GameObject tempRow;
        // Rows are sorted in a copy, so peopleRanking keeps the order of score1 to score5 for the
        // next run.
        GameObject[] rows = (GameObject[])peopleRanking.Clone();
        int[] sortedScores ={scoreData1, scoreData2, scoreData3, scoreData4, scoreData5};
        int[] oldScores = { scoreData1, scoreData2, scoreData3, scoreData4, scoreData5 };
        for (int i = 0; i < sortedScores.Length - 1; i++)
         {
             for (int j = 0; j < sortedScores.Length - 1 - i; j++)
             {
                 // Strict comparison: equal totals keep their original order.
                 if (sortedScores[j] < sortedScores[j + 1])
                 {
                     tempScore = sortedScores[j + 1];
                     sortedScores[j + 1] = sortedScores[j];
                     sortedScores[j] = tempScore;
                     tempRow = rows[j + 1];
                     rows[j + 1] = rows[j];
                     rows[j] = tempRow;
                 }
             }
         }

        for (int i = 0; i < sortedScores.Length; i++)
         {
            rows[i].GetComponent<TweenPosition>().to = RankingPos[i];
         }

         scoreIndex = new int[sortedScores.Length];
         for (int i = 0; i < sortedScores.Length; i++)
            {
                print( "   @#$%^&*    " +sortedScores[i]+"     old : ;"+oldScores[i]);
                // Ties map to the first matching original index, so scoreIndex can hold
                // duplicates.
                int dataIndex = System.Array.IndexOf(oldScores, sortedScores[i]);
                scoreIndex[i] = dataIndex;
                Debug.Log("    a:  "+dataIndex);
                Debug.Log(scoreIndex[i]);
             }
         
         for(int i=0;i<scoreArray.Length;i++)
         {
             rows[i].GetComponent<TweenPosition>().PlayForward();
         }
    }

    void OnEnable()
    {
        label1_2.text = text1;
        label2_2.text = text2;
        label3_2.text = text3;
        label4_2.text = text4;
        label5_2.text = text5;
        regex = @"(\d+)";
        for (int i = 0; i < scoreArray.Length; i++)
         {
             peopleRanking[i].GetComponent<TweenRotation>().PlayForward();
         }
    }

    public void label1Rotate()
    {
        Score(label1_1.text, label1_2.text, label1_3.text, score1);
    }

    public void label2Rotate()
    {
        Score(label2_1.text, label2_2.text, label2_3.text, score2);
    }

    public void label3Rotate()
    {
        Score(label3_1.text, label3_2.text, label3_3.text, score3);
    }

    public void label4Rotate()
    {
        Score(label4_1.text, label4_2.text, label4_3.text, score4);
    }

    /// <summary>
    /// Row 5 is the last to finish rotating, so ranking starts only once all five totals exist.
    /// </summary>
    public void label5Rotate()
    {
        Score(label5_1.text, label5_2.text, label5_3.text, score5);
        Paixu();
    }

    /// <summary>
    /// Turns every row back, whether or not ranking has run.
    /// </summary>
    void OnDisable() 
    {
        for (int i = 0; i < peopleRanking.Length; i++)
        {
            peopleRanking[i].GetComponent<TweenRotation>().PlayReverse();
            // Stores the current position as the next tween's start so the next play begins where
            // the row now sits.
            peopleRanking[i].GetComponent<TweenPosition>().from = peopleRanking[i].transform.localPosition;
        }
    }
}
