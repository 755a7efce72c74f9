/*
 * Drives the analytics manager, the notification bridge and two effect components through the
 * engine loop, asserting on the recorded call lists.
 */
using UnityEngine;
using Xunit;

/// <summary>Analytics, the Android notification and the effect helpers, through the stand-ins that record their calls.</summary>
public class ServicesTests : Host
{
	/// <summary>
	/// xUnit builds a fresh instance per test, so clearing the static call logs here limits each
	/// test's assertions to its own calls.
	/// </summary>
	public ServicesTests()
	{
		Umeng.Analytics.Calls.Clear();
		AndroidJavaObject.calls.Clear();
	}

	[Fact]
	public void AnalyticsStartsWithItsKeyCountsLevelsAndFollowsTheSessionToTheEnd()
	{
		UmengManager manager = null;
		EngineLoop.Build(() =>
		{
			Add<Example>("Example");
			manager = Add<UmengManager>("UmengManager");
		});
		EngineLoop.Tick();
		EngineLoop.Call(manager, "OnApplicationPause", false);
		GUI.Click("StartLevel");
		EngineLoop.Tick();
		GUI.Click("FinishLevel");
		EngineLoop.Tick();
		EngineLoop.Call(manager, "OnApplicationPause", true);
		EngineLoop.Call(manager, "OnApplicationPause", false);
		EngineLoop.LoadScene("sports");
		EngineLoop.Call(manager, "OnApplicationQuit");
		// Two onResume entries come before StartLevel, and the scene load adds nothing between the
		// last onResume and onKillProcess.
		Assert.Equal(new[] { "StartWithAppKeyAndChannelId app key App Store", "SetLogEnabled True", "onResume app key App Store", "onResume app key App Store",
			"StartLevel your level name", "FinishLevel your level name", "onPause", "onResume app key App Store", "onKillProcess" },
			Umeng.Analytics.Calls);
	}

	[Fact]
	public void ANotificationCallsTheActivitysNotiWithItsFourTexts()
	{
		LocalNotification.SendNotificationMsg("Brain games", "Come back", "ticker", "clear");
		Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity.Noti(Brain games, Come back, ticker, clear)" }, AndroidJavaObject.calls);
	}

	class SpeedProbe : NcEffectBehaviour
	{
		public float rate;
		/// <summary>
		/// Keeps only the last rate handed to it.
		/// </summary>
		public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { rate = fSpeedRate; }
	}

	[Fact]
	public void DetachObjectHandsARuntimeSpeedChangeToItsLinkedObject()
	{
		GameObject effect = Go("effect"), link = Go("link");
		SpeedProbe probe = Add<SpeedProbe>("spark", link);
		NcDetachObject detach = NcDetachObject.Create(effect, link);
		Assert.Same(detach, effect.GetComponent<NcDetachObject>());
		detach.OnUpdateEffectSpeed(3f, false);
		// A direct update with bRuntime false is not passed on to the linked object.
		Assert.Equal(0f, probe.rate);
		// The runtime adjustment reaches the probe on the linked object with the new rate.
		NcEffectBehaviour.AdjustSpeedRuntime(effect, 2f);
		Assert.Equal(2f, probe.rate);
	}

	[Fact]
	public void DontActiveKeepsItsObjectInactive()
	{
		NcDontActive dont = null;
		EngineLoop.Build(() => dont = Add<NcDontActive>("glow"));
		Assert.False(dont.gameObject.activeSelf);
		dont.gameObject.SetActive(true);
		// The object reads inactive straight after being enabled, so the component undoes the
		// activation.
		Assert.False(dont.gameObject.activeSelf);
	}
}
