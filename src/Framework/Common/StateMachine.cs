/*
 * Named states with optional enter and exit callbacks; SetState runs the current state's exit
 * before the next state's enter, which gets the optional parameter.
 */
using System;
using System.Collections.Generic;

namespace Framework.Common
{
	public class StateMachine<TState>
	{
		private class State
		{
			public Action<object> onEnter;
			public Action onExit;
		}

		private Dictionary<TState, State> _states = new Dictionary<TState, State>();
		private State _currentState;

		public void Add(TState id, Action<object> onEnter, Action onExit)
		{
			_states.Add(id, new State { onEnter = onEnter, onExit = onExit });
		}

		public void SetState(TState id, object param = null)
		{
			if (_currentState != null && _currentState.onExit != null)
			{
				_currentState.onExit();
			}

			// An id never added throws KeyNotFoundException here, after the old exit has already
			// run.
			_currentState = _states[id];

			if (_currentState.onEnter != null)
			{
				_currentState.onEnter(param);
			}
		}

		/// <summary>
		/// Also drops every registered state, so states must be added again before the next
		/// SetState.
		/// </summary>
		public void Clear(bool callExit)
		{
			if (callExit && _currentState != null && _currentState.onExit != null)
			{
				_currentState.onExit();
			}
			_currentState = null;
			_states.Clear();
		}
	}
}
