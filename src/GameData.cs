using UnityEngine;

/// <summary>
/// The player's save, written by XmlManager as "dd.xml": coins, language, owned and chosen characters,
/// played events with their best medals (parallel comma lists), the seven brain abilities and the best
/// score of each sport.
/// </summary>
public class GameData
{
	public int Money;
	public string Language;
	public string UserName;
	public string boughtPlayerName;
	public string eventName;
	public string Medal;

	public float shunjianjizhongAbility;
	public float chongdongkongzhiAbility;
	public float danaoqiangzhuangAbility;
	public float kangganraoduAbility;
	public float zhuanzhuwendingAbility;
	public float paichujinzhangAbility;
	public float jingsirudingAbility;

	public float archeryScore;
	public float divingScore;
	public float runningScore;
	public float liftingScore;
}
