using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, opens "startGame" as the player would, runs the frame loop to the
/// main menu and prints what the screens did.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Debug.enabled = false;
		Scenes.Register();
		EngineLoop.LoadScene("startGame");
		EngineLoop.Tick();
		Console.WriteLine("startGame: movie " + Handheld.lastMovie + " for " + Screen.width + "x" + Screen.height);
		EngineLoop.Tick();
		Console.WriteLine("scene: " + EngineLoop.currentScene + ", title " + GameObject.Find("titlePic").GetComponent<UITexture>().mainTexture.name
			+ ", first open " + PlayerPrefs.GetString("firstOpen") + ", sound " + (PlayerPrefs.GetInt("stopSound") == 0 ? "on" : "off"));
		EngineLoop.RunUntil(() => EngineLoop.currentScene == "sports", 5f);
		EngineLoop.Tick();
		GameData save = XmlManager.XmlToObject("dd", typeof(GameData));
		Console.WriteLine("scene: " + EngineLoop.currentScene + " after " + Time.time.ToString("0.0") + " s");
		Console.WriteLine("save: " + save.Money + " coins, owned " + save.boughtPlayerName + ", language " + save.Language);
		Console.WriteLine("menu: title " + (GameObject.Find("titlePic_EN") != null ? "English" : "Chinese") + " in " + Localization.language
			+ ", music " + (AudioManager.instance.bgAudioSource.isPlaying ? "playing" : "stopped"));
	}
}
