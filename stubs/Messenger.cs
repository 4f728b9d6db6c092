// Stand-in for the Messenger event bus: listeners by event name; a broadcast with no listener does
// nothing.
using System;
using System.Collections.Generic;

public static class Messenger
{
	internal static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	internal static void Add(string eventType, Delegate handler)
	{
		Delegate old;
		listeners.TryGetValue(eventType, out old);
		listeners[eventType] = Delegate.Combine(old, handler);
	}

	internal static T Get<T>(string eventType) where T : class
	{
		Delegate handler;
		listeners.TryGetValue(eventType, out handler);
		// A listener of another signature comes back as null and the broadcast is dropped, unlike
		// the Messenger imitated, which throws.
		return handler as T;
	}

	public static void AddListener(string eventType, Action handler)
	{
		Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action handler)
	{
		Delegate old;
		if (listeners.TryGetValue(eventType, out old))
		{
			listeners[eventType] = Delegate.Remove(old, handler);
		}
	}

	public static void Broadcast(string eventType)
	{
		Get<Action>(eventType)?.Invoke();
	}
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Action<T> handler)
	{
		Messenger.Add(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg)
	{
		Messenger.Get<Action<T>>(eventType)?.Invoke(arg);
	}
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Action<T, U> handler)
	{
		Messenger.Add(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Messenger.Get<Action<T, U>>(eventType)?.Invoke(arg1, arg2);
	}
}
