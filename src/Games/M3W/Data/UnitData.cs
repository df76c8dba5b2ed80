/*
 * Holds a board unit's serializable state on top of ElementData: the unit type key, the owning
 * player's id, and its effect records. MakeClone overrides the base clone so that board copies
 * keep the unit-specific fields and get their own effect objects.
 */
using System.Collections.Generic;
using Games.Common.Data;
using Games.M3W.Data.Effects;
using ProtoBuf;

#pragma warning disable 660,661

namespace Games.M3W.Data
{
    [ProtoContract()]
    public class UnitData : ElementData
    {
        public UnitData()
        {
        }

        /// <summary>
        /// Holds a key into StaticGameData.unitTypes, not the UnitType object itself.
        /// </summary>
        [ProtoMember(1)]
        public string unitType;

        [ProtoMember(2)]
        public int playerId;

        [ProtoMember(3)]
        public List<EffectData> effects;

        /// <summary>
        /// Returns ElementData to match the base signature, so callers need to cast it back to
        /// UnitData. A null effects list stays null in the copy.
        /// </summary>
        public override ElementData MakeClone()
        {
            var clone = new UnitData
            {
                id = id,
                unitType = unitType,
                playerId = playerId
            };
            if (effects != null) {
                clone.effects = new List<EffectData>();
                foreach (var sourceEffect in effects) {
                    clone.effects.Add(sourceEffect.MakeClone());
                }
            }
            return clone;
        }
    }
}
