// Stand-in for the game's online server: a small HTTP service on 127.0.0.1 (HttpListener) that the WWW stand-in
// reaches when GAME_SERVER points here. It keeps in memory the accounts, tokens and scores it is given and
// computes every answer from them. The header X-Original-Host tells the two generations the scripts call apart:
// a host with "elrorix" is the new one (Login, PushDataManager: Res 0 is success), any other the old one
// (WebManager: Res 1 is success). An account is made by mailboxregister, or by the first login of an e-mail the
// server doesn't know (the scripts have no sign-up screen); a later login needs the same password and each login
// hands out a new token. New-generation credentials come AES-encrypted twice, and its signed calls carry token,
// nonce, timestamp and signature, checked as BackgroundFunction computes them (same key and IV, same hash).
// Res is a JSON number or string as each caller parses it (ToString() or .Str).
//   new  POST /api/version1/login                       Res 0, Token, NickName, Avatar | Res 1, Msg, En_Msg
//   new  GET  /api/version1/getnLsportsleaderboard      signed: Res 0, Res_Null 6 (has data) or 5, the player's
//                                                       rank, best and golds per sport, Data: top three per sport
//                                                       | Res 1 bad signature, Res 2 unknown token
//   new  GET  /api/version1/getnLsportsworldleaderboard ?Token=: Res 0, Data: every player per sport | Res 2
//   new  POST /api/version1/addnlsportsdata             signed: keeps better bests and the title, adds the golds;
//                                                       Res 0 | Res 1, Res 2
//   old  GET  /api/user/token                           Res 1 known token | Res 0
//   old  POST /api/version1/login                       Res "1", Token, NickName, Avatar | Res "0", Msg
//   old  POST /api/version1/mailboxregister             Res "1" | Res "0", Msg (name taken, passwords differ)
//   old  GET  /api/version1/getnLsportsleaderboard      ?Token=: Data: top three per sport (empty if unknown)
//   old  POST /api/version1/addnlsportsdata             keeps better bests and the title; Res 1 | Res 0
//   both GET  /api/unity/time.aspx                      the server's time as text
// Running scores are times (lower is better), the others points; a negative score means none.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class GameServerStandIn
{
	const string AesKey = "Nl7sPorTs#Key016", AesIV = "Nl7sPorTs#Iv0016"; // as in BackgroundFunction
	static readonly string[] Sports = { "Running", "Dive", "Weightlifting", "Archery" }; // IDs 1 to 4
	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	class Account
	{
		public string Password, NickName, Title = "1";
		public double[] Best = { -1, -1, -1, -1 };
		public int[] Gold = new int[4];
		public bool HasData;
	}

	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
	HttpListener listener;

	public void Start(int port)
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop() { listener.Close(); }

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			byte[] body;
			try
			{
				HttpListenerRequest req = c.Request;
				NameValueCollection f = HttpUtility.ParseQueryString(req.Url.Query);
				using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) f.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
				bool newGen = (req.Headers["X-Original-Host"] ?? "").Contains("elrorix");
				object reply;
				lock (accounts) reply = Route(newGen, req.Url.AbsolutePath.ToLowerInvariant(), f);
				if (reply == null) c.Response.StatusCode = 404;
				body = Encoding.UTF8.GetBytes(reply as string ?? JsonSerializer.Serialize(reply, Json));
			}
			catch (Exception e)
			{
				c.Response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}

	object Route(bool newGen, string path, NameValueCollection f)
	{
		switch (path)
		{
			case "/api/unity/time.aspx": return DateTime.Now.ToString();
			case "/api/user/token": return Reply(tokens.ContainsKey(f["Token"] ?? "") ? 1 : 0, "", "");
			case "/api/version1/mailboxregister": return Register(f);
			case "/api/version1/login": return newGen ? NewLogin(f) : LogIn(f["UserName"], f["UserPwd"], "1", "0");
			case "/api/version1/getnlsportsleaderboard": return newGen ? Leaderboard(f) : OldLeaderboard(f);
			case "/api/version1/getnlsportsworldleaderboard": return WorldLeaderboard(f);
			case "/api/version1/addnlsportsdata": return newGen ? Push(f) : OldPush(f);
		}
		return null;
	}

	static Dictionary<string, object> Reply(object res, string msg, string enMsg)
	{
		return new Dictionary<string, object> { { "Res", res }, { "Msg", msg }, { "En_Msg", enMsg } };
	}

	Dictionary<string, object> LogIn(string name, string password, object ok, object refused)
	{
		if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) return Reply(refused, "用户名或密码为空", "Empty user name or password");
		Account a;
		if (!accounts.TryGetValue(name, out a)) accounts[name] = a = new Account { Password = password, NickName = name.Split('@')[0] };
		else if (a.Password != password) return Reply(refused, "密码错误", "Wrong password");
		string token = Guid.NewGuid().ToString("N");
		tokens[token] = a;
		Dictionary<string, object> r = Reply(ok, "登录成功", "Logged in");
		r["Token"] = token;
		r["NickName"] = a.NickName;
		r["Avatar"] = "";
		return r;
	}

	object NewLogin(NameValueCollection f)
	{
		string name, password;
		try
		{
			name = Decrypt(Decrypt(f["userName"]));
			password = Decrypt(Decrypt(f["userPwd"]));
		}
		catch (Exception)
		{
			return Reply(1, "参数错误", "Bad parameters");
		}
		return LogIn(name, password, 0, 1);
	}

	object Register(NameValueCollection f)
	{
		string name = f["UserName"], password = f["Password"];
		if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password) || password != f["Password2"]) return Reply("0", "信息不完整或两次密码不一致", "Missing field or passwords differ");
		if (accounts.ContainsKey(name)) return Reply("0", "该邮箱已注册", "Already registered");
		accounts[name] = new Account { Password = password, NickName = string.IsNullOrEmpty(f["NickName"]) ? name.Split('@')[0] : f["NickName"] };
		return Reply("1", "注册成功", "Registered");
	}

	// The refusal of a signed call, or null with its account: Res 2 for an unknown token, Res 1 for a signature
	// that isn't the one BackgroundFunction.CreateSignature gives.
	Dictionary<string, object> Check(NameValueCollection f, out Account a)
	{
		if (!tokens.TryGetValue(f["token"] ?? "", out a)) return Reply(2, "登录已过期，请重新登录", "Please log in again");
		string[] parts = { f["token"], f["nonce"] ?? "", f["timestamp"] ?? "" };
		Array.Sort(parts, string.CompareOrdinal);
		string signature = Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(parts))));
		return f["signature"] == signature ? null : Reply(1, "签名错误", "Bad signature");
	}

	static string Decrypt(string s)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(AesKey);
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(s), Encoding.UTF8.GetBytes(AesIV)));
		}
	}

	// Each sport's players with a score, best first, at most top of them.
	List<Dictionary<string, object>> Data(int top)
	{
		List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
		for (int i = 0; i < Sports.Length; i++)
		{
			int sign = i == 0 ? 1 : -1;
			foreach (Account a in accounts.Values.Where(b => b.Best[i] >= 0).OrderBy(b => sign * b.Best[i]).Take(top))
				data.Add(new Dictionary<string, object> {
					{ "ID", i + 1 }, { "Title", a.Title }, { "Score", a.Best[i] }, { "Best" + Sports[i], a.Best[i] },
					{ Sports[i] + "Gold", a.Gold[i] }, { "NickName", a.NickName }, { "Avatar", "" }, { "NationalityImg", "" } });
		}
		return data;
	}

	object Leaderboard(NameValueCollection f)
	{
		Account a;
		Dictionary<string, object> r = Check(f, out a);
		if (r != null)
		{
			r["Res_Null"] = 5;
			return r;
		}
		r = Reply(0, "成功", "OK");
		r["Res_Null"] = a.HasData ? 6 : 5;
		for (int i = 0; i < Sports.Length; i++)
		{
			int gold = a.Gold[i];
			r["User" + Sports[i] + "GoldRanked"] = a.Best[i] < 0 && gold == 0 ? "暂无排名" : (object)(1 + accounts.Values.Count(b => b.Gold[i] > gold));
			r["UserBest" + Sports[i]] = Math.Max(a.Best[i], 0);
			r["User" + Sports[i] + "Gold"] = gold;
		}
		double title;
		r["UserTitle"] = double.TryParse(a.Title, NumberStyles.Float, CultureInfo.InvariantCulture, out title) ? title : (object)a.Title;
		r["NickName"] = a.NickName;
		r["Avatar"] = "";
		r["NationalityImg"] = "";
		r["Data"] = Data(3);
		return r;
	}

	object WorldLeaderboard(NameValueCollection f)
	{
		if (!tokens.ContainsKey(f["Token"] ?? "")) return Reply(2, "登录已过期，请重新登录", "Please log in again");
		Dictionary<string, object> r = Reply(0, "成功", "OK");
		r["Data"] = Data(int.MaxValue);
		return r;
	}

	object OldLeaderboard(NameValueCollection f)
	{
		bool known = tokens.ContainsKey(f["Token"] ?? "");
		Dictionary<string, object> r = Reply(known ? 1 : 0, known ? "成功" : "请先登录", known ? "OK" : "Please log in");
		r["Data"] = known ? Data(3) : new List<Dictionary<string, object>>();
		return r;
	}

	object Push(NameValueCollection f)
	{
		Account a;
		Dictionary<string, object> r = Check(f, out a);
		if (r != null) return r;
		Keep(a, f, true);
		for (int i = 0; i < Sports.Length; i++)
		{
			int gold;
			if (int.TryParse(f[Sports[i].ToLowerInvariant() + "Gold"], out gold)) a.Gold[i] += gold;
		}
		return Reply(0, "上传成功", "Uploaded");
	}

	object OldPush(NameValueCollection f)
	{
		Account a;
		if (!tokens.TryGetValue(f["Token"] ?? "", out a)) return Reply(0, "请先登录", "Please log in");
		Keep(a, f, false);
		return Reply(1, "上传成功", "Uploaded");
	}

	// Takes the title and each better score; the new generation names the fields in lower case.
	static void Keep(Account a, NameValueCollection f, bool lower)
	{
		string title = f[lower ? "title" : "Title"];
		if (!string.IsNullOrEmpty(title)) a.Title = title;
		for (int i = 0; i < Sports.Length; i++)
		{
			double v;
			if (double.TryParse(f[lower ? Sports[i].ToLowerInvariant() : Sports[i]], NumberStyles.Float, CultureInfo.InvariantCulture, out v)
				&& v >= 0 && (a.Best[i] < 0 || (i == 0 ? v < a.Best[i] : v > a.Best[i])))
				a.Best[i] = v;
		}
		a.HasData = true;
	}
}
