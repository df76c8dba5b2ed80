/*
 * Queues copies of game events raised by a simulation so they can be drained in order later: the
 * constructor subscribes to every event, AddEvent keeps only GameEventBase ones and clones them,
 * and PopEvent hands them out oldest first until Dispose unsubscribes.
 */
using System.Collections.Generic;
using Framework.Common;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;

namespace Framework.GameCore
{
	public class GameEventListener {
		IGameSimulation _simulation;
		List<GameEventBase> _eventList = new List<GameEventBase>();

		// необходимо проверять в цикле - после выполнения одного события - могут возникнуть новые события
		public bool haveEvents { get; private set; }

		public GameEventListener(IGameSimulation simulation) {
			_simulation = simulation;
			_simulation.eventMessenger.AddAnyEventListener(AddEvent);
		}

		public void Dispose() {
			_eventList.Clear();
			haveEvents = false;
			_simulation.eventMessenger.RemoveAnyEventListener(AddEvent);
			_simulation = null;
		}

		// Возвращает копию существующего события
		public GameEventBase PopEvent() {
			if (_eventList.Count == 0) {
				return null;
			}
			var result = _eventList[0];
			_eventList.RemoveAt(0);
			haveEvents = _eventList.Count > 0;
			return result;
		}

		public void AddEvent(IEvent @event) {
			var origEvent = @event as GameEventBase;
			// Events that are not game events are ignored without touching haveEvents.
			if (origEvent == null)
				return;

			var eventCopy = (GameEventBase)origEvent.MakeClone();
			_eventList.Add(eventCopy);
			haveEvents = true;
		}
	}
}
