// Stand-in for the Unity player's run-time: the frame loop the host drives on simulated time, the life
// cycle called by reflection, coroutines, Invoke, Destroy, scene loading and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Each Tick passes the fixed FrameTime of 1/60 s to Time.Advance, where Unity advances its
		/// clock by the measured duration of each frame.
		/// </summary>
		public const float FrameTime = 1f / 60f, FixedStep = 0.02f;
		/// <summary>The host's scene loader: it builds the named scene's objects (run inside Build).</summary>
		public static Action<string> SceneLoader;
		/// <summary>The host's answer to whether a scene is in the build (null: every scene is).</summary>
		public static Func<string, bool> SceneInBuild;
		public static string currentScene;
		public static readonly List<Exception> errors = new List<Exception>();
		internal static int frameCount;
		internal class Invocation { public MonoBehaviour owner; public string method; public float time; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> pending = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static double fixedAccumulator;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.asset && !g.destroyed).ToArray(); }

		/// <summary>Builds objects as a scene load does: Awake and OnEnable run once the build is done.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) Flush();
		}

		/// <summary>Makes a built object a prefab asset: it takes no part in the frame loop; Instantiate copies it.</summary>
		public static GameObject Prefab(GameObject go) { MarkAsset(go); return go; }
		internal static void MarkAsset(GameObject go)
		{
			go.asset = true;
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		static void Flush()
		{
			Behaviour[] list = pending.ToArray();
			pending.Clear();
			foreach (Behaviour b in list)
				if (!b.destroyed && !b.gameObject.asset && b.gameObject.activeInHierarchy) Activate(b);
		}

		static void Activate(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
			if (building > 0) pending.Add(b); else Activate(b);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.asset) return;
			foreach (Behaviour b in Behaviours(go, true))
			{
				if (nowActive)
				{
					if (building > 0) pending.Add(b); else Activate(b);
				}
				else
				{
					if (b.awoken && b.enabled) Call(b, "OnDisable");
					if (b is MonoBehaviour) ((MonoBehaviour)b).routines.Clear();
				}
			}
		}

		/// <summary>Behaviours of go and its children; with sameState, only children that follow go's activation.</summary>
		static List<Behaviour> Behaviours(GameObject go, bool sameState)
		{
			List<Behaviour> list = go.components.OfType<Behaviour>().ToList();
			foreach (Transform child in go.transform.children.ToArray())
				if (!sameState || child.gameObject.activeSelf) list.AddRange(Behaviours(child.gameObject, sameState));
			return list;
		}

		internal static void DestroyLater(Object obj, float t)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : -1f));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			// Destroying a Transform here destroys its whole GameObject, while Unity refuses to
			// destroy a Transform component and logs an error instead.
			if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
			if (go != null)
			{
				bool active = go.activeInHierarchy;
				foreach (Behaviour b in Behaviours(go, false))
					if (b.awoken && b.enabled && active && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				foreach (Behaviour b in Behaviours(go, false))
					if (b.awoken) Call(b, "OnDestroy");
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
				return;
			}
			Component c = (Component)obj;
			Behaviour be = c as Behaviour;
			if (be != null && be.awoken)
			{
				if (be.enabled && c.gameObject.activeInHierarchy) Call(be, "OnDisable");
				Call(be, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>A load asked for ends the scene at the end of the frame; an asynchronous one a frame later.</summary>
		internal static AsyncOperation RequestLoad(string scene)
		{
			AsyncOperation op = new AsyncOperation { sceneName = scene, frame = frameCount };
			loads.Add(op);
			return op;
		}

		/// <summary>Ends the current scene (all but DontDestroyOnLoad objects) and hands the name to SceneLoader; a scene
		/// not in the build is refused with a log line and the current scene stays.</summary>
		public static void LoadScene(string scene)
		{
			if (SceneInBuild != null && !SceneInBuild(scene)) { Debug.Log("Scene " + scene + " is not in the build"); return; }
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
			Messenger.Cleanup();
			currentScene = scene;
			if (SceneLoader != null) Build(() => SceneLoader(scene));
		}

		/// <summary>One frame: Start, fixed steps, Update, coroutines, Invoke, LateUpdate, OnGUI, destroys, scene loads.</summary>
		public static void Tick()
		{
			frameCount++;
			Time.Advance(FrameTime);
			Flush();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= FixedStep - 1e-6)
			{
				fixedAccumulator -= FixedStep;
				float dt = Time.deltaTime;
				Time.deltaTime = FixedStep;
				Broadcast("FixedUpdate");
				StepRoutines(true);
				Time.deltaTime = dt;
			}
			Broadcast("Update");
			StepRoutines(false);
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (i.owner != null) Call(i.owner, i.method);
			}
			foreach (var d in toDestroy.Where(d => d.Value >= 0f && d.Value <= Time.time).ToArray())
			{
				toDestroy.Remove(d);
				if (d.Key != null) DestroyNow(d.Key);
			}
			Broadcast("LateUpdate");
			// OnGUI is called once per frame here, after LateUpdate, while Unity calls it several
			// times per frame, once for each GUI event such as layout, repaint and input.
			Broadcast("OnGUI");
			GUI.clicks.Clear();
			foreach (var d in toDestroy.Where(d => d.Value < 0f).ToArray())
			{
				toDestroy.Remove(d);
				if (d.Key != null) DestroyNow(d.Key);
			}
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (!op.allowSceneActivation || op.frame >= frameCount) continue;
				loads.Remove(op);
				LoadScene(op.sceneName);
				op.isDone = true;
			}
		}

		/// <summary>Runs frames for the given simulated seconds (unscaled).</summary>
		public static void Run(float seconds)
		{
			for (int i = 0, n = Mathf.CeilToInt(seconds / FrameTime - 1e-4f); i < n; i++) Tick();
		}

		/// <summary>Runs frames until the condition holds, at most the given simulated seconds; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (float t = 0f; t < maxSeconds; t += FrameTime)
			{
				if (condition()) return true;
				Tick();
			}
			return condition();
		}

		/// <summary>Ends everything, assets and DontDestroyOnLoad objects too, and resets the clocks.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			objects.Clear();
			pending.Clear();
			toDestroy.Clear();
			loads.Clear();
			invokes.Clear();
			errors.Clear();
			Messenger.Cleanup();
			Time.Reset();
			Input.touches.Clear();
			GUI.clicks.Clear();
			SceneLoader = null;
			SceneInBuild = null;
			currentScene = null;
			fixedAccumulator = 0;
			frameCount = 0;
		}

		static void RunStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (Behaviour b in Live())
				{
					if (b.started || !b.awoken || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) continue;
					b.started = true;
					again = true;
					Call(b, "Start");
				}
			}
		}

		static IEnumerable<Behaviour> Live()
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in Live())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
		}

		static void StepRoutines(bool fixedStep)
		{
			foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
			{
				m.routines.RemoveAll(r => r.done);
				foreach (Coroutine r in m.routines.ToArray())
					if (!m.destroyed && m.gameObject.activeInHierarchy && r.Ready(fixedStep)) r.Step();
			}
		}

		internal static MethodInfo Find(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + (arg == null ? "" : "/1");
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).ToArray();
				found = candidates.FirstOrDefault();
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name, private too, as Unity's messages do; exceptions are logged.</summary>
		public static bool Call(Object target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name, arg);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}
	}

	/// <summary>Instantiate: copies a GameObject tree with its components, pointing references inside it at the copies.</summary>
	static class Cloner
	{
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			if (copy.activeInHierarchy) EngineLoop.ActivationChanged(copy, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			Transform t = copy.transform;
			map[source.transform] = t;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) { t.parentField = parent; parent.children.Add(t); }
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, t, map, pairs);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
			for (Type t = from.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields declared by engine types are copied whole. For script types this
					// keeps public fields without NonSerialized and fields marked SerializeField,
					// but it also copies readonly fields, which Unity's serializer skips.
					bool serialized = engineType || (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), false);
					if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			Type type = value.GetType();
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(Remap(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(Remap(item, map));
				return copy;
			}
			// Delegates are rebuilt here, with each call in the invocation list pointed at the
			// copy of its target. Unity does not serialize plain delegate fields, so its copy
			// leaves them as the script's constructor or field initializer set them.
			if (value is Delegate)
			{
				Delegate result = null;
				foreach (Delegate d in ((Delegate)value).GetInvocationList())
				{
					object target;
					result = Delegate.Combine(result, d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(type, target, d.Method) : d);
				}
				return result;
			}
			if (type.Assembly != typeof(object).Assembly && Attribute.IsDefined(type, typeof(SerializableAttribute), false))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			// Any other reference, such as a Dictionary or a class without Serializable, is shared
			// between original and copy here. Unity does not serialize such fields, so its copy
			// would keep the value from its own constructor or field initializer.
			return value;
		}
	}
}
