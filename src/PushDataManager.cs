/*
 * Sends the player's saved event scores and medal strings to a server as a signed form POST, after
 * first merging the best scores into the "dd" record. A response with Res 0 marks the upload with
 * isPushed set to 1. A non-zero Res shows the server's message in a tip, and transport or parse
 * failures are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class PushDataManager : MonoBehaviour
{
	public static PushDataManager instance;
	public GameObject tipPrafab;
	GameObject tip;
	public void ShowTip(string message)
	{
		// Each call creates a new tip, and the field keeps only the latest one.
		tip = (GameObject)Instantiate (tipPrafab);
		tip.GetComponent<TipMessage> ().TipInfo (message);
	}
	void Awake()
	{
		instance = this;
	}
	public void UserPush()
	{
		print ("buyaoluantaiwdemxi");
		string url = "https://www.elrorix.com/api/version1/addnlsportsdata";

		print ("userpush url:" + url+"   ,gamekey.id:"+PlayerPrefs.GetString("uid")+",ispush:"+PlayerPrefs.GetInt("isPushed"));
		// This runs before the form is built. Its float.Parse calls need every score key to hold a
		// number, because a missing key reads as an empty string and throws.
		LogHighScore ();

		string token = PlayerPrefs.GetString("Token");
		string nonce =BackgroundFunction.CreateRandomString();
		string timestamp = BackgroundFunction.CreateTimestamp().ToString();
		// All three inputs to the signature are also sent alongside it in the form.
		string tempSignature = BackgroundFunction.CreateSignature(token,nonce,timestamp);

		JSONObject jo = new JSONObject();

		jo.Add("token",token);
		jo.Add("nonce",nonce);
		jo.Add("timestamp",timestamp);
		jo.Add("signature",tempSignature);

		jo.Add("title",PlayerPrefs.GetString("title"));
		jo.Add("running",PlayerPrefs.GetString("running"));
		jo.Add("runningGold",PlayerPrefs.GetString("running_gold"));
		jo.Add("runningSilver",PlayerPrefs.GetString("running_silver"));
		jo.Add("runningCopper",PlayerPrefs.GetString("running_bronze"));

		
		jo.Add("archery",PlayerPrefs.GetString("archery"));
		jo.Add("archeryGold",PlayerPrefs.GetString("archery_gold"));
		jo.Add("archerySilver",PlayerPrefs.GetString("archery_silver"));
		jo.Add("archeryCopper",PlayerPrefs.GetString("archery_bronze"));

		jo.Add("weightlifting",PlayerPrefs.GetString("weightlifting"));	
		jo.Add("weightliftingGold",PlayerPrefs.GetString("weightlifting_gold"));
		jo.Add("weightliftingSilver",PlayerPrefs.GetString("weightlifting_silver"));
		jo.Add("weightliftingCopper",PlayerPrefs.GetString("weightlifting_bronze"));


		jo.Add("dive",PlayerPrefs.GetString("dive"));	
		jo.Add("diveGold",PlayerPrefs.GetString("dive_gold"));
		jo.Add("diveSilver",PlayerPrefs.GetString("dive_silver"));
		jo.Add("diveCopper",PlayerPrefs.GetString("dive_bronze"));

		WWWForm form = new WWWForm ();
		foreach (KeyValuePair<string, JSONValue> kp in jo) 
		{
			print (kp.Key);
			// The form is built from each value's Str, so it relies on every entry added above
			// being a string.
			form.AddField (kp.Key, kp.Value.Str);
		}

		print (form);

		StartCoroutine (push (url, form));
	}
	
	
	IEnumerator push(string url,WWWForm form)
	{

		WWW web = new WWW (url, form);

		yield return web;

		print ("longhewushi0:"+web.text);

		// A transport error stops here without showing a tip, and isPushed stays unchanged.
		if (!string.IsNullOrEmpty (web.error)) {
			Debug.Log ("push achievement web has error"+web.error);

			yield break;
		}

		try {
			print(GetJson(web.text));
			JSONObject jd = JSONObject.Parse (GetJson(web.text));
			// Res is read as text and then parsed, so a missing or non-numeric Res throws and is
			// handled by the catch below.
			int error = int.Parse (jd ["Res"].ToString ());
			print ("longhewushi2:push error:,msg");




			string msg = jd ["Msg"].Str;
			string esg =  jd["En_Msg"].Str;

			print ("longhewushi2:push error:" + error + ",msg" + msg+esg);
			if (error != 0) {
				Debug.Log ("error from back while push:" + msg);
				ShowTip (msg);
				yield break;
			}

			if (error == 0) {
				// Only a Res of exactly 0 records the upload as done.
				PlayerPrefs.SetInt ("isPushed", 1);
				print ("error:"+msg+",pusing...error:"+error);
				yield break;
			}

		} catch (System.Exception ex) {
			// Parse or lookup failures end the coroutine with only a log line, and the user sees
			// no tip.
			Debug.Log ("error:" + ex.Message);
		}
	}


	public  string GetJson(string js)
	{
		// This strips every backslash and unquotes embedded objects. For example,
		// {"Res":0,"D":"{\"a\":1}"} becomes {"Res":0,"D":{"a":1}}. It also removes escapes inside
		// ordinary string values.
		return js.Replace ("\\", string.Empty).Replace ("\"{", "{").Replace ("}\"", "}").Replace("''{","{");
	}


	/// <summary>
	/// This only updates an existing "dd" record. Archery, dive and weightlifting keep the larger
	/// value, while running keeps the smaller one. Ties also overwrite, with the same value.
	/// </summary>
	private void LogHighScore()
	{
		print("记录最高111");
		GameData gd = new GameData ();
		if(XmlManager.XmlExist("dd"))
		{
			
			print("记录最高");
			//读出xml
			gd = XmlManager.XmlToObject("dd",typeof(GameData));

			if(gd.archeryScore <= float.Parse (PlayerPrefs.GetString("archery")))
			{
				gd.archeryScore = float.Parse (PlayerPrefs.GetString("archery"));

				
			}
			

			if(gd.divingScore <= float.Parse (PlayerPrefs.GetString("dive")))
			{
				gd.divingScore = float.Parse (PlayerPrefs.GetString("dive"));
				
			}

			if(gd.runningScore >= float.Parse (PlayerPrefs.GetString("running")))
			{
				gd.runningScore = float.Parse (PlayerPrefs.GetString("running"));
				print("gd.runningScore : " +gd.runningScore);
			}

			if(gd.liftingScore <= float.Parse (PlayerPrefs.GetString("weightlifting")))
			{
				gd.liftingScore = float.Parse (PlayerPrefs.GetString("weightlifting"));
				
			}

			XmlManager.ObjectToXml("dd", gd, typeof(GameData));



		}

	}
}
