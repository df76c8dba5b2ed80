/*
 * Named integer counters with their own event messenger.
 */
using System.Collections.Generic;

namespace Framework.Common.Collections
{
	/// <summary>
	/// Именованные счетчики (ресурсы пользователя)
	/// </summary>
	public class ValueCollection : IHaveEvents
	{
		public EventMessenger eventMessenger { get; private set; }

		private Dictionary<string, int> _values = new Dictionary<string, int>();

		public ValueCollection()
		{
			eventMessenger = new EventMessenger();
		}

		public Dictionary<string, int> GetAllValues()
		{
			// Returns a copy, so callers can change the result without touching the stored
			// counters.
			return new Dictionary<string, int>(_values);
		}
	}
}
