/*
 * Tests the headset manager and the screens that read it: readings reach the getters only once
 * connected, the connection ends when readings stop or contact is lost, and the demo button sets
 * readings. They also cover the signal indicator, the detection screen with its curve, bars and
 * tint, and the handover overlay. Host's Headset and this file's Demo build the manager with its
 * controller. Readings go in through the controller and time passes through Play and
 * EngineLoop.Run. Until two seconds of readings connect the headset, the getters show 0 and wave
 * quality 200.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeadsetTests : Host
{
	/// <summary>The manager in demo mode on an Android device, as the start builds it.</summary>
	ThinkGearManager Demo()
	{
		Application.platform = RuntimePlatform.Android;
		ThinkGearManager manager = null;
		EngineLoop.Build(() =>
		{
			headset = Add<ThinkGearController>("ThinkGearManager");
			manager = headset.gameObject.AddComponent<ThinkGearManager>();
			manager.isDemo = true;
			manager.signal1 = Add<UISprite>("signal1");
			manager.signal2 = Add<UISprite>("signal2");
		});
		EngineLoop.Tick();
		return manager;
	}

	[Fact]
	public void ReadingsReachTheGettersOnceTheHeadsetIsConnected()
	{
		ThinkGearManager manager = Headset();
		headset.Raw(512);
		headset.Blink(30);
		headset.Bands(1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f);
		// Raw, blink and bands were sent, but nothing reaches the getters before connection.
		Assert.Equal(0, manager.GetRaw());
		Assert.Equal(0f, manager.GetDelta());
		Assert.Equal(200, manager.GetWave_quality());
		// Two seconds of readings at poor signal 0 connect, and the values sent earlier then show.
		Play(2f, 65, 45);
		Assert.True(manager.IsHeadsetConnected());
		Assert.Equal(new[] { 65, 45, 512, 30, 0 }, new[] { manager.GetAttention(), manager.GetMeditation(), manager.GetRaw(), manager.GetBlink(), manager.GetWave_quality() });
		Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f }, new[] { manager.GetDelta(), manager.GetTheta(), manager.GetLowAlpha(), manager.GetHighAlpha(),
			manager.GetLowBeta(), manager.GetHighBeta(), manager.GetLowGamma(), manager.GetHighGamma() });
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void TheConnectionEndsWhenReadingsStopOrContactIsLost()
	{
		ThinkGearManager manager = Headset();
		Play(2f, 65, 45);
		// Three seconds without readings end the connection, and attention falls back to 0.
		EngineLoop.Run(3f);
		Assert.False(manager.IsHeadsetConnected());
		Assert.Equal(0, manager.GetAttention());
		Play(2f, 65, 45);
		Assert.True(manager.IsHeadsetConnected());
		// Poor signal 200 ends the connection on the next tick, and wave quality reads 200.
		Reading(65, 45, 200);
		EngineLoop.Tick();
		Assert.False(manager.IsHeadsetConnected());
		Assert.Equal(200, manager.GetWave_quality());
	}

	[Fact]
	public void DemoButtonSetsBothReadingsWithAFullSignal()
	{
		ThinkGearManager manager = Demo();
		EngineLoop.Run(2.5f);
		// The demo button labelled 70 sets both readings to 70 and quality to 0, which shows as
		// sprite s4.
		GUI.Click("70");
		EngineLoop.Tick();
		Assert.Equal(new[] { 70, 70, 0 }, new[] { manager.GetAttention(), manager.GetMeditation(), manager.GetWave_quality() });
		Assert.True(manager.signal2.enabled);
		Assert.Equal("s4", manager.signal2.spriteName);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void SignalIndicatorCyclesWhileDisconnectedAndShowsTheSignalOnceConnected()
	{
		ThinkGearManager manager = Headset();
		// While disconnected the indicator steps from 0.2 to 0.1 to 0 about every 0.3 seconds.
		Assert.Equal("Signal 0.2", manager.signal1.spriteName);
		EngineLoop.Run(0.35f);
		Assert.Equal("Signal 0.1", manager.signal1.spriteName);
		EngineLoop.Run(0.3f);
		Assert.Equal("Signal 0", manager.signal1.spriteName);
		// Connecting hides signal1 and shows signal2; quality 0 gives s4.
		Play(2f, 50, 50);
		Assert.False(manager.signal1.enabled);
		Assert.True(manager.signal2.enabled);
		Assert.Equal("s4", manager.signal2.spriteName);
	}

	[Fact]
	public void SignalSpriteFollowsPoorSignalAndContactLossBringsBackTheCycle()
	{
		ThinkGearManager manager = Headset();
		Play(2f, 50, 50);
		// Quality 150 gives s2 and 40 gives s3; 200 brings the cycle back within 0.1 seconds.
		Reading(50, 50, 150);
		EngineLoop.Tick();
		Assert.Equal("s2", manager.signal2.spriteName);
		Reading(50, 50, 40);
		EngineLoop.Tick();
		Assert.Equal("s3", manager.signal2.spriteName);
		Reading(50, 50, 200);
		EngineLoop.Run(0.1f);
		Assert.True(manager.signal1.enabled);
		Assert.StartsWith("Signal", manager.signal1.spriteName);
	}

	/// <summary>The detection screen as its scene holds it, closed until its button is clicked.</summary>
	EEGCurveManager Detection()
	{
		EEGCurveManager eeg = null;
		EngineLoop.Build(() =>
		{
			eeg = Add<EEGCurveManager>("EEGCurveManager");
			GameObject d = eeg.detection = Go("detection");
			eeg.sgValue = Add<UILabel>("sgValue", d);
			eeg.ca = Add<Camera>("camera");
			eeg.zeroLineX1 = Go("zero1", d);
			eeg.zeroLineX2 = Go("zero2", d);
			eeg.zeroLineX1.transform.position = new Vector3(100f, 300f, 0f);
			eeg.zeroLineX2.transform.position = new Vector3(700f, 300f, 0f);
			eeg.jm1 = Go("jm1", d);
			eeg.jm2 = Add<Animation>("jm2", d).gameObject;
			eeg.jm3 = Go("jm3", d);
			eeg.jm4 = Go("jm4", d);
			eeg.jm_5_1 = Add<MeshRenderer>("jm_5_1", d).gameObject;
			eeg.AllSprite = Go("bars", d);
			eeg.successSprite = Go("success", d);
			eeg.failSprite = Go("fail", d);
			foreach (GameObject jm in new[] { eeg.jm1, eeg.jm2, eeg.jm3, eeg.jm4 }) jm.SetActive(false);
			UISprite[] bars = new UISprite[8];
			for (int i = 0; i < 8; i++) bars[i] = Add<UISprite>("bar" + i, eeg.AllSprite);
			eeg.sprite1 = bars[0]; eeg.sprite2 = bars[1]; eeg.sprite3 = bars[2]; eeg.sprite4 = bars[3];
			eeg.sprite5 = bars[4]; eeg.sprite6 = bars[5]; eeg.sprite7 = bars[6]; eeg.sprite8 = bars[7];
			eeg.brainM = new Material();
			eeg.lineMaterial = new Material();
			eeg.moveSpeed = 0.05f;
		});
		EngineLoop.Tick();
		return eeg;
	}

	/// <summary>
	/// Red minus blue of the tint: above zero is reddish, below zero bluish.
	/// </summary>
	static float TintRed(EEGCurveManager eeg) { Color c = eeg.brainM.GetColor("_TintColor"); return c.r - c.b; }

	[Fact]
	public void DetectionScreenShowsTheCurveBarsAndTintUntilDisabled()
	{
		Headset();
		EEGCurveManager eeg = Detection();
		UIButtonMessage button = Add<UIButtonMessage>("eegButton");
		button.target = eeg.gameObject;
		button.functionName = "clickEEG";
		// Clicked through a UIButtonMessage that calls clickEEG, as a scene button would.
		button.OnClick();
		Assert.True(eeg.detection.activeSelf && eeg.jm1.activeSelf);
		headset.Raw(300);
		headset.Bands(100f, 60f, 20f, 40f, 10f, 10f, 5f, 5f);
		Play(1f, 60, 40);
		Assert.True(eeg.jm2.activeSelf && eeg.jm3.activeSelf);
		Assert.False(eeg.jm4.activeSelf || eeg.AllSprite.activeSelf);
		// At raw 300, the newest curve point sits 3 x height/768 above the zero line at y 300.
		Assert.Equal(300f + 3f * Screen.height / 768f, eeg.linepoints[eeg.segments].y, 3);
		Play(4f, 60, 40);
		Assert.True(eeg.jm4.activeSelf && eeg.AllSprite.activeSelf);
		// Here attention 60 against meditation 40 tints red; the next test's 30 against 70 tints
		// blue.
		Assert.True(TintRed(eeg) > 0.1f);
		Assert.Equal(-0.3f, eeg.jm_5_1.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 3);
		// Two seconds at poor signal 200, then good readings, then raw 900 for half a second lift
		// 6 to 10 points above the first.
		Reading(60, 40, 200);
		EngineLoop.Run(2f);
		Play(3f, 60, 40);
		headset.Raw(900);
		EngineLoop.Run(0.5f);
		Assert.InRange(eeg.linepoints.Count(p => p.y > eeg.linepoints[0].y), 6, 10);
		// Disable closes the screen and its animated parts within half a second.
		eeg.Disable();
		EngineLoop.Run(0.5f);
		Assert.False(eeg.detection.activeSelf || eeg.jm2.activeSelf || eeg.jm3.activeSelf || eeg.jm4.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void BarsSettleOnTheWeightedBandSharesAndLowAttentionTintsBlue()
	{
		Headset();
		EEGCurveManager eeg = Detection();
		eeg.SendMessage("clickEEG");
		// Weighted: alpha and beta x3, gamma x1, theta /6, delta /10; the total is 270.
		headset.Bands(100f, 60f, 20f, 40f, 10f, 10f, 5f, 5f);
		Play(6f, 30, 70);
		// Delta 100/10 = 10, theta 60/6 = 10, alpha 20 and 40 times 3, beta 10 times 3, and gamma
		// 5 each.
		float[] shares = { 10f, 10f, 60f, 120f, 30f, 30f, 5f, 5f };
		UISprite[] bars = { eeg.sprite1, eeg.sprite2, eeg.sprite3, eeg.sprite4, eeg.sprite5, eeg.sprite6, eeg.sprite7, eeg.sprite8 };
		for (int i = 0; i < 8; i++) Assert.Equal(shares[i] / 270f, bars[i].fillAmount, 0.006f);
		Assert.True(TintRed(eeg) < -0.1f);
	}

	/// <summary>The handover overlay with its pause prefab.</summary>
	ChangeBr Handover()
	{
		ChangeBr overlay = null;
		EngineLoop.Build(() =>
		{
			overlay = Add<ChangeBr>("ChangeBr");
			overlay.pausePrefab = Pause();
			Fill(overlay);
		});
		return overlay;
	}

	[Fact]
	public void HandoverStartButtonAppearsAfterPoorSignalTurnsGoodAndStartsTime()
	{
		Headset();
		ChangeBr overlay = Handover();
		Play(2f, 50, 50);
		// Good signal alone does not show the start button.
		Assert.False(overlay.startButton.activeSelf);
		for (int i = 0; i < 4; i++)
		{
			// Four seconds at poor signal 80 still leave it hidden; one good second after that
			// shows it.
			Reading(50, 50, 80);
			EngineLoop.Run(1f);
		}
		Assert.False(overlay.startButton.activeSelf);
		Play(1f, 50, 50);
		Assert.True(overlay.startButton.activeSelf);
		// ClickStartButton sets time running even after Pause has stopped it, and closes the
		// overlay on the next tick.
		overlay.Pause();
		overlay.ClickStartButton();
		Assert.Equal(1f, Time.timeScale);
		EngineLoop.Tick();
		Assert.True(overlay == null);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void PauseOpensThePauseOverlayOnceAndStopsTime()
	{
		Headset();
		ChangeBr overlay = Handover();
		EngineLoop.Tick();
		overlay.Pause();
		// The first clone is renamed so that a clone from the second Pause would still be found;
		// none is, so the second call opens nothing.
		GameObject first = GameObject.Find("pause(Clone)");
		first.name = "first";
		overlay.Pause();
		Assert.Null(GameObject.Find("pause(Clone)"));
		Assert.Equal(0f, Time.timeScale);
	}
}
