/*
 * Snapshot of a unit's type id, owner, effect data and cell, taken before the unit is freed.
 * GameSimulation.CreateUnit uses it to rebuild the unit, after the caller has swapped unitType for
 * a lower grade.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.M3W.Data.Effects;

namespace Games.M3W.Sim
{
    internal class ShortUnitData
    {
        public string unitType;
        public int playerId;
        public List<EffectData> effects = new List<EffectData>();
        /// <summary>
        /// Stored as given; callers pass a clone or a new point.
        /// </summary>
        public CellPoint cell;

        public ShortUnitData(Unit unit, CellPoint cellPoint)
        {
            unitType = unit.unitType.id;
            playerId = unit.playerId;
            cell = cellPoint;
            foreach (var effect in unit.effects) effects.Add(effect.GetData());
        }
    }
}
