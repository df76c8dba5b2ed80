/*
 * String IDs for skills, grouped as damage, match bonuses, unit boosts, unit effects, and effects
 * on one tower or on all towers.
 */
using Games.M3W.Sim;

namespace Games.M3W.Data.Static
{
    /// <summary>
    /// Each value spells out its own field name, so the string matches nameof of that field; as
    /// consts, the values are built into any code that uses them when it is compiled.
    /// </summary>
    public static class SkillTypes
    {
        //atk/dmg
        public const string DamageOneUnit = "DamageOneUnit";
        public const string DamageArea = "DamageArea";
        public const string RepaintOneUnit = "RepaintOneUnit";

        //match
        public const string Match4Bishop = "Match4Bishop";
        public const string Match5Knight = "Match5Knight";

        //union
        public const string PromoteOneUnit = "PromoteOneUnit";
        public const string DefenceLine = "DefenceLine";

        //unit eff
        public const string ShieldOneUnit = "ShieldOneUnit";
        public const string StunOneUnit = "StunOneUnit";
        public const string StunRow = "StunRow";

        //Tower
        public const string ShieldOneTower = "ShieldOneTower";
        public const string RepairOneTower = "RepairOneTower";
        public const string SabotageOneTower = "SabotageOneTower";

        //Mass Tower
        public const string ShieldAllTowers = "ShieldAllTowers";
        public const string RepairAllTowers = "RepairAllTowers";
        public const string SabotageAllTowers = "SabotageAllTowers";
    }
}
