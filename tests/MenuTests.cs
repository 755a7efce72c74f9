/*
 * Opens the main menu and each panel that MenuHost builds, then calls their click handlers
 * directly. It checks what the panels show, what they write to PlayerPrefs and what the saved
 * GameData holds when read back through Saved. Time passes through EngineLoop: Tick runs one frame
 * and Run runs simulated seconds, which tweens and timed guide steps need. Touch sets the clicked
 * object before any handler that takes its target from the current touch. Most tests end by
 * checking that EngineLoop.errors is empty, so nothing was logged along the way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : MenuHost
{
	/// <summary>
	/// Builds the menu and runs one frame, so it is up before a test clicks anything.
	/// </summary>
	mainMnueMessage StartMenu()
	{
		mainMnueMessage menu = null;
		EngineLoop.Build(() => menu = Menu());
		EngineLoop.Tick();
		return menu;
	}

	[Fact]
	public void MenuOpensEachPanelHandingItTheCameraAndReturnShowsTheMenu()
	{
		mainMnueMessage menu = StartMenu();
		GameObject camera = menu.mainMnueCamera;
		Assert.Equal(500, Saved().Money);
		Assert.True(audio.bgAudioSource.isPlaying);

		// Opening a panel hides the main camera and hands it to the panel, and the panel's return
		// turns the camera back on.
		menu.ClickEvent();
		Assert.False(camera.activeSelf);
		Assert.Equal("single", GameHelp.playMode);
		eventMessage calendar = Object.FindObjectOfType<eventMessage>();
		Assert.Same(camera, calendar.mainMnuecamera);
		EngineLoop.Tick();
		calendar.ClickReturnButton();
		EngineLoop.Tick();
		Assert.True(camera.activeSelf);
		menu.ClickMultiplayMode();
		Assert.Equal("Multiplay", GameHelp.playMode);
		MultiplayMode multi = Object.FindObjectOfType<MultiplayMode>();
		Assert.Same(camera, multi.mainMnuecamera);
		EngineLoop.Tick();
		multi.ClickReturnButton();
		Assert.True(camera.activeSelf);
		menu.ClickMedal();
		EngineLoop.Tick();
		Object.FindObjectOfType<MedalMessage>().ClickReturnButton();
		Assert.True(camera.activeSelf);
		menu.ClickBrainShow();
		EngineLoop.Tick();
		Object.FindObjectOfType<brainShowManager>().ReturnToMain();
		Assert.True(camera.activeSelf);
		// ClickMainmnueButton picks the panel to open from the name of the touched object.
		Touch(Go("teamUI"));
		menu.ClickMainmnueButton();
		EngineLoop.Tick();
		Assert.False(camera.activeSelf);
		Object.FindObjectOfType<team>().ClickReturnButton();
		Assert.True(camera.activeSelf);
		Touch(Go("peoplechoose"));
		menu.ClickMainmnueButton();
		EngineLoop.Tick();
		Assert.False(camera.activeSelf);
		Assert.NotNull(Object.FindObjectOfType<ChoosePeopleMessage>());

		// The more panel slides to −80 on one click and back to 0 on the next, each within 0.6
		// seconds.
		menu.ClickMore();
		EngineLoop.Run(0.6f);
		Assert.Equal(-80f, menu.morePlan.transform.localPosition.y, 3);
		menu.ClickMore();
		EngineLoop.Run(0.6f);
		Assert.Equal(0f, menu.morePlan.transform.localPosition.y, 3);
		menu.ClickMoreApp();
		// The constructor cleared the opened URLs, so exactly one came from this click.
		Assert.Single(Application.openedURLs);

		// Opening the world ranking destroys the menu and leaves an instance of its prefab.
		menu.ClickWorldRanking();
		EngineLoop.Tick();
		Assert.True(menu == null);
		Assert.NotNull(GameObject.Find("worldRanking(Clone)"));
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void SoundAndMusicSwitchesFlipTheirSpritesAndPreferences()
	{
		mainMnueMessage menu = StartMenu();
		// Both switches start from their "on" sprites.
		menu.valuem.normalSprite = "yinxiao";
		menu.music.normalSprite = "yinyue";
		// Turning sound off swaps the sprite and stores stopSound = 1. After that, neither the
		// menu's button sound nor bj's voice on card 2 plays.
		menu.ClickValuem();
		Assert.Equal("guanbiyinxiao", menu.valuem.normalSprite);
		Assert.Equal(1, PlayerPrefs.GetInt("stopSound"));
		menu.ClickMoreApp();
		Assert.False(menu.normalBottonAudioSource.isPlaying);
		ChoosePeopleMessage people = null;
		EngineLoop.Build(() => people = People());
		EngineLoop.Tick();
		// OnToggleChange reads UIToggle.current, so it is set before the call.
		UIToggle.current = people.playerSprite[2].GetComponent<UIToggle>();
		UIToggle.current.value = true;
		people.OnToggleChange();
		Assert.False(people.bjAudioAS.isPlaying);
		// A second click turns sound back on.
		menu.ClickValuem();
		menu.ClickMoreApp();
		Assert.True(menu.normalBottonAudioSource.isPlaying);

		// Music off stops the background source and stores stopMusic = 1.
		menu.ClickMusic();
		Assert.Equal("guanbiyinyue", menu.music.normalSprite);
		Assert.Equal(1, PlayerPrefs.GetInt("stopMusic"));
		Assert.False(audio.bgAudioSource.isPlaying);
		// A menu built while that preference is set does not restart the music.
		EngineLoop.Build(() => Fill(Add<mainMnueMessage>("mainMnue")));
		EngineLoop.Tick();
		Assert.False(audio.bgAudioSource.isPlaying);
		menu.ClickMusic();
		Assert.True(audio.bgAudioSource.isPlaying);
	}

	[Fact]
	public void LanguageSwitchesBetweenChineseAndTraditionalIsSavedAndTheMenuOpensInIt()
	{
		mainMnueMessage menu = StartMenu();
		// The first switch saves "Chinese" and shows the fanti sprite; the next switch saves "TC"
		// and shows jianti.
		menu.Clicklanguage_fan();
		Assert.Equal("fanti", menu.language.normalSprite);
		Assert.Equal("Chinese", Saved().Language);
		// A menu rebuilt from the save shows the matching sprite and title picture, and
		// Localization returns different thisWeek text for the two saved languages.
		menu = StartMenu();
		Assert.Equal("fanti", menu.language.normalSprite);
		Assert.True(menu.titlePic_CN.activeSelf && !menu.titlePic_EN.activeSelf);
		Assert.Equal("本周赛事", Localization.Get("thisWeek"));
		menu.Clicklanguage_fan();
		Assert.Equal("jianti", menu.language.normalSprite);
		Assert.Equal("TC", Saved().Language);
		menu = StartMenu();
		Assert.Equal("jianti", menu.language.normalSprite);
		Assert.Equal("本週賽事", Localization.Get("thisWeek"));
	}

	/// <summary>
	/// Saves the given coins, then lets the calendar run a tenth of a second.
	/// </summary>
	eventMessage OpenCalendar(int money, int weeksAgo)
	{
		Save(money);
		eventMessage calendar = null;
		EngineLoop.Build(() => { Audio(); calendar = Calendar(weeksAgo); });
		EngineLoop.Run(0.1f);
		return calendar;
	}

	static string[] Cards(eventMessage e)
	{
		// Sprite names of the first three cards in the calendar's grid.
		return Enumerable.Range(0, 3).Select(i => e.myGrid.transform.GetChild(i).GetComponent<EventInfo>().curEventSprite.spriteName).ToArray();
	}

	static void Focus(eventMessage e, float x)
	{
		// The scroll position decides which card is in focus. The tests use x 0 for the first
		// card, −500 for the second and −1200 for the third, and the 0.05 seconds let the calendar
		// react.
		e.eventInfoscrollView.transform.localPosition = new Vector3(x, 0f, 0f);
		EngineLoop.Run(0.05f);
	}

	[Fact]
	public void CalendarShowsTheWeeksEventsAndBuysTheFocusedOne()
	{
		// On a Sunday the stored next-week date is today and the week index still last week's.
		PlayerPrefs.SetInt("NextWeekData", int.Parse(System.DateTime.Now.ToString("yyyyMMdd")));
		PlayerPrefs.SetInt("weekIndex", 2);
		// With the stored week index 2 and the calendar started two weeks ago, the week shown is
		// the third group of three, scenes 7 to 9.
		eventMessage e = OpenCalendar(600, 2);
		Assert.Equal(new[] { "scene7", "scene8", "scene9" }, Cards(e));
		Assert.Equal(Localization.Get("eventName7"), e.eventNameLabel.text);
		// The first card's level sprite is gaojitou and the third's is zhongjitou; the name and
		// level follow the focus.
		Assert.Equal("gaojitou", e.eventLevel.spriteName);

		Focus(e, -1200f);
		Assert.Equal(Localization.Get("eventName9"), e.eventNameLabel.text);
		Assert.Equal("zhongjitou", e.eventLevel.spriteName);

		// Buying asks for confirmation first. Confirming charges 100 coins, taking 600 to 500,
		// stores scene9 as the level to load and sets the event's name and difficulty.
		e.ClickOkButton();
		Assert.True(e.buyEventTip.activeSelf);
		e.BuyEventSureBt();
		EngineLoop.Tick();
		Assert.Equal(500, Saved().Money);
		Assert.Equal("scene9", PlayerPrefs.GetString("loadlevelName"));
		Assert.Equal(Localization.Get("eventName9"), GameHelp.curEventName);
		Assert.Equal(1, GameHelp.eventDifficult);
		Assert.Equal(2, GameHelp.eventTypeIndex);
		// The calendar is destroyed and the character chooser opens.
		Assert.True(e == null);
		Assert.NotNull(Object.FindObjectOfType<ChoosePeopleMessage>());
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void CalendarWrapsWeekThirteenToOneAndChargesOnlyWhatTheCoinsCover()
	{
		// Twelve weeks back gives the thirteenth group, scenes 37 to 39, and the next week wraps
		// to scenes 1 to 3.
		eventMessage e = OpenCalendar(50, 12);
		Assert.Equal(new[] { "scene37", "scene38", "scene39" }, Cards(e));
		e.ClickNextWeek();
		Assert.Equal(new[] { "scene1", "scene2", "scene3" }, Cards(e));
		e.ClickNextWeek();
		Assert.Equal(new[] { "scene37", "scene38", "scene39" }, e.eventsList.Where(g => g.activeSelf).Select(g => g.name));

		// The second card costs more than the 50 coins held, so the poor-money tip shows, nothing
		// is charged and no level is stored.
		Focus(e, -500f);
		e.ClickOkButton();
		e.BuyEventSureBt();
		Assert.True(e.poorMoneyTip.activeSelf);
		Assert.Equal(50, Saved().Money);
		Assert.Equal("", PlayerPrefs.GetString("loadlevelName"));

		// The week's first card, scene37, starts on the OK click alone, with no confirmation and
		// no charge.
		Focus(e, 0f);
		e.ClickOkButton();
		Assert.Equal(50, Saved().Money);
		Assert.Equal("scene37", PlayerPrefs.GetString("loadlevelName"));
	}

	[Fact]
	public void CharactersBoughtAreUnlockedAndOnlyAnOwnedChoiceStarts()
	{
		// sdk and bj are bought, and a card that isn't bought shows its bg_hei cover.
		Save(7600, "sdk,bj");
		ChoosePeopleMessage p = null;
		EngineLoop.Build(() => { Audio(); p = People(); });
		EngineLoop.Tick();
		System.Func<int, string, GameObject> part = (i, name) => Part(p.playerSprite[i], name);
		Assert.False(part(2, "bg_hei").activeSelf);
		Assert.True(part(1, "bg_hei").activeSelf);

		// Choosing mmt, which isn't bought, hides start and leaves the saved user as sdk.
		UIToggle.current = p.playerSprite[1].GetComponent<UIToggle>();
		UIToggle.current.value = true;
		p.OnToggleChange();
		Assert.False(p.startButton.activeSelf);
		Assert.Equal("sdk", Saved().UserName);

		Touch(part(1, "buyButton"));
		p.ClickBuyButton();
		Assert.True(p.surePanel.activeSelf);
		// mmt costs 7500 of the 7600 coins; it is appended to the bought list and becomes the
		// saved user.
		p.BuyPlayer();
		Assert.Equal(100, Saved().Money);
		Assert.Equal("sdk,bj,mmt", Saved().boughtPlayerName);
		Assert.Equal("mmt", Saved().UserName);
		Assert.True(p.startButton.activeSelf);

		// ddh costs more than the 100 coins left, so the money panel shows and nothing is charged.
		Touch(part(4, "buyButton"));
		p.ClickBuyButton();
		p.BuyPlayer();
		Assert.True(p.moneyPanel.activeSelf);
		Assert.Equal(100, Saved().Money);

		// Starting the single game loads gameLoading and stops the background music.
		Assert.Equal("gameLoading", Loads(p.StartSingleGame));
		Assert.False(audio.bgAudioSource.isPlaying);
	}

	static void Pick(selectPlayer s, int i)
	{
		// A pick done the way a player makes it: touch the picture, pick it, confirm.
		Touch(s.playerSprite[i].gameObject);
		s.ClickPlayerPic();
		s.ClickOKButton();
	}

	[Fact]
	public void MultiplayUnlocksPlayedEventsAndPicksTwoCharactersInOrder()
	{
		Save(500, "sdk", "scene2,scene7", "jinpai,yinpai");
		MultiplayMode m = null;
		EngineLoop.Build(() => { Audio(); m = Multiplay(); });
		EngineLoop.Tick();
		// Only played events unlock: scene7 (card 6) is enabled and scene1 (card 0) is not.
		Assert.True(m.eventCards[6].GetComponent<UIButton>().isEnabled);
		Assert.False(m.eventCards[0].GetComponent<UIButton>().isEnabled);
		// The diving button shows box 1, where card 6 sits, and hides the others.
		m.ClickDivingButton();
		Assert.True(m.eventBoxPanel[1].activeSelf && !m.eventBoxPanel[2].activeSelf);

		Touch(m.eventCards[6]);
		m.ClickEventPic();
		Assert.Equal("scene7", PlayerPrefs.GetString("loadlevelName"));
		// Finishing the choice stores that box's index, 1, as eventTypeIndex.
		m.SelectEventFinish();
		Assert.Equal(1, GameHelp.eventTypeIndex);
		selectPlayer s = m.SelectPeoplePanel.GetComponent<selectPlayer>();
		Pick(s, 1);
		Pick(s, 2);
		// Players are named in pick order and labelled A and B.
		Assert.Equal(new[] { "mmt", "bj" }, GameHelp.MultiPlayName);
		Assert.Equal("A", Part(s.playerCards[1], "Label").GetComponent<UILabel>().text);
		Assert.Equal("B", Part(s.playerCards[2], "Label").GetComponent<UILabel>().text);
		Assert.False(s.startGameButton.activeSelf);
		// The start button appears about a second after the second pick.
		EngineLoop.Run(1.2f);
		Assert.True(s.startGameButton.activeSelf);

		// Going back and reopening puts the cards back on their white sprites and clears the
		// names. One pick alone does not bring back the start button.
		s.ReturnToSelectNum();
		m.SelectEventFinish();
		Assert.Equal("baimiaomiao", s.playerSprite[1].spriteName);
		Pick(s, 2);
		EngineLoop.Run(1.2f);
		Assert.False(s.startGameButton.activeSelf);
		Assert.Equal(new[] { "bj" }, GameHelp.MultiPlayName);
		// StartButton still loads gameLoading when called directly.
		Assert.Equal("gameLoading", Loads(s.StartButton));
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void MedalsLightPlayedEventsAndTheGuideFollowsItsOwnPreference()
	{
		Save(500, "sdk", "scene1,scene2", "yinpai,mupai");
		PlayerPrefs.SetInt("brainShow", 1);
		PlayerPrefs.SetInt("award", 0);
		MedalMessage m = null;
		EngineLoop.Build(() => m = Medals("scene1", "scene2", "scene3"));
		EngineLoop.Tick();
		System.Func<int, string, GameObject> part = (i, name) => Part(m.awardsEventSprite[i], name);
		// Only scene1's medal shows, with its saved sprite; scene2's mupai medal stays hidden.
		Assert.True(part(0, "medal").activeSelf);
		Assert.Equal("yinpai", part(0, "medal").GetComponent<UISprite>().spriteName);
		Assert.False(part(1, "medal").activeSelf);
		// With award at 0, the guide starts at its click step.
		Assert.True(m.study_click.activeSelf);

		Touch(part(0, "eventName1"));
		// A played event's title shows its name and an unplayed one shows medalTip2. Clicking also
		// moves the guide to its label step.
		m.ClickEventButton();
		Assert.Equal(Localization.Get("eventName1"), m.tipLabel.text);
		Touch(part(2, "eventName3"));
		m.ClickEventButton();
		Assert.Equal(Localization.Get("medalTip2"), m.tipLabel.text);
		Assert.True(m.study_labelChange.activeSelf && !m.study_click.activeSelf);
		// About three seconds later the guide moves to its slide step and stores award = 1.
		EngineLoop.Run(3.1f);
		Assert.True(m.study_Slide.activeSelf && !m.study_labelChange.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("award"));
		// Scrolling this far hides the last guide step.
		m.myScrollView.transform.localPosition = new Vector3(-1300f, 0f, 0f);
		EngineLoop.Tick();
		Assert.False(m.study_Slide.activeSelf);
	}

	[Fact]
	public void BrainShowShowsTheChosenAbilityAndItsGuideOnlyOnce()
	{
		XmlManager.ObjectToXml("dd", new GameData { shunjianjizhongAbility = 80f, chongdongkongzhiAbility = 45.5f }, typeof(GameData));
		brainShowManager b = null;
		EngineLoop.Build(() => b = BrainShow());
		EngineLoop.Tick();
		// The first frame starts selected, with its saved ability shown to two decimals, and the
		// guide is visible.
		Assert.True(b.study.activeSelf && b.kuangkaung[0].activeSelf && !b.kuangkaung[1].activeSelf);
		Assert.Equal("80.00%", b.persentLabel.text);
		Touch(Go("ability1"));
		// Touching ability1 selects frame 1: 45.5 gives a fill of 0.455 and "45.50%", and the
		// guide is hidden.
		b.ShowKuang();
		Assert.True(b.kuangkaung[1].activeSelf && !b.kuangkaung[0].activeSelf);
		Assert.Equal(0.455f, b.persentSprite.fillAmount, 3);
		Assert.Equal("45.50%", b.persentLabel.text);
		Assert.False(b.study.activeSelf);
		// A rebuilt panel keeps the guide hidden.
		EngineLoop.Build(() => b = BrainShow());
		EngineLoop.Tick();
		Assert.False(b.study.activeSelf);
	}

	[Fact]
	public void LockTipShowsTheTipForAboutFourSeconds()
	{
		LockTip tip = null;
		EngineLoop.Build(() => { tip = Add<LockTip>("lockTip"); Go("lock", tip.gameObject); Add<UILabel>("tipLabel", tip.gameObject); });
		GameObject lockIcon = Part(tip.gameObject, "lock"), label = Part(tip.gameObject, "tipLabel");
		Assert.True(lockIcon.activeSelf && !label.activeSelf);
		// The click shows the label in place of the lock. At 3.5 seconds the label is fading, and
		// by 4.1 seconds the lock is back and the TweenAlpha is removed.
		tip.ClickLock();
		EngineLoop.Run(3.5f);
		Assert.True(label.activeSelf && !lockIcon.activeSelf);
		Assert.InRange(label.GetComponent<UILabel>().alpha, 0.2f, 0.8f);
		EngineLoop.Run(0.6f);
		Assert.True(lockIcon.activeSelf && !label.activeSelf);
		Assert.Null(label.GetComponent<TweenAlpha>());
	}

	[Fact]
	public void TipSendsEachButtonsFunctionToItsTargetAndWeightStaysWithinTenToHundred()
	{
		ChooseGameDifficult weight = null;
		TipManager tip = null;
		EngineLoop.Build(() =>
		{
			weight = Fill(Add<ChooseGameDifficult>("weight"));
			tip = Add<TipManager>("Tip");
			tip.gameObject.AddComponent<AudioSource>();
			Fill(tip).DoubleButton1.AddComponent<UIButtonMessage>();
			tip.DoubleButton2.AddComponent<UIButtonMessage>();
		});
		weight.selectWeightLabel.text = "90";
		EngineLoop.Tick();
		// The first button sends ClickAddButton to the weight panel and the second sends Canle to
		// the tip itself. The text key is localized into the label and the tip's sound plays.
		tip.Init("webTipLogout", 0, "buttonOK", "buttonNO", weight.gameObject, tip.gameObject, "ClickAddButton", "Canle", true);
		Assert.Equal(Localization.Get("webTipLogout"), tip.tipLabel.text);
		Assert.True(tip.GetComponent<AudioSource>().isPlaying);
		// Two adds take 90 to 100, and the second add stays at 100.
		tip.DoubleButton1.GetComponent<UIButtonMessage>().OnClick();
		tip.DoubleButton1.GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal("100", weight.selectWeightLabel.text);
		weight.selectWeightLabel.text = "20";
		// Two subtracts take 20 to 10, and the second subtract stays at 10.
		weight.ClickSubtractButton();
		weight.ClickSubtractButton();
		Assert.Equal("10", weight.selectWeightLabel.text);

		// Canle restores the time scale to 1 and destroys the tip.
		Time.timeScale = 0f;
		tip.DoubleButton2.GetComponent<UIButtonMessage>().OnClick();
		EngineLoop.Tick();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(tip == null);
	}

	[Fact]
	public void ConstantRotTurnsAroundItsAxisAndRenderQueueIsSetOnce()
	{
		ConstantRot spin = null, locked = null;
		SZUIRenderQueue queue = null;
		EngineLoop.Build(() =>
		{
			spin = Add<ConstantRot>("spin");
			spin.rType = ConstantRot.rotType.rotate;
			spin.rForce = ConstantRot.rotateForce.up;
			// 90 degrees a second about the up axis gives 90 after one second.
			spin.rotateSpeed = 90f;
			locked = Add<ConstantRot>("locked", Go("tilted"));
			locked.transform.parent.eulerAngles = new Vector3(0f, 7f, 0f);
			// With every axis locked, the child's local y angle stays 0 under a parent turned 7
			// degrees.
			locked.lockX = locked.lockY = locked.lockZ = true;
			queue = Add<SZUIRenderQueue>("effect");
			queue.gameObject.AddComponent<Renderer>();
			queue.renderQueue = 3100;
			// The queue value lands on the renderer's shared material, and with runOnlyOnce the
			// component disables itself after setting it.
			queue.runOnlyOnce = true;
		});
		EngineLoop.Run(1f);
		Assert.Equal(90f, spin.transform.eulerAngles.y, 0);
		Assert.Equal(0f, locked.transform.localEulerAngles.y, 0);
		Assert.Equal(3100, queue.GetComponent<Renderer>().sharedMaterial.renderQueue);
		Assert.False(queue.enabled);
	}
}
