// Stand-in for the Unity engine's built-in components and assets: Animator and legacy Animation (states whose
// time advances while they play), AudioSource, Renderer, Material, Camera, Collider, textures and clips. Plain:
// nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { public float length = 1f; }
	public class AnimationClip : Object { public float length = 1f; }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public int renderQueue = 3000;
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>
		/// sharedMaterial is the very instance that material returns, and materials wraps that one
		/// material in a new array; in Unity, material and materials hand out per-renderer copies,
		/// while sharedMaterial keeps the shared asset.
		/// </summary>
		public Material sharedMaterial { get { return material; } }
		public Material[] materials { get { return new[] { material }; } }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		/// <summary>No projection: screen space is world space here.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f, time;
		public bool isPlaying { get; private set; }
		public void Play() { time = 0f; isPlaying = clip != null; }
		public void Stop() { isPlaying = false; time = 0f; }
		void Update()
		{
			if (!isPlaying) return;
			time += Time.unscaledDeltaTime * pitch;
			if (clip == null || time >= clip.length)
			{
				if (loop && clip != null) time -= clip.length; else Stop();
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public float length = 1f, time, speed = 1f;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Once;
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	/// <summary>Legacy animation: anim["name"] states; a playing state's time advances by its speed.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		/// <summary>
		/// A name that is not known yet makes a new, disabled state, with the added clip's length
		/// or 1 s, where Unity gives null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					AnimationClip c;
					states[name] = s = new AnimationState { name = name, length = clips.TryGetValue(name, out c) ? c.length : 1f };
				}
				return s;
			}
		}
		public void AddClip(AnimationClip clip, string name) { clips[name] = clip; this[name].length = clip.length; }
		public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }
		/// <summary>
		/// This stub always returns true and enables a state even for a name with no clip, where
		/// Unity returns false.
		/// </summary>
		public bool Play(string animation)
		{
			foreach (AnimationState s in states.Values) if (s.name != animation) s.enabled = false;
			this[animation].enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } }
		public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].enabled; }
		void Update()
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.ClampForever || s.time < s.length) continue;
				s.enabled = false;
				s.time = 0f;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float length, normalizedTime;
		public bool IsName(string stateName) { return name == stateName || (name != null && stateName.EndsWith("." + name)); }
	}

	/// <summary>An Animator without its controller asset: parameters, layers, and the state Play entered, whose time advances.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		/// <summary>State lengths in seconds, as the controller's clips would give them (1 s when not set).</summary>
		public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		public float speed = 1f;
		public int layerCount = 1;
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			float length;
			if (!stateLengths.TryGetValue(stateName, out length)) length = 1f;
			current[layer < 0 ? 0 : layer] = new AnimatorStateInfo { name = stateName, length = length, normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			return current.TryGetValue(layerIndex, out info) ? info : new AnimatorStateInfo { length = 1f };
		}
		void Update()
		{
			foreach (int layer in new List<int>(current.Keys))
			{
				AnimatorStateInfo info = current[layer];
				info.normalizedTime += Time.deltaTime * speed / info.length;
				current[layer] = info;
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }
	public class Button : MonoBehaviour { }
}
