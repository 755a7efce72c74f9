// Stand-in for NGUI's click handling (UIButton, UIButtonMessage, UICamera, EventDelegate): the host
// sets UICamera.currentTouch.current to the clicked object and calls OnClick() on its button.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	/// <summary>Runs the callback unless its target component has been destroyed.</summary>
	public void Execute()
	{
		if (callback == null || (callback.Target is Object target && target == null)) return;
		callback();
	}

	/// <summary>Runs each delegate of the list; a callback may change the list while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
			if (i < list.Count && list[i] != del) continue;
			++i;
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	string mNormalSprite;

	public bool isEnabled { get { return enabled; } set { enabled = value; } }

	/// <summary>The sprite shown in the normal state; setting it shows it on the button's sprite.</summary>
	public string normalSprite
	{
		get
		{
			UISprite sprite = GetComponentInChildren<UISprite>();
			if (mNormalSprite == null && sprite != null) mNormalSprite = sprite.spriteName;
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponentInChildren<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	/// <summary>A click: runs onClick while the button is enabled.</summary>
	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	/// <summary>A click: sends functionName to target (this object when no target is set).</summary>
	public void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName);
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject current;
	}

	/// <summary>The touch being handled; the host sets current to the clicked object.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
