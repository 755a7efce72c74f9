/*
 * Loading screen that shows the single or multiplayer background by GameHelp.playMode, turns on
 * one randomly chosen tip, and loads the scene named in the loadlevelName preference
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class gameLoading : MonoBehaviour {

    public UILabel label1;
    public UILabel label2;
    public GameObject sprite1;
    public GameObject sprite2;
    public GameObject[] tips;
	public GameObject BG_S;
	public GameObject BG_M;

	void Start () {
		if(GameHelp.playMode=="single")
		{
			BG_S.SetActive(true);
			BG_M.SetActive(false);
		}else
		{
			BG_S.SetActive(false);
			BG_M.SetActive(true);	
		}
        for(int i=0;i<tips.Length;i++)
        {
            tips[i].SetActive(false);
        }
        // The upper bound is exclusive, so any tip index can be picked.
        int tipIndex = Random.Range(0,tips.Length);
        tips[tipIndex].SetActive(true);
        StartCoroutine(loading());
	}
    IEnumerator loading()
    {
        print("async");
        AsyncOperation async = Application.LoadLevelAsync(PlayerPrefs.GetString("loadlevelName"));
        // The flag ends true, so the scene switches as soon as loading completes.
        async.allowSceneActivation = false;
        async.allowSceneActivation = true;
        yield return async;
    }
}
