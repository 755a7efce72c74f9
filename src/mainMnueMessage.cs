/*
 * Drives the main menu: Start makes sure the saved game data file "dd" exists, applies its
 * language and starts background music, and the click handlers open other screens or flip
 * settings. Screen buttons hide mainMnueCamera and instantiate a prefab, and most hand that prefab
 * the camera; ClickReturnButton turns the camera back on and destroys its object. The two mode
 * buttons also set GameHelp.playMode, which the pause and ranking code read. The sound and music
 * switches hold their on/off state in the button sprite and copy it into PlayerPrefs.
 */
using UnityEngine;

public class mainMnueMessage : MonoBehaviour
{
    /// <summary>
    /// Turned off when a sub-screen opens and passed to most of those screens; ClickReturnButton
    /// turns it on again.
    /// </summary>
    public GameObject mainMnueCamera;
    public GameObject fuzzyBg;
    public UIButton language;
    public UIButton valuem;//音效
    public UIButton music;//音乐
    int playtweenIndex;
    public GameObject eventUI;
    public GameObject worldRanKingUI;
    public GameObject medalUI;
    public GameObject teamUI;
    public GameObject peoplechoose;
    public GameObject MultiplayModeUI;
    public GameObject brainShowPrefab;
    public GameObject titlePic_CN;
    public GameObject titlePic_EN;
    public GameObject morePlan;
    public GameObject morePlan2;
    /// <summary>
    /// Tracks whether morePlan is slid out; ClickMore flips it before choosing the tween target.
    /// </summary>
    public bool isMore = false;
    public AudioSource moreAudioSource;
    public AudioSource normalBottonAudioSource;

    bool openSetting = true;

    public enum languageType
    {
        English,
        Chinese,
        TC,
    }
    void Start()
    {

        // Defaults are written only when the file is missing, so the read below has a file to load
        // even on first launch.
        if (!XmlManager.XmlExist("dd"))//若dd文件不存在,创建dd文件
        {
            GameData data = new GameData();
            data.Language = "English";
            data.Medal = string.Empty;
            data.Money = 500;
            data.eventName = string.Empty;
            data.UserName = "sdk";
            data.boughtPlayerName = "sdk";
            data.shunjianjizhongAbility = 0;
            data.chongdongkongzhiAbility = 0;
            data.danaoqiangzhuangAbility = 0;
            data.kangganraoduAbility = 0;
            data.zhuanzhuwendingAbility = 0;
            data.paichujinzhangAbility = 0;
            data.jingsirudingAbility = 0;
            XmlManager.ObjectToXml("dd", data, typeof(GameData));
        }

        // The saved language is applied with its title; the language switch shows the sprite
        // Clicklanguage_fan leaves for it, so its next click switches.
        string getLanguage = XmlManager.XmlToObject("dd", typeof(GameData)).Language;

        Localization.language = getLanguage;
        titlePic_CN.SetActive(getLanguage != "English");
        titlePic_EN.SetActive(getLanguage == "English");
        // English keeps whatever sprite the button already has; only the two Chinese variants set
        // it.
        if (getLanguage == "Chinese")
        {
            language.normalSprite = "fanti";
        }
        else if (getLanguage == "TC")
        {
            language.normalSprite = "jianti";
        }

        // Background music restarts only if stopped and the music switch is on, so returning to the
        // menu does not cut a track already playing.
        if (!AudioManager.instance.bgAudioSource.isPlaying)
        {
            AudioManager.instance.PlayBgAudio();
        }
        // A sound still playing on otherAudioSource is stopped whenever the menu starts.
        if (AudioManager.instance.otherAudioSource.isPlaying)
        {
            AudioManager.instance.otherAudioSource.Stop();
        }
    }

    /// <summary>
    /// 点击“休闲”按钮
    /// </summary>
    public void ClickEvent()
    {
        AudioManager.instance.PlayPlayerAudio(normalBottonAudioSource);
        mainMnueCamera.SetActive(false);
        GameObject eventScreen = Instantiate(eventUI) as GameObject;
        eventScreen.GetComponent<eventMessage>().mainMnuecamera = mainMnueCamera;

        // Set after the event screen is created; the pause and ranking code compare playMode
        // against "single".
        GameHelp.playMode = "single";
    }

    /// <summary>
    /// 单人／双人游戏模式选择
    /// </summary>
    public void ClickMultiplayMode()
    {
        AudioManager.instance.PlayPlayerAudio(normalBottonAudioSource);
        mainMnueCamera.SetActive(false);
        GameObject multiplayScreen = Instantiate(MultiplayModeUI) as GameObject;
        multiplayScreen.GetComponent<MultiplayMode>().mainMnuecamera = mainMnueCamera;

        // pauseManager treats any value other than "single" as two-player, so this string only has
        // to differ from it.
        GameHelp.playMode = "Multiplay";
    }

