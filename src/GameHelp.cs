/*
 * Holds static state shared across scenes: the play mode, player names, per-event score lists,
 * three difficulty tables, NPC lists and a shuffle helper. AddEventInfo keeps a saved GameData
 * record under the key "dd", where event names and medals are two comma-separated strings kept
 * aligned by position. A new event appends a name and a medal at the same position. A repeated
 * event may only raise its stored medal.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHelp
{

	public const string SingleMode = "single";
	public const string MultiMode = "Multiplay";

	public const string firstOpen = "firstOpen";

	public static string language = "ying";

	public static int eventTypeIndex = 2;

	public static int eventDifficult;

	public static string raceType = string.Empty;

	public static string playMode = SingleMode;

	public static string WinnerName;

	public static int userIndex;

	public static List<string> MultiPlayName = new List<string> ();

	

	public static List<float>  MultiPlayScore1 =new List<float>();
	public static List<float> MultiPlayScore2 = new List<float>();
	public static List<float> MultiPlayScore3 = new List<float>();
	public static List<float> MultiPlayScore4 = new List<float>();
	public static List<float> MultiPlayScore5 = new List<float> ();



	public static  List<string> singlePlayerName = new List<string>();
	public static  List<float> singlePlayScore1 = new List<float>();
	public static  List<float> singlePlayScore2 = new List<float> ();
	public static  List<float> singlePlayScore3 = new List<float> ();
	public static  List<float> singlePlayScore4 = new List<float> ();
	public static  List<float> singlePlayScore5 = new List<float> ();
	public static List<float> singlePlayScore = new List<float> ();

	public static float runingScore = - 1;
	public static float divingScore = - 1;
	public static float liftingScore = - 1;
	public static float archeryScore = - 1;

	/// <summary>
	/// Each of the three tables holds eight values, and at every index senior is at least medium,
	/// which is at least lower.
	/// </summary>
	public static int[]lower = {30,45,45,55,45,55,55,70};
	public static int[]medium = {45,55,45,55,55,70,65,80};
	public static int[]senior = {50,60,60,80,60,80,80,95};

	public static List<int> npcAbility = new List<int>();

	public static int[] seed = { 1, 2, 3, 4 };
	/// <summary>
	/// Returns a shuffled copy of arr as an array of the given element type, but it also reorders
	/// arr itself. Each step picks from the first Length-i entries and swaps the picked entry with
	/// the entry at the end of that range, so arr keeps its values. Example with {1,2,3,4}: picking
	/// index 1 returns 2 first and leaves arr as {1,4,3,2}.
	/// </summary>
	public static System.Array MixArray(System.Array arr, System.Type type)
	{

		// The type must accept arr's elements, or SetValue throws an InvalidCastException.
		System.Array shuffled = System.Array.CreateInstance(type,arr.Length);

		// A fresh Random is seeded from the clock on each call, so calls made very close together
		// can produce the same order.
		System.Random rnd = new System.Random();

		for (int i = 0; i < shuffled.Length; i++)
		{
			int index = rnd.Next(0, arr.Length - i);//得到一个会越来越少的index。

			shuffled.SetValue(arr.GetValue(index), i);

			// The entry at the end of the shrinking range fills the picked slot, so the next pick,
			// drawn from a range one shorter, can still reach it.
			arr.SetValue(arr.GetValue(arr.Length - 1 - i), index);
			arr.SetValue(shuffled.GetValue(i), arr.Length - 1 - i);
		}
		return shuffled;
	}

	public static int npcLevel = 0;

	public static List<int> liftingWeight = new List<int> ();

	public static List<int> liftingWeightSpell = new List<int>();

	public static List<float> divingDegree = new List<float>();
	public static List<int> divingDegreePing = new List<int>();
	public static List<float> npcAbility_diving = new List<float> ();

	#region  add the eventname infomation to a xml

	public static string curEventSpriteName;

	public static string curEventName;

	/// <summary>
	/// Loads "dd" if it exists, merges the event and its medal into the two comma-separated
	/// strings, and writes the record back. Without a file it saves a new record holding only this
	/// event.
	/// </summary>
	public static void AddEventInfo(string eventName,string medal )
	{
		bool isExist = false;

		int index = 0;
		List<string> medalList = new List<string> ();
		GameData data = new GameData();
		//如果有个xml为dd
		if(XmlManager.XmlExist("dd"))
		{

			//读出xml
			data = XmlManager.XmlToObject("dd",typeof(GameData));
		
			// Names and medals are matched by position, so entry i of one array belongs to entry i
			// of the other.
			string[] nameArray = data.eventName.Split(new char[]{','});
			string[] medalArray = data.Medal.Split(new char[]{','});

			for(int i=0;i<medalArray.Length;i++)
			{
				medalList.Add(medalArray[i]);
			}

			//将奖牌名字作更改
			//如果该xml中没有任何对象，那么要添加一个。
			if(data.eventName == string.Empty || data.eventName == null)
			{
				data.eventName = eventName;	
				
			}else  //如果有
			{

				isExist = false;
				// The loop does not stop at the first match, so a repeated name resolves to its
				// last position.
				for(int i=0;i<nameArray.Length;i++)
				{
					if(eventName == nameArray[i])
					{
						index = i;
						isExist = true;
						
					}

				}

				if(!isExist)
				{

					// The medal is appended in the final else below, which keeps both lists the
					// same length.
					data.eventName = data.eventName +"," +eventName;
				}
				
			}
			
			
			//如果对象中没有任何静态变量
			if(data.Medal == string.Empty || data.Medal == null)
			{
				data.Medal = medal;	
			}else if(isExist)   //判断金银铜牌   
			{

				


				// A medal is only ever raised, in the order jinpai, yinpai, tongpai, mupai. A
				// stored jinpai has no case and never changes, and an equal or lower medal leaves
				// the entry as it is.
				switch (medalList[index])
				{
				case  "yinpai":
					if(medal == "jinpai")
					{
						medalList[index] = "jinpai";	
					}
					break;
				case "tongpai":
					if(medal == "jinpai")
					{
						medalList[index] = "jinpai";	
					}else if(medal == "yinpai")
					{
						medalList[index] = "yinpai";	
					}
					break;
				case "mupai":
					if(medal == "jinpai")
					{
						medalList[index] = "jinpai";	
					}else if(medal == "yinpai")
					{
						medalList[index] = "yinpai";	
					}else if(medal == "tongpai")
					{
						medalList[index] = "tongpai";	
					}
					break;
				}

				// This rebuilds the string with commas between entries. For example,
				// {"tongpai","mupai"} with index 1 and "yinpai" becomes "tongpai,yinpai". Split
				// always returns at least one element, so the last-entry read is in range.
				data.Medal = string.Empty;
				for(int i=0;i<medalList.Count-1;i++)
				{
					data.Medal = data.Medal + medalList[i]+",";
				}
				data.Medal = data.Medal +medalList[medalList.Count-1];
			}else
			{
				data.Medal = data.Medal +"," + medal;	
			}

			XmlManager.ObjectToXml("dd", data, typeof(GameData));

			
		}else  
		{
			//如果没有该xml文件，创建一个
			Debug.Log("dd is not exist ");

			//如果该xml中没有任何静态变量
			if(data.eventName == string.Empty || data.eventName == null)
			{
				// These checks depend on the new GameData starting with empty or null fields, and
				// only then do they fill in this first event.
				data.eventName = eventName;	
			}
			
			//如果该xml中没有任何静态变量
			if(data.Medal == string.Empty || data.Medal == null)
			{
				data.Medal = medal;	
			}
			XmlManager.ObjectToXml("dd", data, typeof(GameData));

		}

	}
	#endregion

	#region runingScore
	public static int runingGold_0;
	public static int runingSilver_0;
	public static int runingBronze_0;

	public static int runingGold_1;
	public static int runingSilver_1;
	public static int runingBronze_1;

	public static int runingGold_2;
	public static int runingSilver_2;
	public static int runingBronze_2;

	#endregion

	#region divingSocre

	public static int divingGold_0;
	public static int divingSilver_0;
	public static int divingBronze_0;

	public static int divingGold_1;
	public static int divingSilver_1;
	public static int divingBronze_1;

	public static int divingGold_2;
	public static int divingSilver_2;
	public static int divingBronze_2;

	#endregion

	#region liftingScore

	public static int liftingGold_0;
	public static int liftingSilver_0;
	public static int liftingBronze_0;

	public static int liftingGold_1;
	public static int liftingSilver_1;
	public static int liftingBronze_1;

	public static int liftingGold_2;
	public static int liftingSilver_2;
	public static int liftingBronze_2;

	#endregion

	#region archeryScore

	public static int archeryGold_0;
	public static int archerySilver_0;
	public static int archeryBronze_0;

	public static int archeryGold_1;
	public static int archerySilver_1;
	public static int archeryBronze_1;

	public static int archeryGold_2;
	public static int archerySilver_2;
	public static int archeryBronze_2;

	#endregion


}
