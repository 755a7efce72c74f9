/*
 * Plays the intro movie in the format that matches the screen shape, then loads the "loading"
 * scene. The width/height ratio is rounded to one decimal through a string and compared with
 * 960/540, which rounds to 1.8. For example, 1920x1080 gives 1.8 and plays the 16:9 file, while
 * 1024x768 gives 1.3 and plays the 4:3 file.
 */
using UnityEngine;

public class startGame : MonoBehaviour {

    private float iphoneResolution;
    private float ipadResolution;
    private float screenResolution;
    private string movie_4_3 = "4_3_1.mp4";
    private string movie_16_9 = "16_9.mp4";
   // Use this for initialization
    void Start()
    {

        screenResolution =float.Parse( ((float)Screen.width / (float)Screen.height).ToString("0.0"));
        iphoneResolution = float.Parse((960.0f / 540.0f).ToString("0.0"));
        print("__________________________" + Screen.currentResolution);

        
        if (screenResolution == iphoneResolution)
        {
            Handheld.PlayFullScreenMovie(movie_16_9, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        }
        else
        {
            Handheld.PlayFullScreenMovie(movie_4_3, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        }
        
        print("(float)Screen.height/(float)Screen.width :::::::::::::::::::::" + screenResolution + "/////////////" + iphoneResolution);
        Application.LoadLevel("loading");
	}

}
