/*
 * Base for computer-controlled players: it listens to every simulation event and calls MakeTurn
 * when a turn starts for its own player id. Subclasses supply MakeTurn. Dispose unsubscribes, so
 * the controller stops reacting to events.
 */
using Framework.Common;
using Framework.GameCore.Data.Events;
using Games.Common.Sim;

namespace Games.Common.AI {
	public abstract class AIPlayerControllerBase {
		public int playerId { get; private set; }

		protected M3GameSimulationBase _gameSimulation;

		protected AIPlayerControllerBase(int playerId, M3GameSimulationBase gameSimulation) {
			this.playerId = playerId;
			_gameSimulation = gameSimulation;
			// Subscribed here, so a controller reacts from creation until Dispose.
			_gameSimulation.eventMessenger.AddAnyEventListener(OnGameEvent);
		}

	    void OnGameEvent(IEvent gameEvent) {
            if (gameEvent is PlayerTurnStartedGameEvent) {
                HandlePlayerTurnStartedEvent(gameEvent as PlayerTurnStartedGameEvent);
            }
        }

        void HandlePlayerTurnStartedEvent(PlayerTurnStartedGameEvent gameEvent) {
            // Other players' turns are ignored; a controller for player 2 acts only when playerId
            // is 2.
            if (gameEvent.playerId == playerId) {
                MakeTurn();
            }
        }

        protected abstract void MakeTurn();

	    public bool isDisposed { get; private set; }

        public virtual void Dispose() {
            // A second call returns at once, so the listener is removed only once.
            if (isDisposed) return;

            isDisposed = true;
            _gameSimulation.eventMessenger.RemoveAnyEventListener(OnGameEvent);
            _gameSimulation = null;

        }
	}
}
