/*
 * Game-specific match-3 board that adds two rules to M3Board: stunned units cannot move, and
 * gravity depends on whose turn it is.
 */
using System.Collections.Generic;
using System.Linq;
using Games.Common;
using Games.Common.Sim;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim
{
    public class Board : M3Board
    {
        private GameSimulation _simulation;

        public Board(int columnCount, int rowCount, GameSimulation simulation) : base(columnCount, rowCount, simulation)
        {
            _simulation = simulation;
        }

        /// <summary>
        /// Casts without a check, so any element that is not a Unit throws InvalidCastException. A
        /// UnitStun effect blocks movement only once its started flag is set.
        /// </summary>
        protected override bool ElementCanMove(Element element)
        {
            var unit = (Unit) element;
            if (unit.effects.Any(ef => ef.started && ef.type.id == "UnitStun")) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses the shift direction: down when no player has the turn, right on the left
        /// player's turn, and left on any other player's turn.
        /// </summary>
        public override List<List<Cell>> ShiftElements()
        {
            if (_simulation.currentPlayerTurn == null) return ShiftDown();
            return _simulation.currentPlayerTurn.id == M3Utils.leftPlayerId ? ShiftRight() : ShiftLeft();
        }

        /// <summary>
        /// Clears the simulation reference before calling the base dispose; the isDisposed check
        /// makes repeated calls do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed) return;
            _simulation = null;
            base.Dispose();
        }
    }
}
