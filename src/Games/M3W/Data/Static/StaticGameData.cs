/*
 * Holds the game's static definition tables for unit, hero, skill and effect types. Each table is
 * a string-keyed dictionary that protobuf-net serializes under its own tag. MakeClone builds a
 * deep copy by passing every entry through that type's own MakeClone. CreateFakeData fills all
 * four tables with a fixed, hard-coded set. Heroes refer to skills only by id strings, so each id
 * in a hero's skills list has to match a key in skillTypes, and every id CreateFakeData puts in
 * those lists does. The id property ties this data to the game type key held in MagicNumbers.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.Common.Data;
using ProtoBuf;

#pragma warning disable 660,661

namespace Games.M3W.Data.Static
{
    [ProtoContract()]
    public class StaticGameData : StaticGameDataBase
    {
        /// <summary>
        /// protobuf-net uses the parameterless constructor to create instances while deserializing,
        /// so it must stay even though it does nothing.
        /// </summary>
        public StaticGameData()
        {
        }

        /// <summary>
        /// Unit definitions keyed by their id; the ProtoMember numbers 1 to 4 are the wire tags, so
        /// renumbering them would stop previously serialized data from loading into the right
        /// fields.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<string, UnitType> unitTypes;

        /// <summary>
        /// Hero definitions keyed by id; each hero's skills list holds keys into skillTypes rather
        /// than SkillType objects.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<string, HeroType> heroTypes;

        /// <summary>
        /// Skill definitions keyed by id, looked up through the string ids stored on heroes.
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<string, SkillType> skillTypes;

        /// <summary>
        /// Effect definitions keyed by id; the ids are string keys that simulation code compares
        /// against, as Board does with "UnitStun".
        /// </summary>
        [ProtoMember(4)]
        public Dictionary<string, EffectType> effectTypes;

        /// <summary>
        /// Returns the shared game type key ("m3w") instead of a per-instance value, so every
        /// StaticGameData reports the same id.
        /// </summary>
        public override string id => MagicNumbers.gameType;

        /// <summary>
        /// Deep copy: each non-null table gets a new dictionary filled with per-entry clones, so
        /// editing the clone never changes this instance's entries.
        /// </summary>
        public override StaticGameDataBase MakeClone()
        {
            var clone = new StaticGameData();
            // A null table stays null in the clone rather than becoming empty, while an empty
            // table comes out as a new empty dictionary.
            if (unitTypes != null) {
                clone.unitTypes = new Dictionary<string, UnitType>();
                foreach (var sourceUnitType in unitTypes.Values) {
                    // The clone is keyed by each value's own id, not by the source key, so an
                    // entry stored under a different key moves to its id; two entries with the
                    // same id make Add throw ArgumentException.
                    clone.unitTypes.Add(sourceUnitType.id, sourceUnitType.MakeClone());
                }
            }
            if (heroTypes != null) {
                clone.heroTypes = new Dictionary<string, HeroType>();
                foreach (var sourceHeroType in heroTypes.Values) {
                    clone.heroTypes.Add(sourceHeroType.id, sourceHeroType.MakeClone());
                }
            }
            if (skillTypes != null) {
                clone.skillTypes = new Dictionary<string, SkillType>();
                foreach (var sourceSkillType in skillTypes.Values) {
                    clone.skillTypes.Add(sourceSkillType.id, sourceSkillType.MakeClone());
                }
            }
            if (effectTypes != null) {
                clone.effectTypes = new Dictionary<string, EffectType>();
                foreach (var sourceEffectType in effectTypes.Values) {
                    clone.effectTypes.Add(sourceEffectType.id, sourceEffectType.MakeClone());
                }
            }
            return clone;
        }

        /// <summary>
        /// Builds a complete in-code data set: 15 unit types, 4 heroes, 16 skills and 5 effect
        /// types. All four dictionaries are created first so none of them is null. Each entry sits
        /// in its own brace block so the same local name can be reused, and every Add throws
        /// ArgumentException if an id is repeated.
        /// </summary>
        public static StaticGameData CreateFakeData()
        {
            var data = new StaticGameData();
            data.unitTypes = new Dictionary<string, UnitType>();
            data.heroTypes = new Dictionary<string, HeroType>();
            data.skillTypes = new Dictionary<string, SkillType>();
            data.effectTypes = new Dictionary<string, EffectType>();
            //unit types
            {
                // Unit ids combine a colour with a rank, and grade encodes the rank: Pawn 0,
                // Bishop 1, Knight 2, across five colours (5 x 3 = 15 types). This first entry
                // omits grade, so it takes the int default of 0, the same value as the other
                // pawns.
                var unitType = new UnitType
                {
                    id = "RedPawn",
                    color = ElementColor.Red
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "GreenPawn",
                    color = ElementColor.Green,
                    grade = 0
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "BluePawn",
                    color = ElementColor.Blue,
                    grade = 0
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "YellowPawn",
                    color = ElementColor.Yellow,
                    grade = 0
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "PurplePawn",
                    color = ElementColor.Purple,
                    grade = 0
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                // Bishops are grade 1, the grade the Match4Bishop and PromoteOneUnit skills name
                // in their display text.
                var unitType = new UnitType
                {
                    id = "RedBishop",
                    color = ElementColor.Red,
                    grade = 1
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "GreenBishop",
                    color = ElementColor.Green,
                    grade = 1
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "BlueBishop",
                    color = ElementColor.Blue,
                    grade = 1
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "YellowBishop",
                    color = ElementColor.Yellow,
                    grade = 1
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "PurpleBishop",
                    color = ElementColor.Purple,
                    grade = 1
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                // Knights are grade 2, the top grade in this set; Match5Knight's name refers to
                // this rank.
                var unitType = new UnitType
                {
                    id = "RedKnight",
                    color = ElementColor.Red,
                    grade = 2
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "GreenKnight",
                    color = ElementColor.Green,
                    grade = 2
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "BlueKnight",
                    color = ElementColor.Blue,
                    grade = 2
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "YellowKnight",
                    color = ElementColor.Yellow,
                    grade = 2
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            {
                var unitType = new UnitType
                {
                    id = "PurpleKnight",
                    color = ElementColor.Purple,
                    grade = 2
                };
                data.unitTypes.Add(unitType.id, unitType);
            }
            //hero types
            {
                // All four heroes share mana 7 and manaPerRound 1, and differ only in colour and
                // their first skill. Each skills entry is a key into skillTypes and must be added
                // there as well, or a lookup by that id will find nothing.
                var heroType = new HeroType
                {
                    id = "RedHero",
                    color = ElementColor.Red,
                    mana = 7,
                    manaPerRound = 1,
                    skills = new List<string>
                    {
                        "DamageOneUnit",
                        "RepaintOneUnit",
                        "Match4Bishop",
                        "Match5Knight"
                    }
                };
                // Heroes exist for red, green, blue and yellow only, even though the unit set also
                // defines purple units.
                data.heroTypes.Add(heroType.id, heroType);
            }
            {
                var heroType = new HeroType
                {
                    id = "GreenHero",
                    color = ElementColor.Green,
                    mana = 7,
                    manaPerRound = 1,
                    skills = new List<string>
                    {
                        "PromoteOneUnit",
                        "RepaintOneUnit",
                        "Match4Bishop",
                        "Match5Knight"
                    }
                };
                data.heroTypes.Add(heroType.id, heroType);
            }
            {
                var heroType = new HeroType
                {
                    id = "BlueHero",
                    color = ElementColor.Blue,
                    mana = 7,
                    manaPerRound = 1,
                    skills = new List<string>
                    {
                        "StunOneUnit",
                        "RepaintOneUnit",
                        "Match4Bishop",
                        "Match5Knight"
                    }
                };
                data.heroTypes.Add(heroType.id, heroType);
            }
            {
                var heroType = new HeroType
                {
                    id = "YellowHero",
                    color = ElementColor.Yellow,
                    mana = 7,
                    manaPerRound = 1,
                    skills = new List<string>
                    {
                        "ShieldOneUnit",
                        "RepaintOneUnit",
                        "Match4Bishop",
                        "Match5Knight"
                    }
                };
                data.heroTypes.Add(heroType.id, heroType);
            }
            //skill types
            {
                // Active skills carry a manaCost and a visTime of 1; for comparison, the red
                // hero's starting mana of 7 equals this skill's cost of 4 plus RepaintOneUnit's
                // cost of 3.
                var skillType = new SkillType
                {
                    id = "DamageOneUnit",
                    active = true,
                    manaCost = 4,
                    visTime = 1f,
                    name = "Damage One Unit"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "DamageArea",
                    active = true,
                    manaCost = 9,
                    visTime = 1f,
                    name = "Damage Area"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "RepaintOneUnit",
                    active = true,
                    manaCost = 3,
                    visTime = 1f,
                    name = "Repaint One Unit"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                // Match4Bishop and Match5Knight are the only skills with active set to false; they
                // set no manaCost, so it keeps its default, and they use a shorter visTime of 0.5.
                var skillType = new SkillType
                {
                    id = "Match4Bishop",
                    active = false,
                    visTime = .5f,
                    name = "Spawn Bishop On 4-Line Match"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "Match5Knight",
                    active = false,
                    visTime = .5f,
                    name = "Spawn Knight On 5-Line Match"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "PromoteOneUnit",
                    active = true,
                    manaCost = 5,
                    visTime = 1f,
                    name = "Promote One Unit"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                // The id and the display name differ in wording here; code finds skills by id, so
                // the name is text only.
                var skillType = new SkillType
                {
                    id = "DefenceLine",
                    active = true,
                    manaCost = 10,
                    visTime = 1f,
                    name = "Convert Allies On Line To Bishops"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "ShieldOneUnit",
                    active = true,
                    manaCost = 5,
                    visTime = 1f,
                    name = "Add Shield Effect To One Unit"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                // The skill id StunOneUnit is separate from the effect id UnitStun defined below;
                // nothing in this table links one to the other.
                var skillType = new SkillType
                {
                    id = "StunOneUnit",
                    active = true,
                    manaCost = 3,
                    visTime = 1f,
                    name = "Add Stun Effect To One Unit"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "StunRow",
                    active = true,
                    manaCost = 6,
                    visTime = 1f,
                    name = "Add Stun Effect To All Units On Row"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "ShieldOneTower",
                    active = true,
                    manaCost = 5,
                    visTime = 1f,
                    name = "Add Shield Effect To One Tower"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "RepairOneTower",
                    active = true,
                    manaCost = 5,
                    visTime = 1f,
                    name = "Add Repair Effect To One Tower"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "SabotageOneTower",
                    active = true,
                    manaCost = 5,
                    visTime = 1f,
                    name = "Add Sabotage Effect To One Tower"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                // The "All" tower skills cost 10, twice the single-tower versions at 5;
                // ShieldAllTowers and RepairAllTowers name the player's towers, and
                // SabotageAllTowers names the opponent's.
                var skillType = new SkillType
                {
                    id = "ShieldAllTowers",
                    active = true,
                    manaCost = 10,
                    visTime = 1f,
                    name = "Add Shield Effect To All Player Towers"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "RepairAllTowers",
                    active = true,
                    manaCost = 10,
                    visTime = 1f,
                    name = "Add Repair Effect To All Player Towers"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            {
                var skillType = new SkillType
                {
                    id = "SabotageAllTowers",
                    active = true,
                    manaCost = 10,
                    visTime = 1f,
                    name = "Add Sabotage Effect To All Opponent Towers"
                };
                data.skillTypes.Add(skillType.id, skillType);
            }
            //effect types
            {
                // Every effect type has active false and turns 6; EffectBase copies turns into
                // each new effect instance. Board.ElementCanMove matches the literal "UnitStun"
                // against this id, so renaming it would let stunned units move.
                var effectType = new EffectType
                {
                    id = "UnitStun",
                    targetType = EffectTargetType.Unit,
                    active = false,
                    turns = 6,
                    name = "Stun Unit"
                };
                data.effectTypes.Add(effectType.id, effectType);
            }
            {
                var effectType = new EffectType
                {
                    id = "UnitShield",
                    targetType = EffectTargetType.Unit,
                    active = false,
                    turns = 6,
                    name = "Unit Shield"
                };
                data.effectTypes.Add(effectType.id, effectType);
            }
            {
                // targetType separates tower effects from unit effects: the first two entries
                // target Unit, the last three target Tower.
                var effectType = new EffectType
                {
                    id = "TowerShield",
                    targetType = EffectTargetType.Tower,
                    active = false,
                    turns = 6,
                    name = "Tower Shield"
                };
                data.effectTypes.Add(effectType.id, effectType);
            }
            {
                // The display name describes the effect's behaviour rather than repeating the id;
                // only the id is used as the key.
                var effectType = new EffectType
                {
                    id = "TowerRepair",
                    targetType = EffectTargetType.Tower,
                    active = false,
                    turns = 6,
                    name = "Convert Ally Damage On Row To Tower Health"
                };
                data.effectTypes.Add(effectType.id, effectType);
            }
            {
                var effectType = new EffectType
                {
                    id = "TowerSabotage",
                    targetType = EffectTargetType.Tower,
                    active = false,
                    turns = 6,
                    name = "Tower Gets Double Damage"
                };
                data.effectTypes.Add(effectType.id, effectType);
            }
            return data;
        }
    }
}
