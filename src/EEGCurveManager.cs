/*
 * Drives a brain-wave display made of four parts: a scrolling line graph of raw headset samples
 * drawn with VectorLine, eight fill bars for weighted band shares, a mesh whose texture offset
 * follows attention, and a tint on a brain material. clickEEG shows the panel and starts ShowJM,
 * which polls every frame. It switches the jm1 to jm4 panels by headset connection and signal
 * quality and calls ShowEEGCure once per connection. ShowEEGCure builds the line on first use and
 * starts two coroutines: one copies the raw sample into type, and the other shifts the graph left
 * and appends that sample. FixedUpdate animates the bars and texture only while jm3 is shown.
 * Disable stops everything by coroutine name and resets isShow.
 */
using UnityEngine;
using System.Collections;
public class EEGCurveManager : MonoBehaviour {
    /// <summary>
    /// Set in Start, so the component that starts last is the one stored here.
    /// </summary>
    public static EEGCurveManager instance;
    Camera curveCamera;
	public float moveSpeed;
	public Material lineMaterial;
	public int segments = 50;
	public float lineWeiht = 2f; 
	public float lineY; 
	public float lineX;
	public float lineX2;
	public Vector2[] linepoints;

	public GameObject detection;
	public UILabel sgValue;
	VectorLine line;
	public Vector2[] curvePoints;
	/// <summary>
	/// UpdateRawVector loops only while this is true, and InitLine sets it. The med and att loops
	/// need medOnce or attOnce, which start false.
	/// </summary>
	bool rawOnce = true;
	bool medOnce=false;
	bool attOnce=false;
	/// <summary>
	/// A value of 0 makes UpdataHeadsetData copy the raw sample into type.
	/// </summary>
	int dataType;
	/// <summary>
	/// Latest raw sample. UpdateRawVector multiplies it by 0.01 and screenScale to get a pixel
	/// height above lineY.
	/// </summary>
	public double type=0;
	bool isShow;
	public Camera ca;
	float screenScale;

	public GameObject  zeroLineX1;
	public GameObject  zeroLineX2;
	public GameObject jm1;
	public GameObject jm2;
	public GameObject jm3;
	public GameObject jm4;
	public GameObject jm_5_1;
	public UISprite sprite1;
	public UISprite sprite2;
	public UISprite sprite3;
	public UISprite sprite4;
	public UISprite sprite5;
	public UISprite sprite6;
	public UISprite sprite7;
	public UISprite sprite8;
	public GameObject AllSprite;
	public GameObject attBrain;
	public GameObject medBrain;
	public string textureName = "_MainTex";
	private Vector2 uvOffset = Vector2.zero;
	public float valueNum = 1;
	/// <summary>
	/// Step per ScrollingUV call. Its sign decides which way uvOffset moves.
	/// </summary>
	private float offset=-0.005f;
	public GameObject CameraTGA;
	public int materialIndex;
	public Material brainM;
	public GameObject failSprite;
	public GameObject successSprite;
	private float deltaShare,thetaShare,lowAlphaShare,highAlphaShare,lowBetaShare,highBetaShare,lowGammaShare,highGammaShare;
	private float beforeValue;
	private float offsetBeforValue;
	private float curValue;
	void Start()
	{
		

		instance = this;
        detection.SetActive (false);
        isShow = false;
	}
	void clickEEG()
	{
		detection.SetActive (true);
		jm1.SetActive (true);
		uvOffset.y = -0.001f;
		// Started by name so that Disable can stop it with StopCoroutine("ShowJM").
		StartCoroutine ("ShowJM");
		AllSprite.SetActive (false);
	}

