/*
 * Runs the online screens end to end against a local game server that each test starts on a
 * loopback port, and the code under test finds that port through the GAME_SERVER variable. Each
 * test builds its screens inside EngineLoop.Build and enters credentials. It then advances frames
 * with Tick, Run or RunUntil so the web requests and their callbacks finish before the asserts on
 * tips, labels and PlayerPrefs. The constructor resets the login flag and the language and adds
 * the audio manager. PlayerPrefs outlive EngineLoop.Reset, so later steps of a test read what
 * earlier steps stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The online part against the server's stand-in on a free loopback port (GAME_SERVER points there):
/// Login with the world ranking, the awards screen's upload through PushDataManager, and the older
/// game centre WebManager.
/// </summary>
public class OnlineTests : Host, IDisposable
{
	/// <summary>
	/// xUnit creates a new instance of the class for each fact, so each test gets its own server on
	/// its own port.
	/// </summary>
	readonly GameServerStandIn server = new GameServerStandIn();

	public OnlineTests()
	{
		// Binding to port 0 lets the operating system pick a free port. The listener is stopped at
		// once so the server can bind the same number.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server.Start(port);
		// Set only after the server is listening, so every request made from here on reaches it.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		Localization.language = "English";
		// GameKey.isLogin is static, so a login left over from an earlier test would otherwise
		// carry into this one.
		GameKey.isLogin = false;
		Sound();
	}

	void IDisposable.Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		server.Stop();
		// A plain Dispose() call cannot reach this explicit interface method, so it resolves to
		// the host's own Dispose, which runs last.
		Dispose();
	}

	static void Sound()
	{
		// Must be called again after each EngineLoop.Reset, as the login test does before its
		// second start.
		EngineLoop.Build(() => Add<AudioManager>("AudioManager").bgAudioSource = Add<AudioSource>("bg"));
	}

	static GameObject Tip()
	{
		TipMessage tip = Add<TipMessage>("tip");
		Add<UILabel>("label", tip.gameObject);
		// Returns a prefab: the panels instantiate their own copy, which TipText then finds by
		// type.
		return EngineLoop.Prefab(tip.gameObject);
	}

	static string TipText()
	{
		TipMessage tip = Object.FindObjectOfType<TipMessage>();
		// Gives null when no tip is on screen or it has already been destroyed.
		return tip == null ? null : tip.GetComponentInChildren<UILabel>().text;
	}

	static UIButton Button(string name, GameObject parent)
	{
		UIButton button = Add<UIButton>(name, parent);
		// The panels read or rewrite this child label as the button caption, for example the "Log
		// in" asserted after a refused login.
		Add<UILabel>("Label", button.gameObject);
		return button;
	}

	/// <summary>The login panel the menu opens, with its tip, menu and world ranking prefabs.</summary>
	static Login LoginPanel()
	{
		Login lg = null;
		EngineLoop.Build(() =>
		{
			lg = Add<Login>("worldRanKingUI");
			lg.btLogin = Button("btLogin", lg.gameObject);
			lg.tipPrafab = Tip();
			lg.mainMenu = EngineLoop.Prefab(Go("mainMenu"));
			WorldRankingManager wr = Add<WorldRankingManager>("worldRanking");
			// Four slots per list; leaderLabels 0 to 3 are later compared with the running,
			// archery, lifting and diving leaders.
			wr.leaderLabels = new UILabel[4];
			wr.userRecordLabels = new UILabel[4];
			lg.worldRanking = EngineLoop.Prefab(Fill(wr).gameObject);
			// Starts hidden so the tests can see whether a refused login left it shown.
			Fill(lg).loadingPanel.SetActive(false);
		});
		// One tick runs the panel's start code. On a later start this is where the stored
		// credentials are used to log in by themselves.
		EngineLoop.Tick();
		return lg;
	}

	static void Enter(Login lg, string mail, string password)
	{
		lg.inputName.value = mail;
		lg.inputPass.value = password;
		// No tick follows, so the caller decides when the reply is handled.
		lg.OnLogin();
	}

	/// <summary>
	/// Reads the raw prefs file so a test can check that a password never appears in it as typed.
	/// </summary>
	static string Prefs() { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")); }

	static WorldRankingManager Ranking()
	{
		// The ranking is instantiated only after the login reply arrives. This waits up to one
		// simulated second for it, then ticks once more so its start code fills the labels.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<WorldRankingManager>() != null, 1f));
		EngineLoop.Tick();
		return Object.FindObjectOfType<WorldRankingManager>();
	}

	[Fact]
	public void LoginChecksTheFormLogsInOpensTheRankingLogsInAgainOnStartAndCancels()
	{
		Login lg = LoginPanel();
		// The first two tries are meant to be stopped by the form checks before any request: the
		// address has no suffix, then the password is empty.
		Enter(lg, "ann@mail", "pw1");
		Enter(lg, "ann@mail.example", "");
		// With no network the request is refused locally. The network tip shows, the loading panel
		// stays hidden and the caption is left empty.
		Application.internetReachability = NetworkReachability.NotReachable;
		Enter(lg, "ann@mail.example", "pw1");
		EngineLoop.Tick();
		Assert.Equal("Please check your network", TipText());
		Assert.False(lg.loadingPanel.activeSelf);
		Assert.Equal("", lg.btLogin.GetComponentInChildren<UILabel>().text);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Enter(lg, "ann@mail.example", "pw1");
		// A good login stores a token and a nickname, sets GameKey.isLogin and opens the ranking.
		// It also destroys the Login object, which is why lg then compares equal to null.
		WorldRankingManager wr = Ranking();
		string token = PlayerPrefs.GetString("Token");
		Assert.True(GameKey.isLogin);
		Assert.NotEqual("", token);
		Assert.Equal("ann", PlayerPrefs.GetString("unick"));
		Assert.DoesNotContain("pw1", Prefs()); // kept encrypted for the next start
		// ann is ranked 1 with no scores yet, so every field of the record label reads 0.
		Assert.Equal("ann  1", wr.userLabel.text);
		Assert.Equal("0  0  0", wr.userRecordLabels[0].text);
		Assert.True(lg == null);

		// Reset drops the scene but keeps PlayerPrefs. The new panel therefore logs in by itself
		// from the stored mail and password and receives a new token.
		EngineLoop.Reset(); // the next start
		GameKey.isLogin = false;
		Sound();
		LoginPanel();
		Ranking().ClickReturnButton();
		Assert.True(GameKey.isLogin);
		Assert.NotEqual(token, PlayerPrefs.GetString("Token"));

		Application.internetReachability = NetworkReachability.NotReachable;
		// An offline start gets the network tip instead. Cancellation then clears the token, sets
		// running to -1 and sets dive_gold to 0.
		lg = LoginPanel();
		Assert.Equal("Please check your network", TipText());
		lg.Cancellation();
		Assert.False(GameKey.isLogin);
		Assert.Equal("", PlayerPrefs.GetString("Token"));
		Assert.Equal("-1", PlayerPrefs.GetString("running"));
		Assert.Equal("0", PlayerPrefs.GetString("dive_gold"));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		EngineLoop.Run(5f);
		// While the request is in flight the button is disabled. The wrong-password reply turns it
		// back on with its "Log in" caption.
		Enter(lg, "ann@mail.example", "wrong");
		Assert.False(lg.btLogin.enabled);
		EngineLoop.Tick();
		Assert.Equal("Wrong password", TipText());
		Assert.True(lg.btLogin.enabled);
		Assert.Equal("Log in", lg.btLogin.GetComponentInChildren<UILabel>().text);
		Assert.False(GameKey.isLogin);
		// Every test ends by checking that the engine logged no errors during the whole flow.
		Assert.Empty(EngineLoop.errors);
	}

	static void Awards()
	{
		EngineLoop.Build(() =>
		{
			awards a = Add<awards>("awards");
			a.player_sdk = EngineLoop.Prefab(Add<Animator>("sdk").gameObject);
			Fill(a);
			// Instantiating awards sends the upload through PushDataManager. Its tip prefab is
			// what shows a refused upload.
			Add<PushDataManager>("PushDataManager").tipPrafab = Tip();
		});
		// A tenth of a second of frames lets the upload and its reply finish.
		EngineLoop.Run(0.1f);
	}

	[Fact]
	public void AwardsOfALoggedInPlayerUploadTheScoresTheRankingThenShows()
	{
		Headset();
		Enter(LoginPanel(), "ann@mail.example", "pw1");
		Ranking().ClickReturnButton();
		string token = PlayerPrefs.GetString("Token");
		// Seeds save "dd" with running 20 and archery 30. Both are then expected to become this
		// run's 12.5 and 45.
		XmlManager.ObjectToXml("dd", new GameData { eventName = "", Medal = "", runningScore = 20f, archeryScore = 30f }, typeof(GameData));
		GameHelp.singlePlayerName = new List<string> { "sdk" };
		GameHelp.eventDifficult = 2;
		GameHelp.eventTypeIndex = 2;
		GameHelp.userIndex = 0;
		GameHelp.curEventSpriteName = "race";
		GameHelp.runingScore = 12.5f;
		GameHelp.archeryScore = 45f;
		GameHelp.liftingScore = 150f;
		GameHelp.divingScore = 80f;

		// The server does not know this token, so the upload is refused, the tip shows and
		// isPushed stays 0. The local save is still written.
		PlayerPrefs.SetString("Token", "forgotten");
		Awards();
		Assert.Equal("登录已过期，请重新登录", TipText());
		Assert.Equal(0, PlayerPrefs.GetInt("isPushed"));
		GameData save = Saved();
		Assert.Equal(12.5f, save.runningScore);
		Assert.Equal(45f, save.archeryScore);

		// With the real token the upload succeeds. A fresh ranking then shows ann first in all
		// four lists with this run's four scores.
		PlayerPrefs.SetString("Token", token);
		Awards();
		Assert.Equal(1, PlayerPrefs.GetInt("isPushed"));
		LoginPanel();
		WorldRankingManager wr = Ranking();
		Assert.Equal(new[] { "1. ann  1  12.5\n", "1. ann  1  45\n", "1. ann  1  150\n", "1. ann  1  80\n" }, wr.leaderLabels.Select(l => l.text));
		Assert.Equal("12.5  1  1", wr.userRecordLabels[0].text);
		Assert.Empty(EngineLoop.errors);
	}

	/// <summary>The game centre panel with the two-button tip prefab it loads.</summary>
	static WebManager GameCentre()
	{
		WebManager web = null;
		EngineLoop.Build(() =>
		{
			// A two-button dialog: DoubleButton1 and DoubleButton2 each carry a UIButtonMessage
			// and a label.
			TipManager tip = Add<TipManager>("Tip");
			tip.gameObject.AddComponent<AudioSource>();
			tip.tipGameObject = Go("bg", tip.gameObject);
			tip.singleButton = Go("single", tip.gameObject);
			tip.DoubleButton1 = Add<UIButtonMessage>("ok", tip.gameObject).gameObject;
			tip.DoubleButton2 = Add<UIButtonMessage>("no", tip.gameObject).gameObject;
			tip.tipLabel = Add<UILabel>("tipLabel", tip.gameObject);
			tip.DoubleButtonLabel1 = Add<UILabel>("label1", tip.DoubleButton1);
			tip.DoubleButtonLabel2 = Add<UILabel>("label2", tip.DoubleButton2);
			// Registered under the path WebManager loads its tip from, so the log-out prompt can
			// appear.
			Resources.registry["Prefabs/GameCenter/Tip"] = EngineLoop.Prefab(tip.gameObject);
			web = Add<WebManager>("WebManager", Go("GameCenter"));
			web.btLogin = Button("btLogin", web.gameObject);
			web.QQfig = new Material();
			Fill(web, "centerObj").panelLogin.SetActive(false);
		});
		// A tenth of a second lets the token check at start-up, and any login that follows,
		// finish.
		EngineLoop.Run(0.1f);
		return web;
	}

	static void Enter(WebManager web, string mail, string password)
	{
		web.inputName.value = mail;
		web.inputPass.value = password;
		web.OnLogin();
		// Unlike the Login overload this one ticks, so the reply has been handled by the time it
		// returns.
		EngineLoop.Tick();
	}

	static void Click(int button)
	{
		TipManager tip = Object.FindObjectOfType<TipManager>();
		// Fails the test if the dialog on screen is not the log-out prompt. Button 1 confirms and
		// button 2 declines, as the token checks after each call show.
		Assert.Equal("Log out of your account?", tip.tipLabel.text);
		(button == 1 ? tip.DoubleButton1 : tip.DoubleButton2).GetComponent<UIButtonMessage>().OnClick();
		EngineLoop.Tick();
		// The dialog destroys itself after either button.
		Assert.True(tip == null);
	}

	[Fact]
	public void GameCentreChecksTheTokenLogsInUploadsListsRegistersAndLogsOut()
	{
		// Stored mail, a password under upass2 and a token the server rejects. At start-up the
		// panel must log in again, get a new token, and only then upload the stored running score
		// of 11.
		PlayerPrefs.SetString("uname", "bo@mail.example");
		PlayerPrefs.SetString("upass2", "pw"); // as an older build kept it, in plain text
		PlayerPrefs.SetString("Token", "forgotten");
		PlayerPrefs.SetString("running", "11");
		WebManager web = GameCentre();
		Assert.Equal("bo@mail.example", web.qqnickname.text);
		Assert.NotEqual("forgotten", PlayerPrefs.GetString("Token"));
		Assert.Equal(1, PlayerPrefs.GetInt("isPushed")); // sent once logged in again, not with the forgotten token
		PlayerPrefs.SetInt("isPushed", 0);
		web.OnBack();

		web = GameCentre();
		// isPushed comes back to 1 after being reset, so the upload also runs on an open where the
		// token is still valid.
		Assert.Equal(1, PlayerPrefs.GetInt("isPushed"));
		web.ClickRank();
		EngineLoop.Tick();
		// run is private, so it is read by reflection. It holds one entry, bo, with the stored 11
		// as its score.
		var run = (List<DataType.Sports>)typeof(WebManager).GetField("run", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(web);
		Assert.Equal("bo", run.Single().nick_name);
		Assert.Equal("11", run[0].Score);

		// A refused password is not stored. The login panel shows again with the default nickname
		// text and the token is cleared.
		Enter(web, "bo@mail.example", "wrong");
		Assert.DoesNotContain("wrong", Prefs());
		Assert.True(web.panelLogin.activeSelf);
		Assert.Equal("快加入我们吧", web.qqnickname.text);
		Assert.Equal("", PlayerPrefs.GetString("Token"));
		web.OnRegister();
		EngineLoop.Tick();
		Enter(web, "1@1.example", "000000");
		Assert.Equal("yyy", PlayerPrefs.GetString("unick"));
		Assert.Equal("1@1.example", web.qqnickname.text);

		web.OnExit();
		EngineLoop.Tick();
		// Declining leaves the token in place; confirming at the next prompt clears it and hides
		// the loading overlay.
		Click(2);
		Assert.NotEqual("", PlayerPrefs.GetString("Token"));
		web.OnExit();
		EngineLoop.Tick();
		Click(1);
		Assert.Equal("", PlayerPrefs.GetString("Token"));
		Assert.False(web.loading.activeSelf);
		web.OnBack();
		server.Stop(); // the token check fails: the login is tried, and refused, all the same
		Assert.True(GameCentre().panelLogin.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	/// <summary>A signed upload as PushDataManager sends it; the server's Res.</summary>
	static string SignedPush(string token, string nonce, string signedNonce)
	{
		// Builds the four fields the upload sends. signedNonce can differ from the nonce sent, so
		// a mismatched signature can be tried.
		string timestamp = BackgroundFunction.CreateTimestamp().ToString();
		WWWForm form = new WWWForm();
		form.AddField("token", token);
		form.AddField("nonce", nonce);
		form.AddField("timestamp", timestamp);
		form.AddField("signature", BackgroundFunction.CreateSignature(token, signedNonce, timestamp));
		WWW web = new WWW("http://www.elrorix.example/api/version1/addnlsportsdata", form);
		// The request has to be complete as soon as it is constructed, because nothing ticks
		// between here and reading its text.
		Assert.True(web.isDone);
		// Returns the Res field as text so the callers can compare codes.
		return Boomlagoon.JSON.JSONObject.Parse(web.text)["Res"].ToString();
	}

	[Fact]
	public void TheServerTakesOnlyTheSignatureOfTheTokenNonceAndTimestampSent()
	{
		Enter(LoginPanel(), "ann@mail.example", "pw1");
		Ranking();
		string token = PlayerPrefs.GetString("Token"), nonce = BackgroundFunction.CreateRandomString();
		// Two draws give different nonces, so CreateRandomString does not return a fixed value.
		Assert.NotEqual(nonce, BackgroundFunction.CreateRandomString());
		// Res codes: 0 accepts a matching signature, 1 refuses a signature made over a different
		// nonce, and 2 refuses an unknown token.
		Assert.Equal("0", SignedPush(token, nonce, nonce));
		Assert.Equal("1", SignedPush(token, nonce, nonce + "x"));
		Assert.Equal("2", SignedPush("forgotten", nonce, nonce));
	}

	[Fact]
	public void LoginSendsOnlyAddressesOfTheEmailPattern()
	{
		Login lg = LoginPanel();
		// Surrounding spaces, dots and hyphens in the domain, and underscores in the name are
		// accepted. A space inside, a dot before the @, a doubled @, no suffix, and a one- or
		// eleven-letter suffix are refused.
		var mails = new[] { ("a_b-c.d@mail.example", true), ("a.b-c@mail.example", false), (" ann@sub.mail-x.example ", true), ("ann@mail", false),
			("ann@mail.e", false), ("ann@mail.abcdefghijk", false), ("a b@mail.example", false), ("ann.@mail.example", false), ("ann@@mail.example", false) };
		foreach (var (mail, sent) in mails)
		{
			// Re-enabled before each try because a sent request disables the button. So "sent"
			// should equal "button now disabled".
			lg.btLogin.enabled = true;
			Enter(lg, mail, "pw");
			Assert.True(sent != lg.btLogin.enabled, mail);
		}
	}

	[Fact]
	public void EachGenerationsCallerTakesOnlyItsOwnSuccessCode()
	{
		WebManager web = GameCentre(); // no account: the old generation refuses with "0"
		Assert.True(web.panelLogin.activeSelf);
		web.OnRegister();
		EngineLoop.Tick();
		// The first registration succeeds and triggers an upload that sets isPushed to 1. The
		// second is refused, so isPushed stays at the 0 set just before it.
		Assert.Equal(1, PlayerPrefs.GetInt("isPushed"));
		PlayerPrefs.SetInt("isPushed", 0);
		web.OnRegister(); // the mailbox is taken
		EngineLoop.Tick();
		Assert.Equal(0, PlayerPrefs.GetInt("isPushed"));

		Login lg = LoginPanel(); // the new generation answers the same account with 0, a wrong password with 1
		// Seven zeros is the wrong password, so there is no login. After five seconds the six-zero
		// password logs in as yyy, ranked 1.
		Enter(lg, "1@1.example", "0000000");
		EngineLoop.Tick();
		Assert.False(GameKey.isLogin);
		EngineLoop.Run(5f);
		Enter(lg, "1@1.example", "000000");
		Assert.Equal("yyy  1", Ranking().userLabel.text);
		Assert.Empty(EngineLoop.errors);
	}
}
