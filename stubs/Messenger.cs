// Stand-in for the CSharpMessenger event hub (Messenger, Callback): a listener table keyed by event name.
using System;
using System.Collections.Generic;

public delegate void Callback();

public static class Messenger
{
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler)
	{
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d)) return;
		d = Delegate.Remove(d, handler);
		if (d == null) eventTable.Remove(eventType);
		else eventTable[eventType] = d;
	}

	/// <summary>Calls every listener of eventType; nothing happens when there is none.</summary>
	public static void Broadcast(string eventType)
	{
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) ((Callback)d)();
	}

	/// <summary>Forgets every listener (the host may call it between scenes).</summary>
	public static void Cleanup()
	{
		eventTable.Clear();
	}
}
