/*
 * Runs the login screen. On Awake it restores saved account values from PlayerPrefs and, when the
 * network is reachable and a token is stored, logs in again on its own. OnLogin checks the typed
 * email and password, and UserLogin sends them, encrypted twice, through the login coroutine while
 * NoResponse acts as a 20-second watchdog. On success UserRecord saves the account and GetRank
 * loads the leaderboard into the public fields and per-sport lists, passes this component to a
 * WorldRankingManager and destroys the login object. The other buttons swap this screen for the
 * register, password recovery or main menu prefab, and UserPush uploads the stored per-sport
 * results.
 */
using UnityEngine;
using System.Collections;
using DataType;
using Boomlagoon.JSON;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;

/// <summary>
/// Each hand-off to another screen (register, password recovery, main menu, world ranking) ends by
/// destroying this GameObject, so no coroutine or field here outlives that switch.
/// </summary>
public class Login : MonoBehaviour {
	/// <summary>
	/// Filled in Awake from PlayerPrefs; the success branch of login replaces uname and upass, and
	/// all of them are passed to UserRecord.
	/// </summary>
	private string uid;
	private string uname;
	private string upass;
	private string bundle;
	private string group_id;
	private string nick_name;
	private string avatar;
	private string sex;
	/// <summary>
	/// Starts false, so the password field stays masked until ClickPassward flips it.
	/// </summary>
	private bool ShowPassward;//显示密码
	//字段
	public UIInput inputName;
	public UIInput inputPass;
	public GameObject mainMenu;
	public UIButton btLogin;
	 
	private bool isLogin;
	/// <summary>
	/// These public result fields are written only by GetRank, before this component is handed to
	/// the WorldRankingManager as lg.
	/// </summary>
	public string userRecordHigh;//玩家个人最佳成绩
	public string userRunningGoldRanked;
	public string userArcheryGoldRanked;
	public string userWeightliftingGoldRanked;
	public string userDivingGoldRanked;
	public string userRunningRecordHigh;
	public string userArcheryRecordHigh;
	public string userWeightliftingRecordHigh;
	public string userDivingRecordHigh;
	
	public string userRunningGold;
	public string userArcheryGold;
	public string userWeightliftingGold;
	public string userDivingGold;
	public string userNickName;
	public string userTitle;
	public string userAvatar;
	public string userNationalityImg;

	//单项前三名
	public List<Sports> run = new List<Sports>();
	public List<Sports> archery = new List<Sports>();
	public List<Sports> weightlifting = new List<Sports>();
	public List<Sports> dive = new List<Sports>();
	public List<Sports> email = new List<Sports>();
	public List<Sports> phone = new List<Sports>();
	//前三名
	public GameObject worldRanking;
	/// <summary>
	/// Holds the world ranking instance so GetRank creates it at most once per Login object.
	/// </summary>
	private GameObject wr;

	//对象
	public GameObject registerPrefab;
	private GameObject rgs;
	public GameObject findPassword;
	private GameObject fpd;
	public GameObject tipPrafab;
	/// <summary>
	/// While this tip object exists, both ShowTip overloads do nothing, so a second message sent
	/// during that time is dropped.
	/// </summary>
	private GameObject tip;
	public GameObject loginPanel;
	public AudioSource loginAS;
	public AudioSource registerAS;
	public AudioSource forgetPasswardAS;
	public GameObject loadingPanel;
	static Dictionary<string, int> fw;
	/// <summary>
	/// Static, so all Login instances share it; GetRank writes each leaderboard entry's values into
	/// it before adding it to a list.
	/// </summary>
	static Sports spotrs = new Sports();

	private void Start() {
	}

