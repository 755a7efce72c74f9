using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

	protected static GameData Saved() { return XmlManager.XmlToObject("dd", typeof(GameData)); }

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

	/// <summary>The T on the object at path under root; missing objects and the component are made.</summary>
	protected static T At<T>(GameObject root, string path) where T : Component { return (T)At(root, path, typeof(T)); }

	static object At(GameObject root, string path, Type t)
	{
		Transform p = root.transform;
		foreach (string part in path.Split('/')) p = p.Find(part) ?? Go(part, p.gameObject).transform;
		if (t == typeof(GameObject)) return p.gameObject;
		Component c = p.gameObject.GetComponent(t);
		if (c != null) return c;
		c = p.gameObject.AddComponent(t);
		if (c is AudioSource) ((AudioSource)c).clip = new AudioClip();
		return c;
	}

	/// <summary>Wires each empty public field of c as the inspector would: an object, Transform or engine/NGUI component
	/// gets a child named after the field (a sound source with a clip), a clip a clip, and each empty entry of an array
	/// of components a child named after the field and its index; the names given stay empty.</summary>
	protected static T Fill<T>(T c, params string[] leaveEmpty) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (leaveEmpty.Contains(f.Name) || t.Assembly != typeof(GameObject).Assembly) continue;
			if (t == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, new AudioClip());
			else if (f.FieldType.IsArray && t.IsSubclassOf(typeof(Component)) && f.GetValue(c) != null)
			{
				Array a = (Array)f.GetValue(c);
				for (int i = 0; i < a.Length; i++) if ((a.GetValue(i) as UnityEngine.Object) == null) a.SetValue(At(c.gameObject, f.Name + i, t), i);
			}
			else if (!f.FieldType.IsArray && (t == typeof(GameObject) || t.IsSubclassOf(typeof(Component))) && (f.GetValue(c) as UnityEngine.Object) == null)
				f.SetValue(c, At(c.gameObject, f.Name, t));
		}
		return c;
	}

	/// <summary>The pause overlay prefab: pauseManager with one tip.</summary>
	protected static GameObject Pause()
	{
		pauseManager pause = Add<pauseManager>("pause");
		pause.tips = new[] { Go("tip", pause.gameObject) };
		return EngineLoop.Prefab(pause.gameObject);
	}
}