    IEnumerator ShowJM()
    {
		bool isJM = false;
		float brainCount = 0;
		while(!isJM)
		{
			if(jm4.activeSelf)
			{
				// Tints toward red when attention is at least meditation, otherwise toward blue.
				// Until the tint's red is the target's, brainCount steps 0.3, 0.6, 0.9, 1.2 and then
				// restarts at 0.3. Lerp clamps values above 1.
				if(ThinkGearManager.instance.GetAttention()>=ThinkGearManager.instance.GetMeditation())
				{
					
					if(brainM.GetColor("_TintColor").r != 0.8627451f)
					{
						if(brainCount>=1)
						{
							brainCount=0;
						}
						brainCount += 0.3f;
					}
					brainM.SetColor("_TintColor",Color.Lerp(brainM.GetColor("_TintColor"),new Color(220.0f/255,50.0f/255,50.0f/255),brainCount));
				}else
				{
					if(brainM.GetColor("_TintColor").r != 0.19607843f)
					{
						if(brainCount>=1)
						{
							brainCount=0;
						}
						brainCount += 0.3f;
					}
					brainM.SetColor("_TintColor",Color.Lerp(brainM.GetColor("_TintColor"),new Color(50.0f/255,120.0f/255,220.0f/255),brainCount));
				}
			}


			if(ThinkGearManager.instance.bAndroidHeadsetConnected)

			{   print(isShow+"   iso");
				// isShow is true once the curve is running, so this block is skipped until a
				// disconnect clears it.
				if(!isShow )
				{


					uvOffset.y = -0.001f;


					successSprite.SetActive(true);
					failSprite.SetActive(false);

					jm2.SetActive(true);
					print("line show  "+jm2.GetComponent<Animation>().IsPlaying("Take 001"));
					// The curve waits for jm2's "Take 001" animation to finish. The check repeats
					// each frame until it has.
					if(!jm2.GetComponent<Animation>().IsPlaying("Take 001"))
					{
						ShowEEGCure();
                        
					}
                     
				}
					// While quality reads 0, each pass waits 2 seconds, so the loop polls only
					// every 2 seconds in this state and leaves jm3, jm4 and the bars up.
					if(ThinkGearManager.instance.GetWave_quality()== 0)
					{
						successSprite.SetActive(false);
						failSprite.SetActive(false);
						jm3.SetActive(true);
						yield return new WaitForSeconds(2);
						AllSprite.SetActive(true);
						jm4.SetActive(true);

					}else if(jm3.activeSelf)
					{
						successSprite.SetActive(true);
						failSprite.SetActive(false);
						AllSprite.SetActive(false);
						jm3.SetActive(false);
						jm4.SetActive(false);
						jm2.SetActive(true);
					}
			}else
			{

				// On disconnect the curve and bars are hidden and the curve's coroutines stopped.
				// isShow is cleared so the next connection calls ShowEEGCure again.
				successSprite.SetActive(true);
				failSprite.SetActive(true);
				if(jm2.activeSelf)
				{
                    jm2.SetActive(false);
                    
                    // The line is null until ShowEEGCure has run once, so it is checked before
                    // being hidden.
                    if(line!=null && line.vectorObject!=null)
                    {
                        
                        line.active = false;
                        
                    }
					print(" jm2 false  line.active = "+(line!=null && line.active));
				}
				if(jm3.activeSelf)
				{
					jm3.SetActive(false);
					AllSprite.SetActive(false);
					jm4.SetActive(false);
				}
				StopCoroutine("UpdateRawVector");
				StopCoroutine("UpdataHeadsetData");
				isShow =false;
			}
			yield return null;
		}
    }

	void SpriteJump()
	{
		// Eight separate SetHeadData calls, each recomputed from the current readings. Index order
		// is high alpha 0, low alpha 1, high beta 2, low beta 3, high gamma 4, low gamma 5, theta
		// 6, delta 7. Each bar then moves 0.005 per call toward its share.
		deltaShare = SetHeadData () [7];
		thetaShare = SetHeadData () [6];
		lowAlphaShare = SetHeadData () [1];
		highAlphaShare = SetHeadData () [0];
		lowBetaShare = SetHeadData () [3];
		highBetaShare = SetHeadData () [2];
		lowGammaShare = SetHeadData () [5];
		highGammaShare = SetHeadData () [4];
		if(sprite1.fillAmount>deltaShare)
		{
			sprite1.fillAmount-=0.005f;
		}else if(sprite1.fillAmount<deltaShare)
		{
			sprite1.fillAmount+=0.005f;
		}
		if(sprite2.fillAmount>thetaShare)
		{
			sprite2.fillAmount-=0.005f;
		}else if(sprite2.fillAmount<thetaShare)
		{
			sprite2.fillAmount+=0.005f;
		}
		if(sprite3.fillAmount>lowAlphaShare)
		{
			sprite3.fillAmount-=0.005f;
		}else if(sprite3.fillAmount<lowAlphaShare)
		{
			sprite3.fillAmount+=0.005f;
		}
		if(sprite4.fillAmount>highAlphaShare)
		{
			sprite4.fillAmount-=0.005f;
		}else if(sprite4.fillAmount<highAlphaShare)
		{
			sprite4.fillAmount+=0.005f;
		}
		if(sprite5.fillAmount>lowBetaShare)
		{
			sprite5.fillAmount-=0.005f;
		}else if(sprite5.fillAmount<lowBetaShare)
		{
			sprite5.fillAmount+=0.005f;
		}
		if(sprite6.fillAmount>highBetaShare)
		{
			sprite6.fillAmount-=0.005f;
		}else if(sprite6.fillAmount<highBetaShare)
		{
			sprite6.fillAmount+=0.005f;
		}
		if(sprite7.fillAmount>lowGammaShare)
		{
			sprite7.fillAmount-=0.005f;
		}else if(sprite7.fillAmount<lowGammaShare)
		{
			sprite7.fillAmount+=0.005f;
		}
		if(sprite8.fillAmount>highGammaShare)
		{
			sprite8.fillAmount-=0.005f;
		}else if(sprite8.fillAmount<highGammaShare)
		{
			sprite8.fillAmount+=0.005f;
		}
	}