    /// <summary>
    /// 点击“排行“
    /// </summary>
    public void ClickWorldRanking()
    {
        AudioManager.instance.PlayPlayerAudio(normalBottonAudioSource);
        mainMnueCamera.SetActive(false);
        Instantiate(worldRanKingUI);
        // Unlike the other screens, this menu object is destroyed here and the ranking screen gets
        // no camera reference.
        Destroy(gameObject);
    }



    /// <summary>
    /// 点击 “战功”
    /// </summary>
    public void ClickMedal()
    {
        AudioManager.instance.PlayPlayerAudio(normalBottonAudioSource);
        mainMnueCamera.SetActive(false);
        GameObject medalScreen = Instantiate(medalUI) as GameObject;
        medalScreen.GetComponent<MedalMessage>().mainMnuecamera = mainMnueCamera;
    }

    /// <summary>
    /// 点击 “更多应用”
    /// </summary>
    public void ClickMoreApp()
    {
        AudioManager.instance.PlayPlayerAudio(normalBottonAudioSource);
        Application.OpenURL("https://itunes.apple.com/cn/developer/example-studio/id000000000");
    }
    /// <summary>
    /// 左下角“更多按钮”的更多效果
    /// </summary>
    public void ClickMore()
    {
        AudioManager.instance.PlayPlayerAudio(moreAudioSource);
        isMore = !isMore;
        if (isMore)
        {
            // Slides morePlan 80 units down over half a second; the next click tweens it back to
            // its origin.
            TweenPosition.Begin(morePlan, 0.5f, new Vector3(0, -80, 0));
        }
        else
        {
            TweenPosition.Begin(morePlan, 0.5f, Vector3.zero);
        }

    }

    /// <summary>
    /// 点击“简体”,“繁体”切换
    /// </summary>
    public void Clicklanguage_fan()
    {
        GameData data = new GameData();
        data = XmlManager.XmlToObject("dd", typeof(GameData));
        // Toggles only between TC and Chinese; the data is re-read from "dd" first so the other
        // saved fields are written back unchanged.
        if (language.normalSprite == "fanti")
        {
            Localization.language = "TC";
            language.normalSprite = "jianti";
            data.Language = "TC";
        }
        else
        {
            Localization.language = "Chinese";
            language.normalSprite = "fanti";
            data.Language = "Chinese";
        }
        XmlManager.ObjectToXml("dd", data, typeof(GameData));
    }

    /// <summary>
    /// 点击“音效”的开关
    /// </summary>
    public void ClickValuem()
    {
        // The button sprite is the only record of the current state here; PlayerPrefs stopSound
        // gets 1 for off and 0 for on.
        if (valuem.normalSprite == "yinxiao")
        {
            print("vvvvv");
            valuem.normalSprite = "guanbiyinxiao";
            PlayerPrefs.SetInt("stopSound", 1);
        }

        else
        {
            print("vvvvv");
            valuem.normalSprite = "yinxiao";
            PlayerPrefs.SetInt("stopSound", 0);
        }

    }

    /// <summary>
    /// 点击“音乐”的开关
    /// </summary>
    public void ClickMusic()
    {

        if (music.normalSprite == "yinyue")
        {
            music.normalSprite = "guanbiyinyue";
            PlayerPrefs.SetInt("stopMusic", 1);
            AudioManager.instance.StopBgMusic();
        }

        else
        {
            music.normalSprite = "yinyue";
            // Turning music on clears AudioManager.stopMusic and sets stopMusic to 0 in
            // PlayerPrefs before the track restarts.
            AudioManager.instance.stopMusic = false;
            PlayerPrefs.SetInt("stopMusic", 0);
            AudioManager.instance.PlayBgAudio();
        }
    }

    public void ClickMainmnueButton()
    {

        Debug.Log(UICamera.currentTouch.current);
        // Dispatches on the name of the touched object: "peoplechoose" and "teamUI" open their
        // screens, and other names do nothing.
        switch (UICamera.currentTouch.current.name)
        {
                

            case "peoplechoose":

                mainMnueCamera.SetActive(false);
                Instantiate(peoplechoose);
                break;

            case "teamUI":

                mainMnueCamera.SetActive(false);
                Instantiate(teamUI);
                break;

        }
    }

    public void ClickReturnButton()
    {
        mainMnueCamera.SetActive(true);
        // Re-enables the camera that the opening handler turned off, then removes this screen
        // object.
        Destroy(gameObject);
    }

    public void ClickBrainShow()
    {
        mainMnueCamera.SetActive(false);
        GameObject brainShow = Instantiate(brainShowPrefab) as GameObject;
        // Like the event and medal screens, the brain show screen receives the camera reference.
        brainShow.GetComponent<brainShowManager>().mainMnuecamera = mainMnueCamera;
    }



}