	/// <summary>
	/// Plays the click sound, opens the register prefab and removes the login screen; rgs only
	/// stops a second copy within this same instance.
	/// </summary>
	public void ClickRegister() {
		AudioManager.instance.PlayPlayerAudio(registerAS);
		if (rgs == null) {
			rgs = Instantiate(registerPrefab) as GameObject;
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Same pattern as ClickRegister, but for the password recovery prefab.
	/// </summary>
	public void FindPassward() {
		AudioManager.instance.PlayPlayerAudio(forgetPasswardAS);
		if (fpd == null) {
			fpd = Instantiate(findPassword) as GameObject;
		}

		Destroy(gameObject);
	}

	public void ClickReturnButton() {
		Instantiate(mainMenu);
		Destroy(gameObject);
	}

	/// <summary>
	/// 是否显示密码，默认不显示
	/// </summary>
	public void ClickPassward() {
		if (ShowPassward) {
			inputPass.inputType = UIInput.InputType.Password;
			ShowPassward = false;
		} else {
			inputPass.inputType = UIInput.InputType.AutoCorrect;
			ShowPassward = true;
		}
	}

	/// <summary>
	/// Reads the saved account values before any UI callback runs. An automatic login starts only
	/// when GetNet is not 0 and a non-empty Token is stored.
	/// </summary>
	void Awake() {
		bundle = "com.elrorix.mindsports";
		uid = PlayerPrefs.GetString("uid");
		// The stored "upass" value is encrypted by UserRecord, so it must be decrypted here before
		// use.
		upass = BackgroundFunction.DecryptAES(PlayerPrefs.GetString("upass"));
		uname = PlayerPrefs.GetString("uname");
		group_id = PlayerPrefs.GetString("ugroup");
		nick_name = PlayerPrefs.GetString("unick");
		avatar = PlayerPrefs.GetString("figureurl");
		sex = PlayerPrefs.GetString("usex");
		if (GetNet() == 0) {
			ShowTip(Localization.Get("getNet"), loginPanel, 1f, new Vector3(-200f, 0f, 0f));
		} else {
			if (PlayerPrefs.GetString("Token") != String.Empty) {
				StartCoroutine(VerifyToken());
			}
		}
	}

	/// <summary>
	/// Logs in with the saved name and the password stored under "upass2" by OnLogin. UserLogin
	/// starts its own coroutine, so this one ends after a single frame.
	/// </summary>
	IEnumerator VerifyToken() {
		UserLogin(uname, BackgroundFunction.DecryptAES(PlayerPrefs.GetString("upass2")));
		yield return null;
	}

	/// <summary>
	/// Flattens JSON objects that arrive as quoted strings. For example {"Data":"{\"a\":1}"} loses
	/// its backslashes, becoming {"Data":"{"a":1}"}, and then "{ and }" become { and }, giving
	/// {"Data":{"a":1}}. Every backslash is removed, including any that escape other characters.
	/// </summary>
	public string GetJson(string js) {
		return js.Replace("\\", string.Empty).Replace("\"{", "{").Replace("}\"", "}").Replace("''{", "{");
	}


	/// <summary>
	/// Logs in again with the saved credentials only when GameKey.isLogin is false.
	/// </summary>
	void Init() {
		if (!GameKey.isLogin) {
			print("tokenguoqi");
			UserLogin(PlayerPrefs.GetString("uname"), BackgroundFunction.DecryptAES(PlayerPrefs.GetString("upass2")));
		}
		print("bukekekeek");
	}

	/// <summary>
	/// Maps Unity's reachability to 0, 1 or 2; any value not listed also yields 2, so only 0 means
	/// offline.
	/// </summary>
	int GetNet() {
		//     NotReachable = 0           
		//     ReachableViaLocalAreaNetwork = 1   
		//     ReachableViaCarrierDataNetwork = 2 

		if (Application.internetReachability == NetworkReachability.NotReachable)
			return 0;
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			return 1;
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			return 2;
		return 2;

	}

	/// <summary>
	/// Prints only the button text; title and ok are not read.
	/// </summary>
	void ShowError(string title, string bt, bool ok) {
		print(bt);
	}

	public void ShowTip(string message) {
		if (tip == null) {
			tip = Instantiate(tipPrafab) as GameObject;
			tip.GetComponent<TipMessage>().TipInfo(message);
		}
	}

	/// <summary>
	/// Like the one-argument overload, but it also passes a target object, a duration and an offset
	/// on to TipMessage.TipInfo.
	/// </summary>
	public void ShowTip(string message, GameObject moveGameObject, float time, Vector3 v3) {
		if (tip == null) {
			tip = Instantiate(tipPrafab) as GameObject;
			tip.GetComponent<TipMessage>().TipInfo(message, moveGameObject, time, v3);
		}
	}

	public void OnLogin() {
		AudioManager.instance.PlayPlayerAudio(loginAS);
		PlayerPrefs.SetInt("loginType", 0);
		if (Regex.IsMatch(inputName.value, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$") && !string.IsNullOrEmpty(inputPass.value)) {
			// Saved before the network check, so even an offline attempt updates the password that
			// later automatic logins use.
			PlayerPrefs.SetString("upass2", BackgroundFunction.EncryptAES(inputPass.value));
			if (GetNet() == 0) {
				ShowTip(Localization.Get("getNet"), loginPanel, 1f, new Vector3(-200f, 0f, 0f));
			} else {
				// Blocks repeated presses while the request runs. The login coroutine turns the
				// button back on in its error-code, success and exception branches, and NoResponse
				// does so on timeout.
				btLogin.enabled = false;
				btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("webTipLogin");
				UserLogin(inputName.value, inputPass.value);
			}
		}
	}

	/// <summary>
	/// Writes the values back into the input fields because the success branch of login reads them
	/// from there, which matters for automatic logins where the user typed nothing.
	/// </summary>
	private void UserLogin(string name, string upass) {
		print("PLAYERNAME:" + name);
		inputName.value = name;
		inputPass.value = upass;
		// Name and password are each passed through EncryptAES twice before being sent.
		string encryptedName = BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(name));
		string encryptedPass = BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(upass));
		string url = "https://www.elrorix.example/api/version1/login";
		JSONObject jsObj = new JSONObject();
		jsObj.Add("userName", encryptedName);
		jsObj.Add("userPwd", encryptedPass);
		jsObj.Add("app", "脑力运动会");
		WWWForm form = new WWWForm();
		// Turns each JSON entry into a form field, using the string value of each.
		foreach (KeyValuePair<string, JSONValue> kvp in jsObj) {
			form.AddField(kvp.Key, kvp.Value.Str);
			print(kvp.Key);
		}

		StartCoroutine(login(url, form));
	}

	IEnumerator login(string url, WWWForm form) {

		// Started by name because only a coroutine started from a string can be stopped with
		// StopCoroutine("NoResponse") below.
		StartCoroutine("NoResponse");
		loadingPanel.gameObject.SetActive(true);
		WWW web = new WWW(url, form);
		print(url);
		// Suspends until the request finishes; web.text and web.error are read only after this.
		yield return web;
		print(web.text);
		if (web.error == null) {
			try {
				JSONObject jd = JSONObject.Parse(GetJson(web.text));
				print(GetJson(web.text));
				// Res is 0 on success. Any other number takes the failure branch, and a missing or
				// non-numeric value throws into the catch block.
				int error = int.Parse(jd["Res"].ToString());//Res为返回状态，0表示成功
				print(web.error + "   3     " + form.data);
				string msg = jd["Msg"].Str;
				string esg = jd["En_Msg"].Str;
				if (error != 0) {
					StopCoroutine("NoResponse");
					loadingPanel.gameObject.SetActive(false);
					Debug.Log(msg + esg);
					ShowError(msg, "OK", false);
					
					// Shows the Chinese or English server message to match the current language;
					// when the language is "TC" no tip appears.
					if (Localization.language == "Chinese") {
						ShowTip(msg, loginPanel, 1f, new Vector3(-200f, 0f, 0f));
					} else if (Localization.language == "English") {
						ShowTip(esg, loginPanel, 1f, new Vector3(-200f, 0f, 0f));
					} else if (Localization.language == "TC"){
						
					}
					
					btLogin.enabled = true;
					btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
					yield break;
				} else if (error == 0) {
					StopCoroutine("NoResponse");
					print("after login msg:" + msg + esg);
					// Setting the shared flag also ends the NoResponse loop if it is still
					// waiting.
					GameKey.isLogin = true;
					// Replaces the stored name and password only when the name field holds more
					// than one character.
					if (inputName.value.Length > 1) {
						uname = inputName.value;
						upass = inputPass.value;

					}
					string token = jd["Token"].Str;
					print("登录成功");
					string nick_name = jd["NickName"].Str;
					string avatar = jd["Avatar"].Str;
					// The local nick_name and avatar from the reply hide the fields of the same
					// name; uid is passed both as the id and as the current user.
					UserRecord(uid, uname, upass, group_id, nick_name, avatar, sex, uid, token);
					// Loads the leaderboard; on success GetRank destroys this login object.
					ClickRank();

					btLogin.enabled = true;

					btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
				}
			} catch (Exception e) {
				Debug.Log("error" + e.Message);
				loadingPanel.gameObject.SetActive(false);
				btLogin.enabled = true;
				btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
			}
		} else {
			Debug.Log("web has error" + web.error);
			ShowError("webTipNet", "OK", false);
		}
	}

	/// <summary>
	/// Polls once per second while not logged in. When times reaches 21, about 21 seconds in, it
	/// hides the loading panel, shows a timeout tip and restores the button. If GameKey.isLogin is
	/// already true when it starts, it ends at once.
	/// </summary>
	IEnumerator NoResponse() {
		int times = 0;
		while (!GameKey.isLogin) {
			yield return new WaitForSeconds(1.0f);
			times += 1;
			if (times > 20) {
				loadingPanel.gameObject.SetActive(false);
				ShowTip(Localization.Get("NoResponse"), loginPanel, 1f, new Vector3(-200f, 0f, 0f));
				btLogin.enabled = true;
				btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
				loadingPanel.gameObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Saves the account to PlayerPrefs, storing the password encrypted under "upass", apart from
	/// the "upass2" copy. A null avatar keeps the previous figureurl, and an empty current leaves
	/// user_cur unchanged.
	/// </summary>
	private void UserRecord(string id, string sname, string pass, string group, string nick, string avatar, string sex, string current, string Token) {
		PlayerPrefs.SetString("Token", Token);
		PlayerPrefs.SetString("uid", id);
		PlayerPrefs.SetString("uname", sname);
		PlayerPrefs.SetString("upass", BackgroundFunction.EncryptAES(pass));
		PlayerPrefs.SetString("ugroup", group);
		PlayerPrefs.SetString("unick", nick);
		if (avatar != null) {
			PlayerPrefs.SetString("figureurl", avatar);
		}
		PlayerPrefs.SetString("usex", sex);
		// An empty name also clears the saved third-party login keys.
		if (sname == String.Empty) {
			//退出登陆
			PlayerPrefs.SetString("openid", null);
			PlayerPrefs.SetString("access_token", null);
			PlayerPrefs.SetString("expires_in", null);
			PlayerPrefs.SetString("figureurl", null);
			PlayerPrefs.SetString("gender", null);
			PlayerPrefs.SetString("user_email", null);
		}

		if (current != String.Empty) {
			PlayerPrefs.SetString("user_cur", current);
		}
	}

	/// <summary>
	/// Clears the token and resets the title and every sport's best and medal counts to the same
	/// defaults GetRank writes when Res_Null is 5.
	/// </summary>
	private void OnOKLogout() {
		Debug.Log("OnOKLogout");
		GameKey.isLogin = false;
		//logout
		PlayerPrefs.SetString("Token", string.Empty);
		PlayerPrefs.SetString("title", "1");
		PlayerPrefs.SetString("running", "-1");
		PlayerPrefs.SetString("running_gold", "0");
		PlayerPrefs.SetString("running_silver", "0");
		PlayerPrefs.SetString("running_bronze", "0");
		PlayerPrefs.SetString("archery", "-1");
		PlayerPrefs.SetString("archery_gold", "0");
		PlayerPrefs.SetString("archery_silver", "0");
		PlayerPrefs.SetString("archery_bronze", "0");
		PlayerPrefs.SetString("weightlifting", "-1");
		PlayerPrefs.SetString("weightlifting_gold", "0");
		PlayerPrefs.SetString("weightlifting_silver", "0");
		PlayerPrefs.SetString("weightlifting_bronze", "0");
		PlayerPrefs.SetString("dive", "-1");
		PlayerPrefs.SetString("dive_gold", "0");
		PlayerPrefs.SetString("dive_silver", "0");
		PlayerPrefs.SetString("dive_bronze", "0");
	}

	/// <summary>
	/// Sends the token, title and per-sport values saved in PlayerPrefs to the server.
	/// </summary>
	public void UserPush() {
		print("buyaoluantaiwdemxi");

		string url = "https://www.elrorix.example/api/version1/addnlsportsdata";
		print("userpush url:" + url + "   ,gamekey.id:" + PlayerPrefs.GetString("uid") + ",ispush:" + PlayerPrefs.GetInt("isPushed"));

		JSONObject jsObj = new JSONObject();
		jsObj.Add("Token", PlayerPrefs.GetString("Token"));
		jsObj.Add("Title", PlayerPrefs.GetString("title"));
		jsObj.Add("Running", PlayerPrefs.GetString("running"));
		jsObj.Add("Archery", PlayerPrefs.GetString("archery"));
		jsObj.Add("Weightlifting", PlayerPrefs.GetString("weightlifting"));
		jsObj.Add("Dive", PlayerPrefs.GetString("dive"));
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, JSONValue> kvp in jsObj) {
			print(kvp.Key);
			form.AddField(kvp.Key, kvp.Value.Str);
		}

		print(form.ToString());
		StartCoroutine(push(url, form));
	}

	/// <summary>
	/// Unlike login, this endpoint reports success with Res equal to 1; on success the isPushed
	/// flag is set to 1, and on failure the message is shown as a tip.
	/// </summary>
	IEnumerator push(string url, WWWForm form) { //形参

		WWW web = new WWW(url, form);
		yield return web;
		print("longhewushi0:" + web.text);
		if (!string.IsNullOrEmpty(web.error)) {
			Debug.Log("push achievement web has error" + web.error);
			yield break;
		}

		try {
			print(GetJson(web.text));
			JSONObject jd = JSONObject.Parse(GetJson(web.text));

			int error = int.Parse(jd["Res"].ToString());

			print("longhewushi2:push error:"
				+ "," + "msg");
			// ToString keeps the JSON quotes around string values, so the message shown includes
			// them; GetRank's comparisons include escaped quotes for the same reason.
			string msg = jd["Msg"].ToString();
			print("longhewushi2:push error:" + error + "," + "msg" + msg);
			if (error != 1) {
				Debug.Log("error from back while push:" + msg);
				ShowTip(msg);
				yield break;
			} else if (error == 1) {
				PlayerPrefs.SetInt("isPushed", 1);
				print("error:" + msg + ",pusing...error:" + error);
			}
		} catch (Exception e) {
			Debug.Log("error:" + e.Message);
		}
		yield break;
	}

	public void ClickRank() {
		StartCoroutine(GetRank());
	}

	/// <summary>
	/// Sends a signed GET request: a random nonce and a timestamp, with a signature built from the
	/// token, nonce and timestamp by BackgroundFunction. A Res of 1 or 2 shows Msg as a tip. Only 0
	/// fills the rank and record fields, yet the avatar, nickname, flag and Data list are parsed in
	/// every case.
	/// </summary>
	private IEnumerator GetRank() {
		print("rrrrrrrrrrrrrrrrrrr:   " + "https://www.elrorix.example/api/version1/getnLsportsleaderboard");
		string tokenStr = PlayerPrefs.GetString("Token");
		
		string randomStr = BackgroundFunction.CreateRandomString();
		long timestamp = BackgroundFunction.CreateTimestamp();
		string signatureStr = BackgroundFunction.CreateSignature(tokenStr, randomStr, timestamp.ToString());
		WWW web = new WWW("https://www.elrorix.example/api/version1/getnLsportsleaderboard" +  
		                  "?token=" + tokenStr + 
		                  "&nonce=" + randomStr + 
		                  "&timestamp=" + timestamp + 
		                  "&signature=" + signatureStr);
		yield return web;
		print(web.text);
		if (web.error == null) {
			try {
				JSONObject jd = JSONObject.Parse(GetJson(web.text));
				int errorIndex = int.Parse(jd["Res"].ToString());
				int dataNull = int.Parse(jd["Res_Null"].ToString());
				string msg = jd["Msg"].ToString();
				print(msg);
				if (errorIndex == 1) {
					
					ShowTip(msg, loginPanel, 1f, new Vector3(-200f, 0f, 0f));
				}
				if (errorIndex == 2) {
					
					ShowTip(msg, loginPanel, 1f, new Vector3(-200f, 0f, 0f));
					
				}
				if (errorIndex == 0) {
					userRunningGoldRanked = jd["UserRunningGoldRanked"].ToString();
					userArcheryGoldRanked = jd["UserArcheryGoldRanked"].ToString();
					userDivingGoldRanked = jd["UserDiveGoldRanked"].ToString();
					userWeightliftingGoldRanked = jd["UserWeightliftingGoldRanked"].ToString();
					// The server's quoted "no ranking" text is turned into "0" so each rank field
					// holds a number.
					if (userRunningGoldRanked == "\"暂无排名\"") {
						userRunningGoldRanked = "0";	
					}
					if (userArcheryGoldRanked == "\"暂无排名\"") {
						userArcheryGoldRanked = "0";
					}
					
					if (userDivingGoldRanked == "\"暂无排名\"") {
						userDivingGoldRanked = "0";
					}
					if (userWeightliftingGoldRanked == "\"暂无排名\"") {
						userWeightliftingGoldRanked = "0";
					}
					// Any Res_Null value other than 6 or 5 leaves the personal record fields as
					// they were.
					if (dataNull == 6) {//Res_Null:6代表个人数据有值，5代表个人数据空
						userRunningRecordHigh = jd["UserBestRunning"].ToString();
						userArcheryRecordHigh = jd["UserBestArchery"].ToString();
						userDivingRecordHigh = jd["UserBestDive"].ToString();
						userWeightliftingRecordHigh = jd["UserBestWeightlifting"].ToString();
						userRunningGold = jd["UserRunningGold"].ToString();
						userArcheryGold = jd["UserArcheryGold"].ToString();
						userDivingGold = jd["UserDiveGold"].ToString();
						userWeightliftingGold = jd["UserWeightliftingGold"].ToString();
						userTitle = jd["UserTitle"].ToString();
					} else if (dataNull == 5) {
						userRunningRecordHigh = "0";
						userArcheryRecordHigh = "0";
						userDivingRecordHigh = "0";
						userWeightliftingRecordHigh = "0";
						userRunningGold = "0";
						userArcheryGold = "0";
						userDivingGold = "0";
						userWeightliftingGold = "0";
						userTitle = "1";
						PlayerPrefs.SetString("title", "1");
						PlayerPrefs.SetString("running", "-1");
						PlayerPrefs.SetString("archery", "-1");
						PlayerPrefs.SetString("weightlifting", "-1");
						PlayerPrefs.SetString("dive", "-1");
					}
				} 
				// When a key is missing, a fixed default image path or name is used.
				if (jd["Avatar"] != null) {
					userAvatar = jd["Avatar"].Str;
				} else {
					userAvatar = "http://192.168.0.17:706/images/man.png";
				}

				if (jd["NickName"] != null) {
					userNickName = jd["NickName"].Str;
				} else {
					userNickName = "yyy";
				}

				if (jd["NationalityImg"] != null) {
					userNationalityImg = jd["NationalityImg"].Str;
				} else {
					userNationalityImg = "http://192.168.0.17:706/uploaduser/flag/201409231438562709.png";
				}

				// Data is re-parsed from its text form. The lists are cleared first so that
				// repeated calls replace entries instead of adding to them.
				JSONArray ja = JSONArray.Parse(jd["Data"].ToString());
				run.Clear();
				dive.Clear();
				weightlifting.Clear();
				archery.Clear();
				for (int i = 0; i < ja.Length; i++) {
					JSONValue jj = ja[i];
					print(ja[i]);
					// IDs map to sports: 1 running, 2 diving, 3 weightlifting, 4 archery, and
					// other IDs are skipped. For example, an entry with ID 2 fills best_score from
					// BestDive and goldMedalNum from DiveGold, then goes into dive. ToString
					// quotes string values, so only a numeric ID matches.
					switch(jj.Obj["ID"].ToString()) {
						case "1":
							spotrs.title = jj.Obj["Title"].Str;
							spotrs.Score = jj.Obj["Score"].ToString();
							spotrs.best_score = jj.Obj["BestRunning"].ToString();
							spotrs.goldMedalNum = jj.Obj["RunningGold"].ToString();
					
							if (jj.Obj["Avatar"] != null) {
								spotrs.avatar = jj.Obj["Avatar"].Str;
							} else {
								spotrs.avatar = "http://192.168.0.17:706/uploaduser/images/20151016174750-09cd818b.png";
							}
							
							if (jj.Obj["NickName"] != null) {
								spotrs.nick_name = jj.Obj["NickName"].Str;
							} else {
								spotrs.nick_name = "null";
							}
							
							
							
							if (jj.Obj["NationalityImg"] != null) {
								spotrs.nationality = jj.Obj["NationalityImg"].Str;
							} else {
								spotrs.nationality = "http://192.168.0.17:706/uploaduser/flag/201409231438562709.png";
							}
							run.Add(spotrs);
							break;
						case "2":
							spotrs.title = jj.Obj["Title"].Str;
							spotrs.Score = jj.Obj["Score"].ToString();
							spotrs.best_score = jj.Obj["BestDive"].ToString();
							spotrs.goldMedalNum = jj.Obj["DiveGold"].ToString();
							if (jj.Obj["Avatar"] != null) {
								spotrs.avatar = jj.Obj["Avatar"].Str;
								
							} else {
								spotrs.avatar = "http://192.168.0.17:706/images/man.png";
							}
							
							
							if (jj.Obj["NickName"] != null) {
								spotrs.nick_name = jj.Obj["NickName"].Str;
							} else {
								spotrs.nick_name = "null";
							}
							
							
							
							if (jj.Obj["NationalityImg"] != null) {
								spotrs.nationality = jj.Obj["NationalityImg"].Str;
							} else {
								spotrs.nationality = "http://192.168.0.17:706/uploaduser/flag/201409231438562709.png";
								
							}
							dive.Add(spotrs);
							break;
						case "3":
							spotrs.title = jj.Obj["Title"].Str;
							spotrs.Score = jj.Obj["Score"].ToString();
							spotrs.best_score = jj.Obj["BestWeightlifting"].ToString();
							spotrs.goldMedalNum = jj.Obj["WeightliftingGold"].ToString();
							if (jj.Obj["Avatar"] != null) {
								spotrs.avatar = jj.Obj["Avatar"].Str;
							} else {
								spotrs.avatar = "http://192.168.0.17:706/images/woman.png";
							}
							
							
							if (jj.Obj["NickName"] != null) {
								spotrs.nick_name = jj.Obj["NickName"].Str;
							} else {
								spotrs.nick_name = "null";
							}
							
							
							if (jj.Obj["NationalityImg"] != null) {
								spotrs.nationality = jj.Obj["NationalityImg"].Str;
							} else {
								spotrs.nationality = "http://192.168.0.17:706/uploaduser/flag/201409231438562709.png";
								
							}
							weightlifting.Add(spotrs);
							break;
						case "4":
							spotrs.title = jj.Obj["Title"].Str;
							spotrs.Score = jj.Obj["Score"].ToString();
							spotrs.best_score = jj.Obj["BestArchery"].ToString();
							spotrs.goldMedalNum = jj.Obj["ArcheryGold"].ToString();
							if (jj.Obj["Avatar"] != null) {
								spotrs.avatar = jj.Obj["Avatar"].Str;
							} else {
								spotrs.avatar = "http://192.168.0.17:706/images/man.png";
							}
							
							
							if (jj.Obj["NickName"] != null) {
								spotrs.nick_name = jj.Obj["NickName"].Str;
							} else {
								spotrs.nick_name = "null";
							}
							
							
							if (jj.Obj["NationalityImg"] != null) {
								spotrs.nationality = jj.Obj["NationalityImg"].Str;
							} else {
								spotrs.nationality = "http://192.168.0.17:706/uploaduser/flag/201409231438562709.png";
								
							}
							archery.Add(spotrs);
							break;
					}
				}
				// Creates the world ranking screen once and gives it this component to read the
				// fields and lists filled above, then destroys the login object.
				if (wr == null) {
					print("null,,,,,,,null");
					wr = Instantiate(worldRanking) as GameObject;
					wr.GetComponent<WorldRankingManager>().lg = this;
				} else {
					print("is not null,,,,,,,null");
				}
				Destroy(gameObject);

			} catch (Exception e) {
				Debug.Log("error" + e.Message);
				loadingPanel.gameObject.SetActive(false);
			}
		} else {
			Debug.Log("web has error" + web.error);
			ShowTip("Oops, an error occurred! The programmers are fixing it.", loginPanel, 1f, new Vector3(-200f, 0f, 0f));
		}
	}

	public void ClickWorldRanking() {
		StartCoroutine(WorldRanking());
	}

	/// <summary>
	/// Requests the world leaderboard with the saved token as a query parameter and parses the
	/// reply through GetJson.
	/// </summary>
	IEnumerator WorldRanking() {
		print("rrrrrrrrrrrrrrrrrrr:   " + "https://www.elrorix.example/api/version1/getnLsportsworldleaderboard");
		WWW web = new WWW("https://www.elrorix.example/api/version1/getnLsportsworldleaderboard" + "?Token="
		                  + PlayerPrefs.GetString("Token"));
		yield return web;
		print("rrrrrrrrrrrrrrrrrrr:   " + web.text);
		JSONObject jd = JSONObject.Parse(GetJson(web.text));
	}

	/// <summary>
	/// Public entry point for logging out; it only calls OnOKLogout.
	/// </summary>
	public void Cancellation() {
		OnOKLogout();
	}
}
