/*
 * Builds the menu's panels as game objects shaped the way the menu code reads them, for the menu
 * tests. xUnit makes a new instance for every test, so the constructor resets GameHelp, the
 * language, the opened URLs and the touch state before each one. Each helper builds a panel and
 * names its children as the code looks them up, and Fill wires the rest. Menu builds the calendar,
 * multiplayer, medal, brain and team panels once each and keeps them as prefabs for the main menu
 * to open.
 */
using UnityEngine;

/// <summary>Builds the menu's screens as prefabs hold them; Fill wires what the inspector would.</summary>
public abstract class MenuHost : Host
{
	protected AudioManager audio;
	/// <summary>
	/// Card order for People and Multiplay. In the tests, index 1 is mmt, index 2 is bj and index 4
	/// is ddh.
	/// </summary>
	protected static readonly string[] keys = { "sdk", "mmt", "bj", "ssx", "ddh" };

	protected MenuHost()
	{
		Localization.language = "English";
		GameHelp.MultiPlayName.Clear();
		GameHelp.playMode = GameHelp.SingleMode;
		GameHelp.eventTypeIndex = 2;
		GameHelp.eventDifficult = 0;
		GameHelp.curEventName = GameHelp.curEventSpriteName = null;
		Application.openedURLs.Clear();
		UICamera.currentTouch.current = null;
	}

	/// <summary>
	/// The save goes to "dd" through XmlManager. events and medals are comma-joined lists, such as
	/// "scene2,scene7".
	/// </summary>
	protected static void Save(int money, string bought = "sdk", string events = "", string medals = "")
	{
		XmlManager.ObjectToXml("dd", new GameData { Language = "English", Money = money, UserName = "sdk", boughtPlayerName = bought, eventName = events, Medal = medals }, typeof(GameData));
	}

	/// <summary>
	/// Click handlers read UICamera.currentTouch.current to tell which child was clicked.
	/// </summary>
	protected static GameObject Touch(GameObject go) { UICamera.currentTouch.current = go; return go; }

	protected static GameObject Part(GameObject go, string name) { return go.transform.FindChild(name).gameObject; }

	/// <summary>
	/// Replaces the scene loader with one that records the name, then runs start and one frame. It
	/// returns null if nothing was loaded.
	/// </summary>
	protected static string Loads(System.Action start)
	{
		string loaded = null;
		EngineLoop.SceneLoader = name => loaded = name;
		start();
		EngineLoop.Tick();
		return loaded;
	}

	protected void Audio() { audio = Fill(Add<AudioManager>("AudioManager")); }

	/// <summary>The event calendar; its first week (startData) began the given number of weeks before this one.</summary>
	protected static eventMessage Calendar(int weeksAgo)
	{
		eventMessage e = Add<eventMessage>("eventUI");
		// DayOfWeek counts Sunday as 0, so subtracting it reaches this week's Sunday, and each
		// week back subtracts 7 more days. On a Wednesday with weeksAgo 2 that is 3 + 14 = 17
		// days.
		System.DateTime sunday = System.DateTime.Now.AddDays(-(int)System.DateTime.Now.DayOfWeek - 7 * weeksAgo);
		e.startData = int.Parse(sunday.ToString("yyyyMMdd"));
		e.eventPanel = EngineLoop.Prefab(Fill(Add<EventInfo>("eventCard")).gameObject);
		for (int i = 0; i < 20; i++) e.mapPoint[i] = Go("mapPoint" + i, e.gameObject);
		// 39 scene objects make three per week over thirteen weeks, and all of them start hidden.
		for (int i = 0; i < 39; i++) (e.eventsList[i] = Go("scene" + (i + 1), e.gameObject)).SetActive(false);
		ChoosePeopleMessage people = People();
		// The people panel points back at the calendar and becomes its selectPlayer prefab.
		people.singleSelectEvent = e.gameObject;
		e.selectPlayer = EngineLoop.Prefab(people.gameObject);
		Fill(e);
		Add<UILabel>("Label", e.userMoney);
		e.eventInfoscrollView.AddComponent<UIPanel>();
		e.topEventName.AddComponent<UIPanel>();
		e.myGrid.AddComponent<UIGrid>();
		return e;
	}

	protected static ChoosePeopleMessage People()
	{
		ChoosePeopleMessage p = Add<ChoosePeopleMessage>("peoplechoose");
		for (int i = 0; i < 5; i++)
		{
			// Each card is a toggle named after its key, with the paymoney, buyButton and bg_hei
			// children that the tests look up through Part.
			GameObject card = Add<UIToggle>(keys[i], p.gameObject).gameObject;
			Go("paymoney", card);
			Go("buyButton", card);
			Go("bg_hei", card);
			p.playerSprite[i] = card;
		}
		return Fill(p);
	}

