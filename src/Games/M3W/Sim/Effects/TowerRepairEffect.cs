/*
 * Concrete EffectBase that only passes its type and owner to the base.
 */
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Effects
{
    public class TowerRepairEffect : EffectBase
    {
        public TowerRepairEffect(EffectType type, IEffectOwner owner) : base(type, owner)
        {
        }
    }
}
