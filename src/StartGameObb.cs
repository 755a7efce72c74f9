/*
 * Start rounds the screen aspect ratio to one decimal, plays the 16:9 or 4:3 intro movie, and
 * loads the "loading" scene. On Android, Update shows the expansion file paths and the WWW status
 * in text fields each frame, and it loads the scene once isLoad is set. ClickButton runs only
 * while either OBB path is missing. It requests the download and starts loadLevel, which polls
 * every half second for the main OBB path and then loads it through WWW; success sets isLoad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StartGameObb : MonoBehaviour {

	private float iphoneResolution;
	private float ipadResolution;
	private float screenResolution;
	private string expPath;
 	private	string movie_4_3 = "4_3_1.mp4";
	private string movie_16_9 = "16_9.mp4";
	private string nextScene = "loading";
	private string logtxt;
	private bool alreadyLogged;
	private bool downloadStarted;
	private string mainPath_;
	private string patchPath;

	public Button DownLoadBtn;
	public Text mainPathText;
	public Text patchPathText;
	public Text wwwerrText;
	public Text uriText;
	public Text statusText;
	public Text progressText;
	private float progress;

	private bool isLoad = false;
	void Start () {
		
		// Both ratios are rounded to one decimal, so 1920x1080 gives 1.8 and matches 16:9, while
		// 1024x768 gives 1.3 and plays the 4:3 movie.
		screenResolution = float.Parse((((float)Screen.width/(float)Screen.height).ToString("0.0")));  
		iphoneResolution = float.Parse((16.0f/9.0f).ToString("0.0"));


		print("__________________________"+Screen.currentResolution);
		if(screenResolution==iphoneResolution){
			Handheld.PlayFullScreenMovie (movie_16_9, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		} else{
			Handheld.PlayFullScreenMovie (movie_4_3, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}
		print("(float)Screen.height/(float)Screen.width :::::::::::::::::::::"+screenResolution+"/////////////"+iphoneResolution);
		Application.LoadLevel (nextScene);		
	}


	void Update(){
		if (GooglePlayDownloader.RunningOnAndroid ()) {
			expPath = GooglePlayDownloader.GetExpansionFilePath ();
			if (expPath == null) {
			} else {
				mainPath_ = GooglePlayDownloader.GetMainOBBPath (expPath);
				patchPath = GooglePlayDownloader.GetPatchOBBPath (expPath);
				mainPathText.text = "Main = ..." + (mainPath_ == null ? " NOT AVAILABLE" : mainPath_);
				// The patch path is shown without its expPath prefix.
				patchPathText.text = "Patch = ..." + (patchPath == null ? " NOT AVAILABLE" : patchPath.Substring (expPath.Length));
			}
			if (isLoad) {
				Application.LoadLevel (nextScene);
			}
			wwwerrText.text="www err:"+wwwErr;
			uriText.text="uri:"+uri;
			statusText.text="status:"+status;
			if (www != null) {
				if(!www.isDone)
					progress=www.progress;
				progressText.text="progress:"+www.progress;
			}
		}
	}
		

	private string uri;
	private string mainPath;
	private string wwwErr;
	private string status;
	protected IEnumerator loadLevel () {
		do {
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
		} while (mainPath == null);
		// Repeated clicks start more polling coroutines, but only the first one to find the path
		// starts the WWW load.
		if(!downloadStarted){
			downloadStarted=true;
			uri="file://" +mainPath;
			www = WWW.LoadFromCacheOrDownload (uri, 0);
			yield return www;
			status="www loaded";
		// On error, the message is shown by Update and isLoad stays false, so no scene load
		// happens.
		if(www.error!=null){
				wwwErr=www.error;
			}else{
			isLoad = true;
			}
		}
	}
	private WWW www;
	public void ClickButton(){
		if (mainPath_ == null || patchPath == null) {	
			GooglePlayDownloader.FetchOBB ();
			StartCoroutine(loadLevel ());
		}
	}
}
