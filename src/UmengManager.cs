using UnityEngine;

public class UmengManager : MonoBehaviour {

    /// <summary>
    /// Start has already resumed the session. Starting true makes the first callback pause it, and
    /// each later call alternates.
    /// </summary>
    private bool isPause = true;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this.transform.gameObject);
     
        
        
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);//统计时长
   	}
	
    private void OnApplicationPause()
    {
        if(isPause)
        {
            Umeng.Analytics.onPause();//统计时长
            
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);//统计时长
        }
        isPause = !isPause;
        
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
