/*
 * Builds one battle side from its description: a tower per board row at the rules' tower health, a
 * hero, and a skill object for each distinct skill id. All passive skills use one class, while
 * active ones are chosen by id. GameSimulation looks skills up in this dictionary when an
 * ApplySkill command arrives. The constructor reads rules and static data from the simulation, so
 * these must be set before any player is created. The player also serializes itself to PlayerData,
 * counts as defeated when every tower is down, and disposes its towers, hero and skills.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Sim;
using Games.M3W.Data;
using Games.M3W.Data.Skills;
using Games.M3W.Data.Static;
using Games.M3W.Sim.Skills;

namespace Games.M3W.Sim
{
    public class Player : M3Player
    {
        /// <summary>
        /// Indexed by board row: a matched cell in row z affects tower z of one side.
        /// </summary>
        public List<Tower> towers;
        public Hero hero;
        /// <summary>
        /// Keyed by skill id. GameSimulation checks ownership and applies skills through this map,
        /// and MatchElements looks up passive ids such as Match4Bishop and Match5Knight.
        /// </summary>
        public Dictionary<string, SkillBase> skills;

        public Player(int id, PlayerDescription playerDescription, GameSimulation gameSimulation) : base(id, playerDescription.userId, playerDescription.userName)
        {
            this.gameSimulation = gameSimulation;
            var rules = (BattleRules) gameSimulation.rules;
            var staticData = gameSimulation.staticGameData;

            towers = new List<Tower>(rules.boardRowCount);
            for (var i = 0; i < rules.boardRowCount; ++i)
                towers.Add(new Tower(rules.towerHealth));

            // The hero type comes from the description's hero type id in static data.
            var heroType = staticData.heroTypes[playerDescription.hero.type];
            hero = new Hero(heroType, playerDescription.hero);

            skills = new Dictionary<string, SkillBase>();
            // Skills come from the description's hero skill list. Repeated ids are skipped, so
            // each id maps to one object.
            foreach (var skillId in playerDescription.hero.skills)
            {
                if (skills.ContainsKey(skillId))
                    continue;

                var skillType = staticData.skillTypes[skillId];
                SkillBase skill;
                if (!skillType.active)
                {
                    skill = new PassiveSkill(skillType, this);
                    skills.Add(skillId, skill);
                }
                else
                {
                    // An active id with no case here is left out of the dictionary, so the player
                    // can never use it.
                    switch (skillId)
                    {
                        case "DamageOneUnit":
                            skill = new DamageOneUnitSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "DamageArea":
                            skill = new DamageAreaSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "RepaintOneUnit":
                            skill = new RepaintOneUnitSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "PromoteOneUnit":
                            skill = new PromoteOneUnitSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "DefenceLine":
                            skill = new DefenceLineSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "ShieldOneUnit":
                            skill = new ShieldOneUnitSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "StunOneUnit":
                            skill = new StunOneUnitSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "StunRow":
                            skill = new StunRowSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "ShieldOneTower":
                            skill = new ShieldOneTowerSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "RepairOneTower":
                            skill = new RepairOneTowerSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "SabotageOneTower":
                            skill = new SabotageOneTowerSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "ShieldAllTowers":
                            skill = new ShieldAllTowersSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "RepairAllTowers":
                            skill = new RepairAllTowersSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                        case "SabotageAllTowers":
                            skill = new SabotageAllTowersSkill(skillType, this);
                            skills.Add(skillId, skill);
                            break;
                    }
                }
            }
        }

        public GameSimulation gameSimulation { get; private set; }

        public override M3PlayerData GetData()
        {
            var data = new PlayerData {id = id, userId = userId, userName = userName, score = score, hero = hero.GetData()};
            data.towers = new List<TowerData>();
            foreach (var tower in towers)
                data.towers.Add(tower.GetData());
            data.skills = new Dictionary<string, SkillData>();
            foreach (var kv in skills)
                data.skills.Add(kv.Key, kv.Value.GetData());

            return data;
        }

        public override bool IsDefeated()
        {
            // True only when every tower is at 0 or below; with no towers it is also true.
            return towers.All(tower => tower.health <= 0);
        }

        public override void Dispose()
        {
            // Towers, hero and skills are disposed before the base cleanup, and a second call does
            // nothing.
            if (isDisposed)
                return;

            foreach (var tower in towers)
                tower.Dispose();
            towers.Clear();

            hero.Dispose();
            hero = null;

            foreach (var skill in skills.Values)
                skill.Dispose();
            skills.Clear();

            base.Dispose();
        }
    }
}
