/*
 * Holds a tower's serializable state: current and maximum health plus a list of effect records.
 * MakeClone deep-copies the list by cloning each effect, so the copy shares no effect objects with
 * the source.
 */
using System.Collections.Generic;
using Games.M3W.Data.Effects;
using ProtoBuf;

#pragma warning disable 660,661

namespace Games.M3W.Data
{
    [ProtoContract()]
    public class TowerData
    {
        public TowerData()
        {
        }

        [ProtoMember(1)]
        public int health;

        [ProtoMember(2)]
        public int maxHealth;

        [ProtoMember(3)]
        public List<EffectData> effects;

        public TowerData MakeClone()
        {
            var clone = new TowerData
            {
                health = health,
                maxHealth = maxHealth
            };
            // A null effects list stays null in the clone, while an empty list becomes a new empty
            // list.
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
