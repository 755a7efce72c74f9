/*
 * Tests the start screen used when scenes ship in an expansion file. The constructor points the
 * downloader at a temporary obb folder, makes the platform Android and counts a scene as built
 * only while the main expansion path resolves. Boot builds the start component at a given screen
 * size, and MainFile writes the file the downloader looks for. The tests cover booting with the
 * file present, staying idle off Android, and fetching on a click and then loading once the file
 * appears.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The expansion-file build: its scenes after the first live in the main expansion file, so "loading" is in
/// the build only once that file is found.</summary>
public class ExpansionFileTests : Host
{
	readonly string obbFolder;

	public ExpansionFileTests()
	{
		obbFolder = Path.Combine(dataPath, "obb");
		Directory.CreateDirectory(obbFolder);
		GooglePlayDownloader.folder = obbFolder;
		GooglePlayDownloader.fetches = 0;
		Application.platform = RuntimePlatform.Android;
		Scenes.Register();
		// The check runs each time a scene is asked for, so writing the file partway through a
		// test makes "loading" loadable from then on.
		EngineLoop.SceneInBuild = scene => GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath()) != null;
	}

	string MainFile()
	{
		string path = Path.Combine(obbFolder, "main.1.game.obb");
		File.WriteAllText(path, "scenes");
		return path;
	}

	static StartGameObb Boot(int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		StartGameObb start = null;
		EngineLoop.Build(() => start = Fill(Add<StartGameObb>("startGameObb")));
		EngineLoop.Tick();
		return start;
	}

	[Fact]
	public void WithTheExpansionFileTheMovieFollowsTheScreenShapeThenLoadingOpens()
	{
		MainFile();
		Boot(1024, 768);
		Assert.Equal("4_3_1.mp4", Handheld.lastMovie);
		Assert.Equal("loading", EngineLoop.currentScene);
		Boot(1920, 1080);
		Assert.Equal("16_9.mp4", Handheld.lastMovie);
	}

	[Fact]
	public void OffAndroidTheDownloadScreenStaysIdle()
	{
		// Overrides the Android platform the constructor set.
		Application.platform = RuntimePlatform.LinuxPlayer;
		MainFile();
		StartGameObb start = Boot(1024, 768);
		EngineLoop.Run(2f);
		Assert.Null(EngineLoop.currentScene);
		Assert.Null(start.mainPathText.text);
		Assert.Null(start.statusText.text);
	}

	[Fact]
	public void TheDownloadButtonFetchesTheFileThenLoadsItAndMovesOn()
	{
		StartGameObb start = Boot(1024, 768);
		Assert.Null(EngineLoop.currentScene);
		EngineLoop.Tick();
		// Before the file exists both paths read NOT AVAILABLE and no scene loads.
		Assert.Equal("Main = ... NOT AVAILABLE", start.mainPathText.text);
		Assert.Equal("Patch = ... NOT AVAILABLE", start.patchPathText.text);

		start.ClickButton();
		// One click makes one fetch.
		Assert.Equal(1, GooglePlayDownloader.fetches);
		EngineLoop.Run(2f);
		Assert.Null(EngineLoop.currentScene);
		Assert.Equal("status:", start.statusText.text);

		string main = MainFile();
		// The file appears only after the click; within a second the screen reads it through a
		// file URI and loads "loading".
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.currentScene == "loading", 1f));
		Assert.Equal("Main = ..." + main, start.mainPathText.text);
		Assert.Equal("uri:file://" + main, start.uriText.text);
		Assert.Equal("status:www loaded", start.statusText.text);
		Assert.Equal("www err:", start.wwwerrText.text);
		Assert.Equal("progress:1", start.progressText.text);
	}
}
