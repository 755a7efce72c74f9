/*
 * Tests the start-up chain of scenes. The boot scene picks a movie by screen shape and hands over
 * to "loading". Loading seeds preferences, picks a title texture and opens the "sports" menu. The
 * "gameLoading" scene shows one tip and a background for the play mode before loading the scene
 * named in preferences. PauseTests builds a pause overlay under a stopped clock, with player names
 * and scores seeded, and checks how Return, ToMainmune and Playagain change time, scores and the
 * next scene. Host's constructor gives each test a reset engine and a fresh save folder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : Host
{
	/// <summary>
	/// Scenes are registered after Host's constructor has reset the engine; the second test
	/// registers again after its own Reset.
	/// </summary>
	public BootTests() { Scenes.Register(); }

	/// <summary>
	/// The screen size is set before the scene loads so its first tick reads it; the result is the
	/// last movie handed to Handheld, which a later call overwrites.
	/// </summary>
	static string Boot(int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		EngineLoop.LoadScene("startGame");
		EngineLoop.Tick();
		return Handheld.lastMovie;
	}

	[Fact]
	public void BootPlaysTheMovieForTheScreenThenLoadsAndOpensTheMenu()
	{
		// 1024x768 is 4:3 and gets the 4_3 movie, 1920x1080 is 16:9 and gets the 16_9 one; the
		// rest of the test runs on the second boot.
		Assert.Equal("4_3_1.mp4", Boot(1024, 768));
		Assert.Equal("16_9.mp4", Boot(1920, 1080));
		Assert.Equal("loading", EngineLoop.currentScene);
		// Still on loading at 1.9 seconds, but on "sports" within 0.2 more, so the switch falls
		// between 1.9 and 2.1 seconds.
		EngineLoop.Run(1.9f);
		Assert.Equal("loading", EngineLoop.currentScene);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.currentScene == "sports", 0.2f));
		EngineLoop.Tick();
		GameData save = Saved();
		Assert.Equal(500, save.Money);
		Assert.Equal("sdk", save.boughtPlayerName);
		Assert.True(AudioManager.instance.bgAudioSource.isPlaying);
		Assert.True(GameObject.Find("titlePic_EN").activeSelf);
		Assert.Null(GameObject.Find("titlePic_CN"));
		Assert.Equal("English", Localization.language);
		// The touched object is named teamUI before the main-menu click; one tick later a team
		// component exists.
		UICamera.currentTouch.current = new GameObject("teamUI");
		GameObject.Find("mainMnue").GetComponent<mainMnueMessage>().ClickMainmnueButton();
		EngineLoop.Tick();
		Assert.NotNull(Object.FindObjectOfType<team>());
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void LoadingSeedsPreferencesOnceAndPicksTheTitleBySavedLanguage()
	{
		// Set to 1 beforehand so the later check shows that first open writes 0.
		PlayerPrefs.SetInt("stopMusic", 1);
		EngineLoop.LoadScene("loading");
		EngineLoop.Tick();
		Assert.Equal("true", PlayerPrefs.GetString("firstOpen"));
		Assert.Equal("-1", PlayerPrefs.GetString("dive"));
		Assert.Equal(0, PlayerPrefs.GetInt("stopMusic"));
		Assert.Equal("title_EN", GameObject.Find("titlePic").GetComponent<UITexture>().mainTexture.name);

		// These values must survive the second start, which shows the seeding runs only on first
		// open.
		PlayerPrefs.SetString("dive", "12.5");
		PlayerPrefs.SetInt("award", 1);
		// The save file "dd" that Saved reads back; its language TC picks title_TC, and its money
		// of 20 reaches the sports scene.
		XmlManager.ObjectToXml("dd", new GameData { Language = "TC", Money = 20 }, typeof(GameData));
		// Reset and the setup that follows imitate a restart that keeps the same save folder.
		EngineLoop.Reset();
		Application.persistentDataPath = dataPath;
		Scenes.Register();
		EngineLoop.LoadScene("loading");
		EngineLoop.Tick();
		Assert.Equal("12.5", PlayerPrefs.GetString("dive"));
		Assert.Equal(1, PlayerPrefs.GetInt("award"));
		Assert.Equal("title_TC", GameObject.Find("titlePic").GetComponent<UITexture>().mainTexture.name);

		EngineLoop.LoadScene("sports");
		EngineLoop.Tick();
		Assert.Equal(20, Saved().Money);
	}

	[Fact]
	public void GameLoadingShowsOneTipAndTheModesBackgroundThenLoadsTheNamedScene()
	{
		GameHelp.playMode = GameHelp.MultiMode;
		PlayerPrefs.SetString("loadlevelName", "sports");
		EngineLoop.LoadScene("gameLoading");
		EngineLoop.Tick();
		// Exactly one of tip1, tip2 and tip3 exists.
		Assert.Equal(1, Enumerable.Range(1, 3).Count(i => GameObject.Find("tip" + i) != null));
		Assert.Null(GameObject.Find("BG_S"));
		Assert.NotNull(GameObject.Find("BG_M"));
		// A second pass through loading, then gameLoading again, must reach "sports" from the
		// loadlevelName preference within 0.5 seconds.
		EngineLoop.LoadScene("loading");
		EngineLoop.Tick();
		EngineLoop.LoadScene("gameLoading");
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.currentScene == "sports", 0.5f));
	}
}

public class PauseTests : Host
{
	pauseManager pause;

	public PauseTests()
	{
		Scenes.Register();
		Headset();
		EngineLoop.Build(() =>
		{
			pause = Add<pauseManager>("pause");
			pause.tips = new[] { Go("tipA", pause.gameObject), Go("tipB", pause.gameObject), Go("tipC", pause.gameObject) };
		});
		// Time is stopped before the first tick, as a pause leaves it.
		Time.timeScale = 0f;
		EngineLoop.Tick();
		// GameHelp's lists are static, so the names are cleared first; one score per mode is
		// seeded so the tests can tell which mode's lists get cleared.
		GameHelp.MultiPlayName.Clear();
		GameHelp.singlePlayerName.Clear();
		GameHelp.MultiPlayName.AddRange(new[] { "sdkA", "bjB" });
		GameHelp.MultiPlayScore1.Add(9.8f);
		GameHelp.singlePlayerName.Add("sdk");
		GameHelp.singlePlayScore1.Add(9.8f);
	}

	[Fact]
	public void PauseShowsOneTipAndReturnSetsTimeGoingAndCloses()
	{
		Assert.Equal(1, pause.tips.Count(t => t.activeSelf));
		pause.Return();
		EngineLoop.Tick();
		Assert.Equal(1f, Time.timeScale);
		// Unity's overloaded == makes a destroyed component equal null, so this checks that the
		// overlay closed.
		Assert.True(pause == null);
	}

	[Fact]
	public void ToMainmuneClearsTheModesScoresAndGoesThroughGameLoadingToTheMenu()
	{
		GameHelp.playMode = GameHelp.SingleMode;
		// In single mode only the single lists are emptied; the multi score stays.
		pause.ToMainmune();
		Assert.Empty(GameHelp.singlePlayerName);
		Assert.Empty(GameHelp.singlePlayScore1);
		Assert.Single(GameHelp.MultiPlayScore1);
		Assert.Equal("sports", PlayerPrefs.GetString("loadlevelName"));
		EngineLoop.Tick();
		Assert.Equal("gameLoading", EngineLoop.currentScene);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PlayagainKeepsTheChosenPlayers()
	{
		GameHelp.playMode = GameHelp.MultiMode;
		PlayerPrefs.SetString("loadlevelName", "shejian");
		// In multi mode the names stay, the multi scores are emptied and loadlevelName is left as
		// set.
		pause.Playagain();
		EngineLoop.Tick();
		Assert.Equal("gameLoading", EngineLoop.currentScene);
		Assert.Equal(new[] { "sdkA", "bjB" }, GameHelp.MultiPlayName);
		Assert.Empty(GameHelp.MultiPlayScore1);
		Assert.Single(GameHelp.singlePlayerName);
		Assert.Equal("shejian", PlayerPrefs.GetString("loadlevelName"));
	}
}
