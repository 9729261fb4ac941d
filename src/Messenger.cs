using System;
using System.Collections.Generic;

/// <summary>
/// Named events: DispatchEvent calls every listener added under that name with its argument.
/// </summary>
public static class Messenger
{
	private static Dictionary<string, Action<object>> m_listeners = new Dictionary<string, Action<object>>();

	public static void AddListener(string eventName, Action<object> listener)
	{
		Action<object> listeners;
		m_listeners.TryGetValue(eventName, out listeners);
		m_listeners[eventName] = listeners + listener;
	}

	public static void DispatchEvent(string eventName, object arg)
	{
		Action<object> listeners;
		if (m_listeners.TryGetValue(eventName, out listeners) && listeners != null)
		{
			listeners(arg);
		}
	}
}
