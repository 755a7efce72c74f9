using UnityEngine;

public class RoundTip : MonoBehaviour {
    /// <summary>
    /// Shows the current round number.
    /// </summary>
    public UILabel roundNum;
    public void Round(int round)
    {
        roundNum.text = round.ToString();
    }
}
