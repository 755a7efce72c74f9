using UnityEngine;

public class UmengManager : MonoBehaviour {

    /// <summary>
    /// The last pause status the engine reported; Start has already resumed the session. Each
    /// callback pauses or resumes it by the status it brings.
    /// </summary>
    private bool isPause = false;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this.transform.gameObject);
     
        
        
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);//统计时长
   	}
	
    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            Umeng.Analytics.onPause();//统计时长
            
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);//统计时长
        }
        isPause = pauseStatus;
        
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
