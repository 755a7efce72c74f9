/*
 * Runs the pause panel: Start shows one randomly chosen tip, and three button handlers resume the
 * game, go to the main menu or restart the event. Every handler sets Time.timeScale back to 1. The
 * two scene-changing handlers also clear GameHelp.WinnerName, hide the parent of
 * ThinkGearManager's signal1 object and empty shared GameHelp score lists, with GameHelp.playMode
 * deciding which lists are cleared.
 */
using UnityEngine;

public class pauseManager : MonoBehaviour {

    public GameObject [] tips;
    void Start()
    {
        for (int i = 0; i < tips.Length; i++)
        {
            tips[i].SetActive(false);
        }
        // Random.Range with int arguments excludes its upper bound, so with 4 tips the index is 0
        // to 3 and exactly one tip ends up visible.
        int randomIndex = Random.Range(0, tips.Length);
        tips[randomIndex].SetActive(true);
       
    }
    //返回
    public void Return()
    {

        Time.timeScale = 1;
        // Resuming only restores the time scale and removes this panel; scores and lists are left
        // as they are.
        Destroy(gameObject);

    }
    //回到主菜单
    public void ToMainmune()
    {
        // The key is stored before the scene load is requested; the statements after LoadLevel
        // still run in this same call.
        PlayerPrefs.SetString("loadlevelName", "sports");
        Application.LoadLevel("gameLoading");
        Time.timeScale = 1;


        //2014年7月26日21:11:56
        //因为ThinkGearManager是单例的模式，所以跳转场景游戏界面依然存在，但其内部的GameWindow已经被释放，这样会导致报错。
        GameHelp.WinnerName = string.Empty;
        ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
        // The single-player lists are cleared in both modes, since a race for two also fills
        // singlePlayerName; the two-player lists only in two-player mode. So the next event starts
        // with empty lists.
        GameHelp.singlePlayerName.Clear();
        GameHelp.singlePlayScore1.Clear();
        GameHelp.singlePlayScore2.Clear();
        GameHelp.singlePlayScore3.Clear();
        GameHelp.singlePlayScore4.Clear();
        GameHelp.singlePlayScore5.Clear();
        GameHelp.singlePlayScore.Clear();
        if (GameHelp.playMode != "single")
        {
            GameHelp.MultiPlayName.Clear();
            GameHelp.MultiPlayScore1.Clear();
            GameHelp.MultiPlayScore2.Clear();
            GameHelp.MultiPlayScore3.Clear();
            GameHelp.MultiPlayScore4.Clear();
            GameHelp.MultiPlayScore5.Clear();
        }
    }
    //再玩一次
    public void Playagain()
    {
        Application.LoadLevel("gameLoading");
        Time.timeScale = 1;

        //2014年7月26日21:11:56
        //因为ThinkGearManager是单例的模式，所以跳转场景游戏界面依然存在，但其内部的GameWindow已经被释放，这样会导致报错。
        GameHelp.WinnerName = string.Empty;
        ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
        // Unlike ToMainmune, two-player mode keeps MultiPlayName and singlePlayerName here, so the
        // players' names stay for the replay while their score lists start empty.
        if (GameHelp.playMode == "single")
        {
            GameHelp.singlePlayerName.Clear();
            GameHelp.singlePlayScore1.Clear();
            GameHelp.singlePlayScore2.Clear();
            GameHelp.singlePlayScore3.Clear();
            GameHelp.singlePlayScore4.Clear();
            GameHelp.singlePlayScore5.Clear();
            GameHelp.singlePlayScore.Clear();
        }
        else
        {
            GameHelp.MultiPlayScore1.Clear();
            GameHelp.MultiPlayScore2.Clear();
            GameHelp.MultiPlayScore3.Clear();
            GameHelp.MultiPlayScore4.Clear();
            GameHelp.MultiPlayScore5.Clear();
        }
    }
}
