using UnityEngine;
using System.Collections.Generic;
using DataType;

/// <summary>
/// The world ranking screen Login opens after a login: each sport's leaders (nick name, title, best
/// score) and the player's own best, gold medals and rank, all as Login gathered them. The label
/// arrays are in the order running, archery, weightlifting, diving.
/// </summary>
public class WorldRankingManager : MonoBehaviour {
	public Login lg;
	public UILabel userLabel;//昵称和称号
	public UILabel[] leaderLabels;//单项前三名
	public UILabel[] userRecordLabels;//个人最佳、金牌、排名

	void Start() {
		List<Sports>[] leaders = { lg.run, lg.archery, lg.weightlifting, lg.dive };
		string[] best = { lg.userRunningRecordHigh, lg.userArcheryRecordHigh, lg.userWeightliftingRecordHigh, lg.userDivingRecordHigh };
		string[] gold = { lg.userRunningGold, lg.userArcheryGold, lg.userWeightliftingGold, lg.userDivingGold };
		string[] rank = { lg.userRunningGoldRanked, lg.userArcheryGoldRanked, lg.userWeightliftingGoldRanked, lg.userDivingGoldRanked };
		userLabel.text = lg.userNickName + "  " + lg.userTitle;
		for (int i = 0; i < leaders.Length; i++) {
			string text = string.Empty;
			for (int j = 0; j < leaders[i].Count; j++) {
				text += (j + 1) + ". " + leaders[i][j].nick_name + "  " + leaders[i][j].title + "  " + leaders[i][j].best_score + "\n";
			}
			leaderLabels[i].text = text;
			userRecordLabels[i].text = best[i] + "  " + gold[i] + "  " + rank[i];
		}
	}

	public void ClickReturnButton() {
		Instantiate(lg.mainMenu);
		Destroy(gameObject);
	}
}