	void FixedUpdate()
	{
        // The renderer is found by name and hidden whenever the detection panel is off.
        if (GameObject.Find("Vector line") != null && !detection.activeSelf)
        {
							GameObject.Find ("Vector line").GetComponent< MeshRenderer>().enabled = false;
        }
		if(jm3.activeSelf)
		{
			SpriteJump();
			ScrollingUV();
		}

	}
	/// <summary>
	/// The target offset is minus attention divided by 200, for example -0.3 at attention 60. The
	/// offset moves 0.005 per call and is clamped on arrival, so it never passes the target.
	/// </summary>
	void ScrollingUV()
	{
			curValue = ThinkGearManager.instance.GetAttention()/200f;
			if (uvOffset.y > -curValue) {
				uvOffset.y += offset;
				if(uvOffset.y<=-curValue)
				{
					uvOffset.y = -curValue;
				}
			} else if (uvOffset.y < -curValue) {
				uvOffset.y -= offset;
				if(uvOffset.y>=-curValue)
				{
					uvOffset.y = -curValue;
				}
			}
			// uvOffset keeps moving even while the renderer is disabled. It is applied to the
			// material at materialIndex only while the renderer is enabled.
			if(jm_5_1.GetComponent<MeshRenderer>().GetComponent<Renderer>().enabled)
			{
				jm_5_1.GetComponent<MeshRenderer>().GetComponent<Renderer>().materials[materialIndex].SetTextureOffset( textureName, uvOffset );
			}
		
	}
    void ShowEEGCure()
    {
        print("line show b" + isShow);
        // The guard keeps a second pair of coroutines from starting while the first pair is
        // running.
        if(isShow)
        {
            return;
        }
        // The line is built once and built again only if its vectorObject has been destroyed.
        if(line == null || line.vectorObject == null)
        {
            InitLine();
        }
        line.active = true;
        StartCoroutine("UpdateRawVector");
        StartCoroutine("UpdataHeadsetData");

        isShow = true;
    }

    /// <summary>
    /// Clearing isShow lets a later ShowEEGCure restart the curve coroutines.
    /// </summary>
    public void Disable()
    {

        detection.SetActive(false);
        StopCoroutine("UpdateRawVector");
        StopCoroutine("UpdataHeadsetData");
		StopCoroutine ("ShowJM");
		jm1.SetActive(false);
		jm2.SetActive (false);
		jm3.SetActive(false);
		jm4.SetActive(false);
        isShow =false;
    }

     void InitLine()
    {

        
			// The line scales against a 768-pixel height, so a 1536-pixel-tall screen gives 2.0.
			screenScale = (1.0f/768) * Screen.height;
			// segments + 1 points, which is 51 with the default of 50.
			linepoints = new Vector2[segments + 1];
			line = new VectorLine("line", linepoints, lineMaterial, lineWeiht, LineType.Continuous);
			Vector.SetColor (line, new Color (0, 185.0f / 255, 242.0f/255));
			// The graph spans the screen x of the two zero-line markers at the second marker's
			// screen y.
			lineX = ca.WorldToScreenPoint (zeroLineX1.transform.position).x;
			lineX2 = ca.WorldToScreenPoint (zeroLineX2.transform.position).x;
			lineY = ca.WorldToScreenPoint(zeroLineX2.transform.position).y;
   
			// All four points share lineY, so MakeCurveInLine yields a flat line from lineX to
			// lineX2. That gives linepoints the x positions that the update loops keep.
			curvePoints = new Vector2[4];
			curvePoints[0] = new Vector2(lineX,lineY);
			curvePoints[1] = new Vector2(lineX+ (lineX2 - lineX)*0.333f,lineY);
			curvePoints[2] = new Vector2(lineX2,lineY);
			curvePoints[3] = new Vector2(lineX+ (lineX2 - lineX)*0.666f,lineY);
			Vector.MakeCurveInLine (line, curvePoints, segments);
			Vector.DrawLine (line);
			rawOnce = true;
			Vector.SetVectorCamDepth (100);

			// Kept hidden until ShowEEGCure activates it.
			line.active = false;
    }
    /// <summary>
    /// Flattens every point back to lineY without changing x, then redraws.
    /// </summary>
    void ResetVector()
    {

		for(int i =0; i<linepoints.Length; i++)
		{

				if (i != linepoints.Length - 1) {
					linepoints [i] = new Vector2 (linepoints [i].x, lineY);

				} else {
					linepoints [i] = new Vector2 (linepoints [i].x, lineY);
				}


		}

		
		Vector.DrawLine(line);
	}
    void CheckingClickScreen()
    {
        
            Disable();
        
    }