	protected static MultiplayMode Multiplay()
	{
		MultiplayMode m = Add<MultiplayMode>("MultiplayModeUI");
		for (int i = 0; i < 4; i++)
		{
			m.eventTypePanel[i] = Go("type" + i, m.gameObject);
			m.eventBoxPanel[i] = Go("box" + i, m.gameObject);
		}
		for (int i = 0; i < 20; i++)
		{
			// Five cards go in each box: card i sits in box i / 5, so card 6, scene7, is in box 1.
			m.eventCards[i] = Add<UIButton>("scene" + (i + 1), m.eventBoxPanel[i / 5]).gameObject;
			Go("Sprite", m.eventCards[i]);
		}
		selectPlayer s = Add<selectPlayer>("SelectPeoplePanel", m.gameObject);
		m.SelectPeoplePanel = s.gameObject;
		Fill(m);
		s.playerAudio = new AudioSource[5];
		string[] white = { "baishandiankong", "baimiaomiao", "baibajun", "baishensuan", "baidoudou" };
		for (int i = 0; i < 5; i++)
		{
			s.players[i] = Go(keys[i], s.gameObject);
			s.playerCards[i] = Add<TweenPosition>("card" + i, s.gameObject).gameObject;
			s.playerCards[i].GetComponent<TweenPosition>().enabled = false;
			Add<UILabel>("Label", s.playerCards[i]);
			Add<UILabel>("name", s.playerCards[i]);
			s.playerSprite[i] = Add<UISprite>("pic" + i, s.gameObject);
			// Each picture starts with its sprite from this list, the one a reset selection is
			// expected to restore.
			s.playerSprite[i].spriteName = white[i];
			s.playerSprite[i].gameObject.AddComponent<BoxCollider>();
			s.playerAudio[i] = Add<AudioSource>("voice" + i, s.gameObject);
			// An empty clip gives each voice source something to play.
			s.playerAudio[i].clip = new AudioClip();
		}
		s.MultiplayMainMenu = m;
		s.SelectEventPanel = m.SelectSportPanel;
		// The panel is filled and then hidden until the event choice is finished.
		Fill(s).gameObject.SetActive(false);
		return m;
	}

	protected static MedalMessage Medals(params string[] events)
	{
		MedalMessage m = Add<MedalMessage>("medalUI");
		m.awardsEventSprite = new GameObject[events.Length];
		for (int j = 0; j < events.Length; j++)
		{
			m.awardsEventSprite[j] = Go(events[j], m.gameObject);
			UISprite title = Add<UISprite>("eventName" + (j + 1), m.awardsEventSprite[j]);
			title.color = new Color(0.4f, 0.4f, 0.4f, 1f);
			title.gameObject.AddComponent<UIButton>();
			// Each event's medal starts hidden.
			Add<UISprite>("medal", m.awardsEventSprite[j]).gameObject.SetActive(false);
		}
		// All three guide objects start hidden.
		Fill(m).study_click.SetActive(false);
		m.study_Slide.SetActive(false);
		m.study_labelChange.SetActive(false);
		return m;
	}

	protected static brainShowManager BrainShow()
	{
		brainShowManager b = Add<brainShowManager>("brainShow");
		b.kuangkaung = new GameObject[7];
		// Seven selection frames, one per ability.
		for (int i = 0; i < 7; i++) b.kuangkaung[i] = Go("kuang" + i, b.gameObject);
		Fill(b).study.SetActive(false);
		return b;
	}

	protected mainMnueMessage Menu()
	{
		Audio();
		mainMnueMessage m = Add<mainMnueMessage>("mainMnue");
		eventMessage calendar = Calendar(2);
		// Each panel is built once and kept as a prefab. peoplechoose reuses the calendar's
		// selectPlayer prefab rather than building a second one.
		m.eventUI = EngineLoop.Prefab(calendar.gameObject);
		m.peoplechoose = calendar.selectPlayer;
		m.teamUI = EngineLoop.Prefab(Add<team>("teamUI").gameObject);
		m.MultiplayModeUI = EngineLoop.Prefab(Multiplay().gameObject);
		m.medalUI = EngineLoop.Prefab(Medals("scene1").gameObject);
		m.brainShowPrefab = EngineLoop.Prefab(BrainShow().gameObject);
		m.worldRanKingUI = EngineLoop.Prefab(Go("worldRanking"));
		return Fill(m);
	}
}
