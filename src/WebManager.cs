/*
 * Handles account login, token checks, score upload and leaderboard fetch against a web API, and
 * keeps user state in PlayerPrefs. Awake forces portrait, loads the stored credentials and, when
 * the network is reachable, starts VerifyToken. That result sets isLogin, and Init then either
 * pushes scores through UserPush or logs in again with the stored password; a successful login
 * records the user and pushes. Manual login comes through OnLogin, and logout goes through a
 * TipManager dialog whose buttons call OnOKLogout or OnCancelLogout by name. Replies are cleaned
 * by GetJson before parsing, and Res equal to 1 means success.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class WebManager : MonoBehaviour
{

	public const bool IsHorizontal = true;
	public GameObject panelLogin;
	public UIInput inputName;
	public UIInput inputPass;
	public UIButton btLogin;
	/// <summary>
	/// Cached user fields loaded from PlayerPrefs in Awake; a successful login can overwrite uname
	/// and upass with the input field values.
	/// </summary>
	private string uid, uname, upass, bundle, group_id, nick_name;
	private string avatar;
	private string sex;

	private string _errorMessage = null;

	/// <summary>
	/// Logout confirmation dialog created by OnExit; the confirm and cancel handlers destroy it.
	/// </summary>
	private GameObject tip;
	public UILabel qqnickname;
	public long expires;
	public Material QQfig;
	public Texture2D macrofig, macrofig2;
	private string tokens = string.Empty;
	private string openids = string.Empty;
	public GameObject loading;
	public GameObject centerObj;
	/// <summary>
	/// Set when this component switched to portrait, so that OnDestroy knows to restore landscape.
	/// </summary>
	private bool isVertical;
	/// <summary>
	/// Result of VerifyToken. The login coroutine sets it before pushing, so a login that follows a
	/// failed token check also pushes, while later logins in the same session do not.
	/// </summary>
	private bool isLogin;
	/// <summary>
	/// Leaderboard entries per event, cleared and refilled by GetRank.
	/// </summary>
	private List<DataType.Sports> run = new List<DataType.Sports> ();
	private List<DataType.Sports> archery = new List<DataType.Sports> ();
	private List<DataType.Sports> weightlifting = new List<DataType.Sports> ();
	private List<DataType.Sports> dive = new List<DataType.Sports> ();
	/// <summary>
	/// A single shared record that GetRank fills for each entry before adding it to a list.
	/// </summary>
	private static DataType.Sports spotrs;

	private void SetVerticalScreen ()
	{
		isVertical = true;
		Screen.orientation = ScreenOrientation.Portrait;

		// Reapplies the current screen size in fullscreen after the orientation change.
		Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);

	}


	private void OutVerticalScreen ()
	{
		isVertical = false;
		Screen.orientation = ScreenOrientation.LandscapeRight;

		Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);

	}

	void Awake ()
	{
		// isVertical starts false, so the first Awake always switches to portrait.
		if (!isVertical) {
			SetVerticalScreen ();
		}
		bundle = "com.elrorix.mindsports";
		uid = PlayerPrefs.GetString ("uid");
		// The stored password goes through BackgroundFunction.DecryptAES here; UserRecord writes
		// it back with EncryptAES.
		upass = BackgroundFunction.DecryptAES (PlayerPrefs.GetString ("upass"));
		uname = PlayerPrefs.GetString ("uname");
		group_id = PlayerPrefs.GetString ("ugroup");
		nick_name = PlayerPrefs.GetString ("unick");
		avatar = PlayerPrefs.GetString ("figureurl");
		sex = PlayerPrefs.GetString ("usex");
		print (uname);
		// Without connectivity the token check is skipped entirely, so isLogin stays false and
		// neither a login nor a push happens.
		if (GetNet () == 0) {
			ShowError ("webTipNet", "OK", false);
			return;
		}
		StartCoroutine (VerifyToken ());

	}

	private void Init ()
	{
		// An invalid token triggers a fresh login with the name read in Awake and the password
		// that OnLogin saved under upass2.
		if (!isLogin) {
			print ("tokenguoqi");
			UserLogin (uname, BackgroundFunction.DecryptAES (PlayerPrefs.GetString ("upass2")));
			return;
		}
		print ("bukekekeek");
		UserPush ();
	}

	/// <summary>
	/// Asks the server whether the stored Token is valid. A reply that parses to null yields res 0,
	/// so only Res 1 sets isLogin; Init always runs afterwards.
	/// </summary>
	IEnumerator VerifyToken ()
	{
		WWW web = new WWW ("https://203.0.113.10/api/user/token?Token=" + PlayerPrefs.GetString ("Token"));
		print ("https://203.0.113.10/api/user/token");
		yield return web;
		JSONObject jd = JSONObject.Parse (GetJson (web.text));
		print (GetJson (web.text));
		int res = jd == null ? 0 : int.Parse (jd ["Res"].ToString ());
		if (res == 1) {
			isLogin = true;
		} else {
			isLogin = false;
		}
		Init ();
	}

	/// <summary>
	/// Gets the level rank data. It means get the data of this user rank and top rank.
	/// </summary>

	public void ClickRank ()
	{
		StartCoroutine (GetRank ());
	}

	/// <summary>
	/// Fetches the leaderboard with the stored Token and sorts entries by their ID field: 1 into
	/// run, 2 into dive, 3 into weightlifting and 4 into archery; other IDs are dropped.
	/// </summary>
	IEnumerator GetRank ()
	{
		print ("rrrrrrrrrrrrrrrrrrr:   https://www.mindsports.example/api/version1/getnLsportsleaderboard");
		WWW web = new WWW ("https://www.mindsports.example/api/version1/getnLsportsleaderboard?Token=" + PlayerPrefs.GetString ("Token"));
		yield return web;
		print ("rrrrrrrrrrrrrrrrrrr:   " + web.text);
		JSONObject jd = JSONObject.Parse (GetJson (web.text));
		JSONArray ja = JSONArray.Parse (jd ["Data"].ToString ());
		// Clearing first makes each call replace the previous results instead of appending to
		// them.
		run.Clear ();
		dive.Clear ();
		weightlifting.Clear ();
		archery.Clear ();
		for (int i = 0; i < ja.Length; i++) {
			JSONValue jj = ja [i];
			print (ja [i]);
			switch (jj.Obj ["ID"].ToString ()) {
			case "1":
				spotrs.nick_name = jj.Obj ["NickName"].Str;
				spotrs.title = jj.Obj ["Title"].Str;
				spotrs.avatar = jj.Obj ["Avatar"].Str;
				// Score is read with ToString rather than Str, so a numeric JSON value is taken as
				// text.
				spotrs.Score = jj.Obj ["Score"].ToString ();
				spotrs.nationality = jj.Obj ["NationalityImg"].Str;
				run.Add (spotrs);
				print (spotrs.nick_name);
				break;
			case "2":
				spotrs.nick_name = jj.Obj ["NickName"].Str;
				spotrs.title = jj.Obj ["Title"].Str;
				spotrs.avatar = jj.Obj ["Avatar"].Str;
				spotrs.Score = jj.Obj ["Score"].ToString ();
				spotrs.nationality = jj.Obj ["NationalityImg"].Str;
				dive.Add (spotrs);
				break;
			case "3":
				spotrs.nick_name = jj.Obj ["NickName"].Str;
				spotrs.title = jj.Obj ["Title"].Str;
				spotrs.avatar = jj.Obj ["Avatar"].Str;
				spotrs.Score = jj.Obj ["Score"].ToString ();
				spotrs.nationality = jj.Obj ["NationalityImg"].Str;
				weightlifting.Add (spotrs);
				break;
			case "4":
				spotrs.nick_name = jj.Obj ["NickName"].Str;
				spotrs.title = jj.Obj ["Title"].Str;
				spotrs.avatar = jj.Obj ["Avatar"].Str;
				spotrs.Score = jj.Obj ["Score"].ToString ();
				spotrs.nationality = jj.Obj ["NationalityImg"].Str;
				archery.Add (spotrs);
				break;
			default:
				break;
			}
		}
	}

	public void OnBack ()
	{
		OnBackOK ();
	}

	#region 方法
	private void OnBackOK ()
	{
		// Destroying the parent takes this component with it, which runs OnDestroy and restores
		// landscape.
		Destroy (transform.parent.gameObject);
	}


	public void OnLogin ()
	{
		PlayerPrefs.SetInt ("loginType", 0);
		if (Regex.IsMatch (inputName.value, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$")
		    && !string.IsNullOrEmpty (inputPass.value)) {
			// Saved encrypted under upass2 so that Init can log in again after a token check
			// fails.
			PlayerPrefs.SetString ("upass2", BackgroundFunction.EncryptAES (inputPass.value));
			// The button stays disabled until the login coroutine finishes and re-enables it.
			btLogin.enabled = false;
			btLogin.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get ("webTipLogin");
			UserLogin (inputName.value, inputPass.value);
		} else {
			ShowError ("webTipMail", "OK", false);
		}
	}


	public void OnRegister ()
	{
		// Sends a registration request with fixed field values; each JSON field becomes a form
		// field through its Str text.
		JSONObject param = new JSONObject ();
		param.Add ("Nationality", "1");
		param.Add ("UserName", "1@1.example");
		param.Add ("Password", "000000");

		param.Add ("Mailbox", "player@mail.example");
		param.Add ("Password2", "000000");
		param.Add ("NickName", "yyy");
		param.Add ("App", "YOUR_APP_ID");
		WWWForm posts = new WWWForm ();
		foreach (KeyValuePair<string,JSONValue> kvp in param) {
			posts.AddField (kvp.Key, kvp.Value.Str);
			print (kvp.Key + "   " + kvp.Value.Str);
		}
		StartCoroutine (Register (posts));
	}

	/// <summary>
	/// Posts the form. A transport error stops before parsing, a reply with Res 1 sets isPushed to
	/// 1, any other Res is logged with its Msg, and parse failures land in the catch.
	/// </summary>
	IEnumerator Register (WWWForm form)
	{
		WWW web = new WWW ("https://www.mindsports.example/api/version1/mailboxregister", form);
		yield return web;
		print ("https://www.mindsports.example/api/version1/mailboxregister  longhewushi0:" + web.text);
		if (!string.IsNullOrEmpty (web.error)) {
			Debug.Log ("push achievement web has error" + web.error);
			yield break;
		}
		try {
			
			JSONObject jd = JSONObject.Parse (GetJson (web.text));
			print (jd);
			int error = int.Parse (jd ["Res"].Str);
			print (error);
			string msg = jd ["Msg"].Str;

			if (error != 1) {
				Debug.Log ("error from back while push:" + msg);
				yield break;
			}
			if (error == 1) {
				PlayerPrefs.SetInt ("isPushed", 1);
				print ("error:" + msg + ",pusing...error:" + error);
				yield break;
			}

		} catch (System.Exception ex) {
			Debug.Log ("error:" + ex.Message);
		}
	}


	/// <summary>
	/// Strips backslashes and unwraps JSON objects that arrive quoted as strings. A reply
	/// "{\"Res\":1}" loses its backslashes to become "{"Res":1}", then the quotes beside the braces
	/// are dropped, leaving {"Res":1}. Backslashes inside ordinary string values are removed as
	/// well.
	/// </summary>
	public string GetJson (string js)
	{
		return js.Replace ("\\", string.Empty).Replace ("\"{", "{").Replace ("}\"", "}").Replace ("''{", "{");
	}

	public void OnForget ()
	{
	}

	public void OnRank ()
	{
		// Checks the shared GameKey.isLogin flag, not this component's isLogin; within this class
		// only OnOKLogout changes it.
		if (!GameKey.isLogin) {
			ShowError ("webTipNeedLogin", "OK", false);
			return;
		}
	}

	public void OnRelax ()
	{
		OnCancelPull ();
	}

	public void OnExit ()
	{
		// Loads the Tip prefab in its two-button form; the buttons send OnOKLogout or
		// OnCancelLogout to this object, and amount 0 replaces any "30" in the localized text with
		// 0.
		tip = Instantiate (Resources.Load ("Prefabs/GameCenter/Tip")) as GameObject;
		tip.GetComponent<TipManager> ().Init (
			"webTipLogout",
			0,
			"buttonOK",
			"buttonNO",
			gameObject,
			gameObject,
			"OnOKLogout",
			"OnCancelLogout",
			true);
	}

	private void OnCancelPull ()
	{
		if (tip != null) {
			Destroy (tip);
		}
	}

	/// <summary>
	/// Clears GameKey.isLogin and every stored user field. The empty name makes UserRecord wipe the
	/// linked-account prefs, reset the avatar and reopen the login panel. The login coroutine also
	/// runs this after a failed login.
	/// </summary>
	private void OnOKLogout ()
	{
		Debug.Log ("OnOKLogout");
		GameKey.isLogin = false;
		if (tip != null) {
			Destroy (tip);
		}

		UserRecord (string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		loading.SetActive (false);
	}

	private void OnCancelLogout ()
	{
		if (tip != null) {
			Destroy (tip);
		}
	}

	/// <summary>
	/// Builds a query string whose data parameter is the encoded JSON of uname, upass and the
	/// server time, followed by fixed bundle and action fields and the order as url. GetUrlN does
	/// the same without upass and url.
	/// </summary>
	private string GetUrl (string url, string order)
	{
		JSONObject jb = new JSONObject ();
		jb ["uname"] = uname;
		jb ["upass"] = upass;
		jb ["time"] = GetTime ();
		string data = Draretec.TYEncrypt.Encode (jb.ToString ());
		StringBuilder sb = new StringBuilder ();
		sb.Append (url + "?");
		sb.Append ("bundle=com.elrorix.mindsports");
		sb.Append ("&action=login_auto");
		sb.Append ("&data=" + data);
		sb.Append ("&url=" + order);
		return sb.ToString ();
	}

	private string GetUrlN (string url)
	{
		JSONObject jb = new JSONObject ();
		jb ["uname"] = uname;
		jb ["time"] = GetTime ();
		string data = Draretec.TYEncrypt.Encode (jb.ToString ());
		StringBuilder sb = new StringBuilder ();
		sb.Append (url + "?");
		sb.Append ("bundle=com.elrorix.mindsports");
		sb.Append ("&action=login_auto");
		sb.Append ("&data=" + data);
		return sb.ToString ();
	}

	/// <summary>
	/// Gets the time.
	/// </summary>
	/// <returns>The time.</returns>
	private string GetTime ()
	{
		// Polls the request up to 10000 times in a tight loop. If it has not completed without
		// error by then, the local time text is returned instead, so callers always get some
		// value.
		WWW www = new WWW ("http://www.mindsports.example/api/unity/time.aspx");
		int polls = 0;
		while (!www.isDone) {
			polls++;
			if (polls > 10000) {
				break;
			}
		}
		if (www.isDone && www.error == null) {
			return www.text;
		} else {
			return DateTime.Now.ToString ();
		}
	}

	/// <summary>
	/// Gets the net.
	/// </summary>
	/// <returns>The net. 0=no 1=use wifi 2=use 3g4g5g</returns>
	private int GetNet ()
	{
		// Any reachability other than none or local area network counts as 2.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return 0;
		} else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			return 1;
		} else {
			return 2;
		}
	}

	private void ShowError (string title, string bt, bool ok)
	{

		print (bt);
	}

	/// <summary>
	/// Writes all user fields to PlayerPrefs, with the password encrypted. A null avatar keeps the
	/// stored figureurl. An empty name counts as logout: linked-account keys are set to null, the
	/// default avatar texture and prompt text appear, and the login panel opens; otherwise the name
	/// is shown. current is stored as user_cur only when it is non-empty.
	/// </summary>
	private void UserRecord (string id, string sname, string pass, string group, string nick, string avatar, string sex, string current
			, string Token)
	{
		PlayerPrefs.SetString ("Token", Token);

		PlayerPrefs.SetString ("uid", id);
		PlayerPrefs.SetString ("uname", sname);
		PlayerPrefs.SetString ("upass", BackgroundFunction.EncryptAES (pass));
		PlayerPrefs.SetString ("ugroup", group);
		PlayerPrefs.SetString ("unick", nick);
		if (avatar != null) {
			PlayerPrefs.SetString ("figureurl", avatar);
		}
		PlayerPrefs.SetString ("usex", sex);

		if (sname == string.Empty) {
			PlayerPrefs.SetString ("openid", null);
			PlayerPrefs.SetString ("access_token", null);
			PlayerPrefs.SetString ("expires_in", null);
			PlayerPrefs.SetString ("figureurl", null);
			PlayerPrefs.SetString ("gender", null);
			PlayerPrefs.SetString ("user_email", null);
			QQfig.mainTexture = macrofig;
			qqnickname.text = "快加入我们吧";
			panelLogin.SetActive (true);
		} else {
			qqnickname.text = sname;
		}
		if (current != string.Empty) {
			PlayerPrefs.SetString ("user_cur", current);
		}
	}

	/// <summary>
	/// Posts UserName and UserPwd as form fields to the login endpoint and hands the response to
	/// the login coroutine.
	/// </summary>
	private void UserLogin (string name, string upass)
	{
		print ("PLAYERNAME:" + name);
		string url = "https://www.mindsports.example/api/version1/login";
		JSONObject param = new JSONObject ();
		param.Add ("UserName", name);
		param.Add ("UserPwd", upass);
		WWWForm posts = new WWWForm ();
		foreach (KeyValuePair<string,JSONValue> kvp in param) {
			posts.AddField (kvp.Key, kvp.Value.Str);
			print (kvp.Key);
		}
		StartCoroutine (login (url, posts));
	}

	/// <summary>
	/// Builds the same form as UserLogin, but from upass and the component's inherited name
	/// property, since no name field or parameter exists in this method.
	/// </summary>
	private WWWForm SetUserName ()
	{
		JSONObject param = new JSONObject ();
		param.Add ("UserName", name);
		param.Add ("UserPwd", upass);
		WWWForm posts = new WWWForm ();
		//转换JSONObject为WWWForm
		foreach (KeyValuePair<string,JSONValue> kvp in param) {
			posts.AddField (kvp.Key, kvp.Value.Str);
			print (kvp.Key);
		}
		return posts;
	}

	/// <summary>
	/// These public setters store values from an outside login callback under access_token, openid
	/// and expires_in; the logout branch of UserRecord sets these keys to null.
	/// </summary>
	public void setToken (string token)
	{
		tokens = token;
		PlayerPrefs.SetString ("access_token", tokens);

	}

	public void setOpenid (string openid)
	{
		print ("qqback: " + openid);
		openids = openid;
		PlayerPrefs.SetString ("openid", openids);
		print ("qqsave: " + PlayerPrefs.GetString ("openid"));
	}

	public void setExpires_in_ios (string expires)
	{
		print (expires);
		PlayerPrefs.SetString ("expires_in", expires);
	}

	/// <summary>
	/// Encodes name, password and server time into one data field, then refills the table with
	/// data, bundle and action and copies those entries into a form.
	/// </summary>
	private void UserRegister ()
	{
		string action = "register";
		Hashtable fields = new Hashtable ();
		fields.Add ("uname", inputName.value);
		fields.Add ("upass", inputPass.value);
		fields.Add ("time", GetTime ());
		string data = Draretec.TYEncrypt.Encode (LitJson.JsonMapper.ToJson (fields));
		fields.Clear ();
		fields.Add ("data", data);
		fields.Add ("bundle", bundle);
		fields.Add ("action", action);
		WWWForm form = new WWWForm ();
		foreach (DictionaryEntry entry in fields) {
			form.AddField (entry.Key.ToString (), entry.Value.ToString ());
		}
	}

	public void UserCenter ()
	{
		if (!GameKey.isLogin) {
			ShowError ("webTipNeedLogin", "OK", false);
			return;
		}
	}

	public void UserPush ()
	{
		print ("buyaoluantaiwdemxi");
		string url = "https://www.mindsports.example/api/version1/addnlsportsdata";

		print ("userpush url:" + url + "   ,gamekey.id:" + PlayerPrefs.GetString ("uid") + ",ispush:" + PlayerPrefs.GetInt ("isPushed"));
		string action = "push";
		JSONObject param = new JSONObject ();
		// A missing pref falls back to a default: title becomes "1", running "20", and archery,
		// weightlifting and dive "10" each.
		param.Add ("Title", (PlayerPrefs.GetString ("title")) != string.Empty ? PlayerPrefs.GetString ("title") : "1");
		param.Add ("Running", (PlayerPrefs.GetString ("running")) != string.Empty ? PlayerPrefs.GetString ("running") : "20");
		param.Add ("Archery", (PlayerPrefs.GetString ("archery")) != string.Empty ? PlayerPrefs.GetString ("archery") : "10");
		param.Add ("Weightlifting", (PlayerPrefs.GetString ("weightlifting")) != string.Empty ? PlayerPrefs.GetString ("weightlifting") : "10");
		param.Add ("Dive", (PlayerPrefs.GetString ("dive")) != string.Empty ? PlayerPrefs.GetString ("dive") : "10");
		param.Add ("Token", PlayerPrefs.GetString ("Token"));
		WWWForm posts = new WWWForm ();
		foreach (KeyValuePair<string,JSONValue> kvp in param) {
			print (kvp.Key);
			posts.AddField (kvp.Key, kvp.Value.Str);
		}
		print (posts.ToString ());
		StartCoroutine (push (url, posts));
	}

	/// <summary>
	/// Res 1 marks isPushed in PlayerPrefs, any other Res is logged with its Msg, and a transport
	/// error ends the coroutine before parsing.
	/// </summary>
	IEnumerator push (string url, WWWForm form)
	{
		WWW web = new WWW (url, form);
		yield return web;
		print ("longhewushi0:" + web.text);
		if (!string.IsNullOrEmpty (web.error)) {
			Debug.Log ("push achievement web has error" + web.error);
			yield break;
		}
		try {
			print (GetJson (web.text));
			JSONObject jd = JSONObject.Parse (GetJson (web.text));
			int error = int.Parse (jd ["Res"].ToString ());
			print ("longhewushi2:push error:,msg");
			string msg = jd ["Msg"].ToString ();
			print ("longhewushi2:push error:" + error + ",msg" + msg);

			if (error != 1) {
				Debug.Log ("error from back while push:" + msg);
				yield break;
			}
			if (error == 1) {
				PlayerPrefs.SetInt ("isPushed", 1);
				print ("error:" + msg + ",pusing...error:" + error);
				yield break;
			}

		} catch (System.Exception ex) {
			Debug.Log ("error:" + ex.Message);
		}
	}

	/// <summary>
	/// Handles the login reply. A non-1 Res or a transport error runs OnOKLogout, which wipes the
	/// stored credentials. The login button is re-enabled on every path that finishes, including
	/// the catch.
	/// </summary>
	IEnumerator login (string url, WWWForm form)
	{
		WWW web = new WWW (url, form);
		print (url);
		yield return web;
		print (web.text);
		if (web.error == null) {
			try {
				JSONObject jd = JSONObject.Parse (GetJson (web.text));
				print (GetJson (web.text));
				int error = int.Parse (jd ["Res"].Str);
				string msg = jd ["Msg"].Str;

				if (error != 1) {
					Debug.Log (msg);
					OnOKLogout ();
					ShowError (msg, "OK", false);
					btLogin.enabled = true;
					btLogin.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get ("webBtLogin");
					yield break;
				}

				if (error == 1) {
					print ("after login msg:" + msg);
					// Input fields are used only when the name has more than one character, so an
					// automatic login from Init keeps the values loaded in Awake.
					if (inputName.value.Length > 1) {
						uname = inputName.value;
						upass = inputPass.value;
					}

					string token = jd ["Token"].Str;
					string nick_name = jd ["NickName"].Str;
					string avatar = jd ["Avatar"].Str;
					// uid is passed both as id and as current, so user_cur follows uid whenever
					// uid is non-empty; uid and group_id keep their Awake values because the reply
					// does not set them.
					UserRecord (uid, uname, upass, group_id, nick_name, avatar, sex, uid, token);
					// isLogin is set before pushing, so only the first successful login after a
					// failed token check pushes.
					if (!isLogin) {
						isLogin = true;
						UserPush ();
					}
				}
			} catch (System.Exception ex) {
				Debug.Log ("error" + ex.Message);
			}
		} else {
			Debug.Log ("web has error" + web.error);
			OnOKLogout ();
			ShowError ("webTipNet", "OK", false);
		}
		btLogin.enabled = true;
		btLogin.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get ("webBtLogin");
	}

	private void OnDestroy ()
	{
		// Restores landscape only if this component switched to portrait.
		if (isVertical) {
			OutVerticalScreen ();
		}
	}

	/// <summary>
	/// Scans the JSON tokens for a property with this name whose value is a number or string and
	/// returns its text; property a in {"a":5} gives "5". Boolean, null, object or array values do
	/// not match and the scan goes on, and if nothing matches the result is an empty string.
	/// </summary>
	public string GetVal (string jsonString, string property)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader (jsonString);
		while (jsonReader.Read ()) {
			if (jsonReader.Token.ToString () == "PropertyName" && jsonReader.Value.ToString () == property) {
				jsonReader.Read ();

				if (jsonReader.Token.ToString () == "Double" || jsonReader.Token.ToString () == "Int"
				    || jsonReader.Token.ToString () == "String") {
					return jsonReader.Value.ToString ();
				}
			}
		}
		return string.Empty;
	}
	#endregion
}
