/*
 * Concrete EffectBase with no members of its own beyond the base constructor.
 */
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Effects
{
    public class TowerSabotageEffect : EffectBase
    {
        public TowerSabotageEffect(EffectType type, IEffectOwner owner) : base(type, owner)
        {
        }
    }
}
