/*
 * Holds a hero's type, mana values and skill id list taken from HeroData, and writes them back
 * into a fresh HeroData for snapshots. Spending and regenerating mana happen in GameSimulation.
 */
using System.Collections.Generic;
using Games.M3W.Data;
using Games.M3W.Data.Static;

namespace Games.M3W.Sim
{
    public class Hero
    {
        /// <summary>
        /// The hero's own copy of the skill ids. Player builds its skill objects from the
        /// description's list, not from this one.
        /// </summary>
        public List<string> skills;
        public int mana;
        public int maxMana;
        public int manaPerRound;

        public Hero(HeroType type, HeroData heroData)
        {
            this.type = type;
            mana = heroData.mana;
            maxMana = heroData.maxMana;
            manaPerRound = heroData.manaPerRound;
            if (heroData != null)
            {
                skills = new List<string>();
                foreach (var skill in heroData.skills) skills.Add(skill);
            }
        }

        public HeroType type { get; private set; }
        public bool isDisposed { get; private set; }

        public HeroData GetData()
        {
            // Returns new data with its own skills list, so changing it does not touch the hero.
            var data = new HeroData {type = type.id, mana = mana, maxMana = maxMana, manaPerRound = manaPerRound};
            if (skills != null)
            {
                data.skills = new List<string>();
                foreach (var skill in skills) data.skills.Add(skill);
            }
            return data;
        }

        public void Dispose()
        {
            if (isDisposed)
                return;
            // Dispose only drops the type reference; mana and skills keep their values.
            isDisposed = true;
            type = null;
        }
    }
}
