/*
 * String IDs for status effects on units and towers, and the kind of target an effect acts on,
 * with Unknown as 0.
 */
using Games.M3W.Sim;

namespace Games.M3W.Data.Static
{
    public enum EffectTargetType : byte
    {
        Unknown = 0,
        Unit,
        Tower
    }

    public static class EffectTypes
    {
        public const string UnitStun = "UnitStun";
        public const string UnitShield = "UnitShield";
        public const string TowerShield = "TowerShield";
        public const string TowerRepair = "TowerRepair";
        public const string TowerSabotage = "TowerSabotage";
    }
}
