/*
 * Steps the integer shown in selectWeightLabel up or down by 10, clamped to the range 10 to 100.
 */
using UnityEngine;

public class ChooseGameDifficult : MonoBehaviour {

	public UILabel selectWeightLabel;
	// Use this for initialization
	void Start () {
	
	}

	public void ClickAddButton(){

		// Substring(0) is the whole text, and text that is not an integer makes int.Parse throw.
		// For example, 95 becomes 105 and is clamped to 100.
		int weightNum=int.Parse(selectWeightLabel.text.Substring(0));
		weightNum+=10;
		if(weightNum>=100)
		{weightNum=100;}
		selectWeightLabel.text=weightNum.ToString();
		Debug.Log(selectWeightLabel.text+"                    "+weightNum);
	}

	public void ClickSubtractButton(){
		int weightNum=int.Parse(selectWeightLabel.text.Substring(0));
		weightNum-=10;
		if(weightNum<=10)
		{weightNum=10;}
		selectWeightLabel.text=weightNum.ToString();
		Debug.Log(selectWeightLabel.text+"                    "+weightNum);
	}
}
