// Stand-in for NGUI 3's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenRotation, TweenTransform):
// each moves its value in Update by unscaled (or scaled) time; a Once tween that reaches its end
// disables itself and runs onFinished; Loop and PingPong never finish.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve();
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += (duration > 0f ? mDirection / duration : mDirection * 1000f) * delta;
		if (style == Style.Loop && mFactor > 1f)
			mFactor -= (float)Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 1f - (mFactor - (float)Math.Floor(mFactor)) : -mFactor - (float)Math.Floor(-mFactor);
			mDirection = -mDirection;
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor);
	}

	void Sample(float factor) { OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor); }

	protected abstract void OnUpdate(float factor);

	public void PlayForward() { Play(1f); }

	public void PlayReverse() { Play(-1f); }

	void Play(float direction)
	{
		mDirection = direction;
		enabled = true;
		Update();
	}

	/// <summary>Puts the value back at the start of the current direction.</summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>NGUI's Begin: gets or adds the tween, lets init set from/to, and plays it forward once.</summary>
	protected static T Begin<T>(GameObject go, float duration, Action<T> init) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve();
		init(comp);
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Fades the UIWidget or UIPanel on its GameObject.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			return w != null ? w.alpha : p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			if (w != null) w.alpha = value;
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin<TweenAlpha>(go, duration, t => { t.from = t.value; t.to = alpha; });
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, t => { t.from = t.transform.localScale; t.to = scale; });
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, t => { t.from = t.transform.localPosition; t.to = pos; });
	}
}

/// <summary>Turns localEulerAngles from one set of angles to another.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localEulerAngles = from * (1f - factor) + to * factor; }
}

/// <summary>Moves, scales and turns its transform from `from` (or where it stood at Begin) to `to`.</summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	Vector3 mPos, mScale, mAngles;

	protected override void OnUpdate(float factor)
	{
		if (to == null) return;
		Vector3 pos = from != null ? from.position : mPos;
		Vector3 scale = from != null ? from.localScale : mScale;
		Vector3 angles = from != null ? from.eulerAngles : mAngles;
		transform.position = pos * (1f - factor) + to.position * factor;
		transform.localScale = scale * (1f - factor) + to.localScale * factor;
		transform.eulerAngles = new Vector3(LerpAngle(angles.x, to.eulerAngles.x, factor),
			LerpAngle(angles.y, to.eulerAngles.y, factor), LerpAngle(angles.z, to.eulerAngles.z, factor));
	}

	/// <summary>Goes the short way round from angle a to angle b (degrees).</summary>
	static float LerpAngle(float a, float b, float t)
	{
		return a + (((b - a) % 360f + 540f) % 360f - 180f) * t;
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform to)
	{
		return Begin<TweenTransform>(go, duration, t =>
		{
			t.from = null;
			t.to = to;
			t.mPos = t.transform.position;
			t.mScale = t.transform.localScale;
			t.mAngles = t.transform.eulerAngles;
		});
	}
}
