/*
 * Concrete EffectBase that only forwards type and owner to the base constructor.
 */
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Effects
{
    public class TowerShieldEffect : EffectBase
    {
        public TowerShieldEffect(EffectType type, IEffectOwner owner) : base(type, owner)
        {
        }
    }
}
