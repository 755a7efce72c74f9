/*
 * Builds each scene the host asks for out of plain GameObjects and the game's own components.
 * Register hands Load to EngineLoop as its scene loader, and Load picks a builder by scene name.
 * The builders create the screen's main component and fill its public fields with new objects:
 * children made through Add, sound sources through Source and panel prefabs through Panel.
 */
using UnityEngine;

/// <summary>
/// The host's scenes, built from the game's own classes with their public fields wired as the scene files
/// would (no scene files; pictures and sounds are blank placeholders).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program calls this before its first EngineLoop.LoadScene.
	/// </summary>
	public static void Register() { EngineLoop.SceneLoader = Load; }

	public static void Load(string scene)
	{
		// A name that is not listed matches no case, so nothing is built for it.
		switch (scene)
		{
		// The startGame scene is a single object carrying the startGame component, and none of its
		// fields are set here.
		case "startGame": new GameObject("startGame").AddComponent<startGame>(); break;
		case "loading": Loading(); break;
		case "sports": Menu(); break;
		case "gameLoading": GameLoading(); break;
		}
	}

	/// <summary>
	/// Returns the component rather than the object, so callers use .gameObject when a field wants
	/// the GameObject.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The clip is a fresh AudioClip that carries the source's name and the given length, with no
	/// sound data.
	/// </summary>
	static AudioSource Source(string name, GameObject parent, float length)
	{
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = new AudioClip { name = name, length = length };
		return source;
	}

	/// <summary>A panel prefab with its screen's class.</summary>
	static GameObject Panel<T>(string name) where T : Component
	{
		// Add builds the object with the screen's class, and EngineLoop.Prefab's result is what
		// the menu field stores.
		return EngineLoop.Prefab(Add<T>(name).gameObject);
	}

	static void Loading()
	{
		GameObject headset = new GameObject("ThinkGearManager");
		headset.AddComponent<ThinkGearController>();
		ThinkGearManager manager = headset.AddComponent<ThinkGearManager>();
		// The two signal sprites sit under this "signal" object, which is then put under the
		// headset object. DivingPlayer_S hides the bar through signal1.transform.parent, so the
		// sprites must keep this parent.
		GameObject signal = new GameObject("signal");
		manager.signal1 = Add<UISprite>("signal1", signal);
		manager.signal2 = Add<UISprite>("signal2", signal);
		signal.transform.parent = headset.transform;

		AudioManager audio = Add<AudioManager>("AudioManager");
		audio.bgAudio1 = new AudioClip { name = "bg1", length = 60f };
		// Program checks bgAudioSource.isPlaying on the menu to report whether music is playing.
		audio.bgAudioSource = Source("bgAudioSource", audio.gameObject, 60f);
		audio.otherAudioSource = Source("otherAudioSource", audio.gameObject, 2f);
		audio.winAS = Source("winAS", audio.gameObject, 2f);

		loading load = Add<loading>("loading");
		// The title UITexture is a child of the loading object, and Program reads its mainTexture
		// name after the second tick.
		load.titlePic = Add<UITexture>("titlePic", load.gameObject).gameObject;
		load.peoplePic = new GameObject("peoplePic");
		load.bgPic = new GameObject("bgPic");
		load.pregressLabel = new GameObject("pregressLabel");
		load.progressNumber = Add<UILabel>("progressNumber");
		// The three title textures differ only by their name suffix.
		load.title_EN = new Texture2D { name = "title_EN" };
		load.title_CN = new Texture2D { name = "title_CN" };
		load.title_TC = new Texture2D { name = "title_TC" };
	}

	static void Menu()
	{
		mainMnueMessage menu = Add<mainMnueMessage>("mainMnue");
		menu.mainMnueCamera = new GameObject("mainMnueCamera");
		menu.fuzzyBg = new GameObject("fuzzyBg");
		menu.language = Add<UIButton>("language");
		menu.language.normalSprite = "fanti";
		menu.valuem = Add<UIButton>("valuem");
		menu.valuem.normalSprite = "yinxiao";
		menu.music = Add<UIButton>("music");
		menu.music.normalSprite = "yinyue";
		menu.titlePic_CN = new GameObject("titlePic_CN");
		menu.titlePic_EN = new GameObject("titlePic_EN");
		menu.morePlan = new GameObject("morePlan");
		menu.morePlan2 = new GameObject("morePlan2");
		menu.moreAudioSource = Source("moreAudioSource", menu.gameObject, 1f);
		menu.normalBottonAudioSource = Source("normalBottonAudioSource", menu.gameObject, 1f);
		// Each panel is a prefab object that carries the component of its screen.
		menu.eventUI = Panel<eventMessage>("eventUI");
		menu.worldRanKingUI = Panel<Login>("worldRanKingUI");
		menu.medalUI = Panel<MedalMessage>("medalUI");
		menu.teamUI = Panel<team>("teamUI");
		menu.peoplechoose = Panel<ChoosePeopleMessage>("peoplechoose");
		menu.MultiplayModeUI = Panel<MultiplayMode>("MultiplayModeUI");
		menu.brainShowPrefab = Panel<brainShowManager>("brainShowPrefab");
	}

	static void GameLoading()
	{
		gameLoading load = Add<gameLoading>("gameLoading");
		load.label1 = Add<UILabel>("label1", load.gameObject);
		load.label2 = Add<UILabel>("label2", load.gameObject);
		load.sprite1 = new GameObject("sprite1");
		load.sprite2 = new GameObject("sprite2");
		load.BG_S = new GameObject("BG_S");
		load.BG_M = new GameObject("BG_M");
		load.tips = new GameObject[3];
		// With three slots, i runs from 0 to 2, which names the objects tip1, tip2 and tip3.
		for (int i = 0; i < load.tips.Length; i++) load.tips[i] = new GameObject("tip" + (i + 1));
	}
}
