/*
 * Event dispatcher keyed by int event type: handlers register for one type or for every event, and
 * Raise calls the matching per-type handlers first, then the catch-all ones.
 */
using System;
using System.Collections.Generic;

namespace Framework.Common
{
	/// <summary>
	/// Рассылает события подписчикам: по типу события и всем сразу
	/// </summary>
	public class EventMessenger : IDisposable
	{
		/// <summary>
		/// A type's list is created on its first AddListener and kept, even when empty, afterwards.
		/// </summary>
		private Dictionary<int, List<Action<IEvent>>> _listeners = new Dictionary<int, List<Action<IEvent>>>();
		private List<Action<IEvent>> _anyEventListeners = new List<Action<IEvent>>();

		public void AddListener(int eventType, Action<IEvent> handler)
		{
			List<Action<IEvent>> handlers;
			if (!_listeners.TryGetValue(eventType, out handlers))
			{
				handlers = new List<Action<IEvent>>();
				_listeners.Add(eventType, handlers);
			}
			// No duplicate check: a handler added twice is called twice per event and needs two
			// removals.
			handlers.Add(handler);
		}

		public void RemoveListener(int eventType, Action<IEvent> handler)
		{
			List<Action<IEvent>> handlers;
			if (_listeners.TryGetValue(eventType, out handlers))
			{
				// List.Remove drops only the first matching delegate; an unknown type or handler
				// is ignored.
				handlers.Remove(handler);
			}
		}

		public void AddAnyEventListener(Action<IEvent> handler)
		{
			_anyEventListeners.Add(handler);
		}

		public void RemoveAnyEventListener(Action<IEvent> handler)
		{
			_anyEventListeners.Remove(handler);
		}

		// подписчики могут отписываться и удалять мессенджер во время рассылки: рассылаем по копии
		public void Raise(IEvent @event)
		{
			List<Action<IEvent>> handlers;
			if (_listeners.TryGetValue(@event.eventType, out handlers))
			{
				foreach (var handler in handlers.ToArray())
				{
					handler(@event);
				}
			}

			foreach (var handler in _anyEventListeners.ToArray())
			{
				handler(@event);
			}
		}

		public void Dispose()
		{
			// Only forgets handlers; the messenger stays usable and can take new listeners.
			_listeners.Clear();
			_anyEventListeners.Clear();
		}
	}
}