    /// <summary>
    /// Each pass copies every point's y from its right neighbour and writes the newest sample into
    /// the last point, so the trace scrolls left one point every moveSpeed seconds. For example,
    /// type 500 with screenScale 1 puts the last point at lineY + 5.
    /// </summary>
    IEnumerator UpdateRawVector()
    {
        while (rawOnce)
        {
            for (int i = 0; i < linepoints.Length; i++)
            {

            sgValue.text = ThinkGearManager.instance.GetWave_quality().ToString();

                    if (i != linepoints.Length - 1)
                    {
                        linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);

                    }
                    else
                    {
                        linepoints[i] = new Vector2(linepoints[i].x, (float)(type * 0.01f) * screenScale + lineY);
                    }

            }

            Vector.DrawLine(line);
            yield return new WaitForSeconds(moveSpeed);
        }
    }
    IEnumerator UpdateMedVector()
    {
        while (medOnce)
        {
             for (int i = 0; i < linepoints.Length; i++)
            {

                if (i != linepoints.Length - 1)
                {
                    linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);

                }
                else
                {
                    // Meditation 80 puts the newest point at Screen.height / 2 + 8.
                    linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetMeditation() * 0.1f + Screen.height * 0.5f);
                }


            }
            Vector.DrawLine(line);
            yield return new WaitForSeconds(moveSpeed);
        }
    }
    IEnumerator UpdateAttVector()
    {
        while (attOnce)
        {

            for (int i = 0; i < linepoints.Length; i++)
            {

                if (i != linepoints.Length - 1)
                {
                    linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);

                }
                else
                {
                    // Attention scales by 0.01 here, so 80 gives Screen.height / 2 + 0.8.
                    linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetAttention() * 0.01f + Screen.height * 0.5f);
                }


            }
            Vector.DrawLine(line);
            yield return new WaitForSeconds(moveSpeed);
        }
    }
    /// <summary>
    /// Runs until stopped by name and refreshes type every frame.
    /// </summary>
    IEnumerator UpdataHeadsetData() {
		while(true)
		{
        switch (dataType)
        {
            case 0:
                    
          
                    type = ThinkGearManager.instance.GetRaw();
                    break;


                default:
                    break;

            }

            yield return null;
		}
    }

	/// <summary>
	/// Weights alpha and beta by 3, gamma by 1, theta by 1/6 and delta by 1/10, then divides each
	/// by the weighted total, so the eight shares sum to 1. For example, high alpha 10 with all
	/// else 0 gives a total of 30 and data[0] = 1. If all readings are 0, every share is 0/0, which
	/// is NaN.
	/// </summary>
	public  float[] SetHeadData()
	{
		float[] data = new float[8];
		float small_wave_total = ThinkGearManager.instance.GetHighAlpha()*3 + ThinkGearManager.instance.GetLowAlpha()*3 + 
			ThinkGearManager.instance.GetHighBeta()*3 + ThinkGearManager.instance.GetLowBeta()*3 + ThinkGearManager.instance.GetHighGamma() + 
				ThinkGearManager.instance.GetLowGamma() + ThinkGearManager.instance.GetTheta()/6 + ThinkGearManager.instance.GetDelta()/10;
		data[0] = ThinkGearManager.instance.GetHighAlpha()*3/small_wave_total;
		data[1] = ThinkGearManager.instance.GetLowAlpha()*3/small_wave_total;
		data[2] = ThinkGearManager.instance.GetHighBeta()*3/small_wave_total;
		data[3] = ThinkGearManager.instance.GetLowBeta()*3/small_wave_total;
		data[4] = ThinkGearManager.instance.GetHighGamma()/small_wave_total;
		data[5] = ThinkGearManager.instance.GetLowGamma()/small_wave_total;
		data[6] = ThinkGearManager.instance.GetTheta()/6/small_wave_total;
		data[7] = ThinkGearManager.instance.GetDelta()/10/small_wave_total;
		return data;
	}

}
