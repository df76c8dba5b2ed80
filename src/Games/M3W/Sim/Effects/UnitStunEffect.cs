/*
 * Concrete EffectBase that only passes its type and owner to the base.
 */
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Effects
{
    public class UnitStunEffect : EffectBase
    {
        public UnitStunEffect(EffectType type, IEffectOwner owner) : base(type, owner)
        {
        }
    }
}
