using System;
using System.Collections.Generic;

namespace Game.Gameplay
{
	/// <summary>
	/// Message bus: handlers subscribe to an ID with their owner and get the sender and data.
	/// </summary>
	public static class Messages
	{
		private class Listener
		{
			public object Owner;
			public Action<object, object> Handler;
		}

		private static readonly Dictionary<string, List<Listener>> s_Listeners = new Dictionary<string, List<Listener>>();

		public static void Subscribe(string id, object owner, Action<object, object> handler)
		{
			List<Listener> listeners;
			if (!s_Listeners.TryGetValue(id, out listeners))
			{
				listeners = new List<Listener>();
				s_Listeners[id] = listeners;
			}
			listeners.Add(new Listener { Owner = owner, Handler = handler });
		}

		public static void Unsubscribe(string id, object owner, Action<object, object> handler)
		{
			List<Listener> listeners;
			if (s_Listeners.TryGetValue(id, out listeners))
			{
				listeners.RemoveAll(item => item.Owner == owner && item.Handler == handler);
			}
		}

		/// <summary>
		/// Calls the handlers subscribed now; one removed by an earlier handler is skipped.
		/// </summary>
		public static void Send(string id, object sender, object data = null)
		{
			List<Listener> listeners;
			if (!s_Listeners.TryGetValue(id, out listeners))
			{
				return;
			}

			foreach (var listener in listeners.ToArray())
			{
				if (listeners.Contains(listener))
				{
					listener.Handler(sender, data);
				}
			}
		}
	}
}
