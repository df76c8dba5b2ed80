/*
 * Concrete EffectBase subclass that adds nothing beyond passing its type and owner.
 */
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Effects
{
    public class UnitShieldEffect : EffectBase
    {
        public UnitShieldEffect(EffectType type, IEffectOwner owner) : base(type, owner)
        {
        }
    }
}
