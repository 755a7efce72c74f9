using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for a test: a fresh engine, a fresh save folder, a fixed random seed, and small
/// helpers that build objects as a scene or prefab would hold them.
/// </summary>
public abstract class Host : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected Host()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = dataPath;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UnityEngine.Random.InitState(7);
		ThinkGearManager.instance = null;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	protected ThinkGearController headset;

	/// <summary>The headset manager as the start builds it, on an Android device, with its controller.</summary>
	protected ThinkGearManager Headset()
	{
		Application.platform = RuntimePlatform.Android;
		ThinkGearManager manager = null;
		EngineLoop.Build(() =>
		{
			GameObject go = Go("ThinkGearManager");
			headset = go.AddComponent<ThinkGearController>();
			manager = go.AddComponent<ThinkGearManager>();
			GameObject signal = Go("signal");
			manager.signal1 = Add<UISprite>("signal1", signal);
			manager.signal2 = Add<UISprite>("signal2", signal);
		});
		EngineLoop.Tick();
		return manager;
	}

	/// <summary>One reading from the headset: contact quality, attention and meditation.</summary>
	protected void Reading(int attention, int meditation, int poorSignal = 0)
	{
		headset.PoorSignal(poorSignal);
		headset.Attention(attention);
		headset.Meditation(meditation);
	}

	/// <summary>Runs the game for the given seconds with the headset sending one reading a second.</summary>
	protected void Play(float seconds, int attention, int meditation)
	{
		for (float t = 0f; t < seconds; t += 1f)
		{
			Reading(attention, meditation);
			EngineLoop.Run(System.Math.Min(1f, seconds - t));
		}
	}

	/// <summary>A new object, under parent when given.</summary>
	protected static GameObject Go(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A new object with one component, under parent when given.</summary>
	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}
}
