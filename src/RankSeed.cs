/*
 * Fills one ranking row for a player: a per-round score list becomes label texts plus a total, a
 * single string fills a race label, and SetIcon picks the name, portrait and skill badge. Which
 * label group is shown depends on GameHelp.eventTypeIndex. Score_SJ reads back the label texts
 * that Init has just written, so the total always matches what is displayed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankSeed : MonoBehaviour {

	public UILabel playerName;
	public UILabel ScoreLabel;
	public UISprite Icon;
	public UISprite skillSprite;
	public GameObject sj;
	public GameObject three;
	public GameObject race;
	public UILabel[] lift=new UILabel[4];
	public UILabel[] archery=new UILabel[6];
	/// <summary>
	/// Parsed values of every label except the last. Five slots cover the longest array, archery,
	/// whose sixth label holds the total.
	/// </summary>
	float[] labelNum = new float[5];

	/// <summary>
	/// In the lift layout a zero score shows as "x", which Score_SJ later counts as 0. An
	/// eventTypeIndex other than 0, 1 or 3 leaves every group hidden and writes nothing.
	/// </summary>
	public void Init (List<float> score) {
		switch (GameHelp.eventTypeIndex) {
		case 0:
		case 1:
			three.SetActive(true);
			for (int i =0; i < score.Count; i++) {
			
				if(score[i]==0.0f)
				{
					lift[i].text="x";
					print ("xxxxxxxxxxxx");
				}
				else
				{
					lift[i].text=score[i].ToString("0.0");
				}
			}
			Score_SJ(lift);
			break;
			
		case 3:
			sj.SetActive(true);
			for (int i =0; i < score.Count; i++) {
				archery[i].text=score[i].ToString();
			}
			Score_SJ(archery);
			break;
		}
	}
	public void Init(string score){

		race.SetActive (true);

			ScoreLabel.text=score.ToString();
			
		
	}

	public void SetIcon (string playerName) {
		switch (playerName) {
		case "sdk":
			this.playerName.text=Localization.Get("sdk");
			Icon.spriteName = "xiaoshandiankong";
			// The skill badge is shown only on the row whose name matches the first single-player
			// entry; every other row hides it.
			if(playerName==GameHelp.singlePlayerName[0])
			{
				skillSprite.spriteName="BLITZ";
			}
			else
			{
				skillSprite.gameObject.SetActive(false);
			}
			break;
		case "ssx":
			this.playerName.text=Localization.Get("ssx");
			Icon.spriteName = "xiaoshensuanxing";
			if(playerName==GameHelp.singlePlayerName[0])
			{
				skillSprite.spriteName="Oracle";
			}
			else
			{
				skillSprite.gameObject.SetActive(false);
			}
			break;
		case "bj":
			this.playerName.text=Localization.Get("bj");
			Icon.spriteName = "xiaobajun";
			if(playerName==GameHelp.singlePlayerName[0])
			{
				skillSprite.spriteName="Patton";
			}
			else
			{
				skillSprite.gameObject.SetActive(false);
			}
			break;
		case "mmt":
			this.playerName.text=Localization.Get("mmt");
			Icon.spriteName = "xiaomiaomiaotang";
			if(playerName==GameHelp.singlePlayerName[0])
			{
				skillSprite.spriteName="Magic Maiden";
			}
			else
			{
				skillSprite.gameObject.SetActive(false);
			}
			break;
		case "ddh":
			this.playerName.text=Localization.Get("ddh");
			Icon.spriteName = "xiaodoudouhun";
			if(playerName==GameHelp.singlePlayerName[0])
			{
				skillSprite.spriteName="DOUDOU";
			}
			else
			{
				skillSprite.gameObject.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// The last label is the total slot, so any text the caller wrote there is replaced. For
	/// example, texts "7.5", "x" and "8.0" in the first three lift labels add up to 15.5, shown as
	/// "15.5". Any other non-numeric text makes float.Parse throw.
	/// </summary>
	public void Score_SJ(UILabel [] label){
		for (int i = 0; i < label.Length - 1; i++) {
			if (label [i].text == "X" || label [i].text == "x" || label [i].text == string.Empty ||label[i]==null) {
				labelNum [i] = 0;
			} else {
				labelNum [i] = float.Parse (label [i].text);
			}

		}

		
		float sum = 0;
		for (int i =0; i < label.Length - 1; i++) {
			sum += labelNum [i];
		}

		label [label.Length - 1].text = sum.ToString("0.0");
	}
}
