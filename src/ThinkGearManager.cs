/*
 * Keeps one persistent manager that caches each headset reading raised by the ThinkGearController
 * on the same GameObject and serves it through getters that return zero while the headset counts
 * as disconnected. The connection flag is set by the FindBrainLink coroutine on Android, or forced
 * on by demo mode, where GUI buttons set attention and meditation by hand. The SetSignal coroutine
 * reads that flag and PoorSignal every frame to pick the signal sprites.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class ThinkGearManager : MonoBehaviour
{
	/// <summary>
	/// The surviving manager: Awake sets it and OnApplicationQuit clears it.
	/// </summary>
	public static ThinkGearManager instance;
	public bool isDemo;
	/// <summary>
	/// 200 means no contact, so starting at 200 keeps the headset disconnected until a real reading
	/// arrives.
	/// </summary>
	public int PoorSignal = 200;


	#region state
	float blinkSum;
	#endregion

	#region  blick state
	bool isStartBlink = false;
	float factorOfBlink;

	#endregion

	#region wrongStyle
	public GameObject  tsOfWornIncorrect;
	#endregion

	#region 是否在展示用户佩带不正确动画

	public string isShow;
	#endregion

	

	public void Awake ()
	{
		DontDestroyOnLoad (this);

		// A later copy destroys its whole GameObject at once, so the first manager stays as
		// instance.
		if (instance != null) {
			DestroyImmediate (gameObject);
			return;
		}

		instance = this;




	}

	//-----------
	ThinkGearController controller;
	#region 显示android设备是否连接动画

	public bool bAndroidHeadsetConnected;
	public bool bAndroidHeadsetConnected2;

	public UISprite signal1;
	public UISprite signal2;
	#endregion

	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The controller must sit on this GameObject, or the event subscriptions below fail on
		// null.
		controller = gameObject.GetComponent<ThinkGearController> ();

		//Subscribe to controller's events
		controller.UpdateRawdataEvent += OnUpdateRaw;
		controller.UpdatePoorSignalEvent += OnUpdatePoorSignal;
		controller.UpdateAttentionEvent += OnUpdateAttention;
		controller.UpdateMeditationEvent += OnUpdateMeditation;
		controller.UpdateDeltaEvent += OnUpdateDelta;
		controller.UpdateThetaEvent += OnUpdateTheta;
		controller.UpdateHighAlphaEvent += OnUpdateHighAlpha;
		controller.UpdateHighBetaEvent += OnUpdateHighBeta;
		controller.UpdateHighGammaEvent += OnUpdateHighGamma;
		controller.UpdateLowAlphaEvent += OnUpdateLowAlpha;
		controller.UpdateLowBetaEvent += OnUpdateLowBeta;
		controller.UpdateLowGammaEvent += OnUpdateLowGamma;
		controller.UpdateBlinkEvent += OnUpdateBlink;


		if (isDemo) {
				// The one-second delay lets InitDemo run after FindBrainLink has started, so it
				// can stop it.
				Invoke ("InitDemo", 1f);
		}


		factorOfBlink = 2;
		if (Application.platform == RuntimePlatform.Android) {
			factorOfBlink = 4;
			// Only Android runs the connection watch; elsewhere the flag changes only through demo
			// mode or the public field.
			StartCoroutine("FindBrainLink");
		}

		StartCoroutine ("SetSignal");

	}
	/// <summary>
	/// While disconnected, the first sprite cycles through three frames, each held 0.3 seconds.
	/// While connected, the second sprite is chosen each frame: PoorSignal 200 gives s1, 100 to 199
	/// gives s2, 1 to 99 gives s3, and 0 or less gives s4. For example, 50 shows s3.
	/// </summary>
	IEnumerator SetSignal ()
	{
		while (true) {
			if (!bAndroidHeadsetConnected) {
				//不连接
				signal1.enabled = true;
				signal2.enabled = false;
				signal1.spriteName = "Signal 0.2";
				yield return new WaitForSeconds (0.3f);
				signal1.spriteName = "Signal 0.1";
				yield return new WaitForSeconds (0.3f);
				signal1.spriteName = "Signal 0";
				yield return new WaitForSeconds (0.3f);
			} else {
				//连接
				if (!isDemo) {
					//不是demo
					signal1.enabled = false;
					signal2.enabled = true;

					if (PoorSignal == 200) {
						signal2.spriteName = "s1";
					} else if (PoorSignal >= 100) {
						signal2.spriteName = "s2";
					} else if (PoorSignal > 0) {
						signal2.spriteName = "s3";
					} else {
						signal2.spriteName = "s4";
					}

				} else {
					//demo
					signal1.enabled = false;
					signal2.enabled = true;
					// Demo always shows the best sprite, whatever PoorSignal holds.
					signal2.spriteName = "s4";
				}



			}

			yield return null;
		}
	}

	void OnGUI ()
	{

		if (isDemo) {
		
			// This runs on every GUI event, so demo mode keeps overwriting controller readings
			// with a clean, connected state.
			PoorSignal = 0;
			bAndroidHeadsetConnected = true;
			if (GUILayout.Button ("0")) {
				Attention = 0;
			}

			if (GUILayout.Button ("10")) {

				Meditation = 10;
			}

			if (GUILayout.Button ("20")) {
				Attention = 20;

			}
			if (GUILayout.Button ("30")) {
				Meditation = 30;

			}
			if (GUILayout.Button ("40")) {
				Attention = 40;
				Meditation = 40;
			}

			if (GUILayout.Button ("50")) {
				Attention = 50;
				Meditation = 50;
			}
			if (GUILayout.Button ("60")) {
				Attention = 60;
				Meditation = 60;
			}
			if (GUILayout.Button ("70")) {
				Attention = 70;
				Meditation = 70;
			}
			if (GUILayout.Button ("80")) {
				Attention = 80;
				Meditation = 80;
			}
			if (GUILayout.Button ("90")) {
				Attention = 90;
				Meditation = 90;
			}
			if (GUILayout.Button ("100")) {
				Attention = 100;
				Meditation = 100;
			}
		}

	}


	public void OnApplicationQuit ()
	{
		GC.Collect();
		instance = null;
	}



	void  OnUpdatePoorSignal (int value)
	{
		PoorSignal = value;
		// The arrival time feeds the two-second timeout in FindBrainLink.
		lastSignalTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Starting at float.MinValue makes the elapsed time huge, so no connection is reported before
	/// the first reading.
	/// </summary>
	float lastSignalTime = float.MinValue;

	/// <summary>
	/// Runs a second after Start in demo mode. The GUI buttons stand in for the headset, so the
	/// device watch stops and the headset counts as connected with a clean signal, as OnGUI sets.
	/// </summary>
	void InitDemo ()
	{
		StopCoroutine ("FindBrainLink");
		PoorSignal = 0;
		bAndroidHeadsetConnected = true;
	}

	/// <summary>
	/// Runs for the manager's life. The headset counts as connected while its readings come in
	/// (the poor-signal reading arrives about once a second) with contact, PoorSignal under 200;
	/// after two seconds without one, or with contact lost, it is not connected.
	/// </summary>
	IEnumerator FindBrainLink ()
	{
		while (true) {
			// Example: a reading of 50 at 10.0 s keeps the headset connected at 11.5 s, but at
			// 12.1 s it drops. A reading of 200 drops it at once.
			bAndroidHeadsetConnected = PoorSignal < 200 && Time.realtimeSinceStartup - lastSignalTime < 2f;
			yield return null;
		}
	}

	int Raw;

	void  OnUpdateRaw (int value)
	{
		Raw = value;
	}
	int Attention;

	void  OnUpdateAttention (int value)
	{
		Attention = value;

	}
	int Meditation;

	void  OnUpdateMeditation (int value)
	{
		Meditation = value;

	}

	float Delta;

	void  OnUpdateDelta (float value)
	{
		Delta = value;
	}

	float Theta;

	void  OnUpdateTheta (float value)
	{
		Theta = value;
	}

	float LowAlpha;

	void  OnUpdateHighAlpha (float value)
	{
		HighAlpha = value;
	}

	float HighAlpha;

	void  OnUpdateHighBeta (float value)
	{
		HighBeta = value;

	}

	float HighBeta;

	void  OnUpdateHighGamma (float value)
	{
		HighGamma = value;

	}

	float HighGamma;

	void  OnUpdateLowAlpha (float value)
	{
		LowAlpha = value;
	}

	float LowBeta;

	void  OnUpdateLowBeta (float value)
	{
		LowBeta = value;
	}

	float LowGamma;

	void  OnUpdateLowGamma (float value)
	{
		LowGamma = value;
	}

	int Blink;

	void  OnUpdateBlink (int value)
	{
		Blink = value;


	}


	public int GetWave_quality ()
	{
		// Connected returns PoorSignal. Disconnected returns 0 in demo mode and otherwise 200, the
		// no-contact value.
		if (bAndroidHeadsetConnected) {
			return PoorSignal;
		} else {
			if (isDemo)
				return 0;
			else {
				
				return 200;
			}

		}
	}

	public int GetAttention ()
	{
		// This and the following getters return 0 while disconnected, so a real zero reading can
		// only be told apart through IsHeadsetConnected.
		if (bAndroidHeadsetConnected) {
			return Attention;
		} else {
			return 0;
		}

	}

	public int GetMeditation ()
	{
		if (bAndroidHeadsetConnected) {
			return Meditation;
		} else {
			return 0;
		}
	}

	public int GetBlink ()
	{
		if (bAndroidHeadsetConnected) {
			return Blink;
		} else {
			return 0;
		}

	}

	public int GetRaw ()
	{
		if (bAndroidHeadsetConnected) {
			return Raw;
		} else {
			return 0;
		}
	}

	public float GetDelta ()
	{
		if (bAndroidHeadsetConnected) {
			return Delta;
		} else {
			return 0f;
		}
	}

	public float GetTheta ()
	{
		if (bAndroidHeadsetConnected) {
			return Theta;
		} else {
			return 0f;
		}
	}

	public float GetHighAlpha ()
	{
		if (bAndroidHeadsetConnected) {
			return HighAlpha;
		} else {
			return 0f;
		}
	}

	public float GetHighBeta ()
	{
		if (bAndroidHeadsetConnected) {
			return HighBeta;
		} else {
			return 0f;
		}
	}

	public float GetHighGamma ()
	{
		if (bAndroidHeadsetConnected) {
			return HighGamma;
		} else {
			return 0f;
		}
	}

	public float GetLowAlpha ()
	{
		if (bAndroidHeadsetConnected) {
			return LowAlpha;
		} else {
			return 0f;
		}
	}

	public float GetLowBeta ()
	{
		if (bAndroidHeadsetConnected) {
			return LowBeta;
		} else {
			return 0f;
		}
	}

	public float GetLowGamma ()
	{
		if (bAndroidHeadsetConnected) {
			return LowGamma;
		} else {
			return 0f;
		}
	}





	public bool IsHeadsetConnected ()
	{
		// This is true on Android when fresh readings show contact, and always true in demo mode
		// once OnGUI or InitDemo has run.
		return bAndroidHeadsetConnected;		
	}

}
