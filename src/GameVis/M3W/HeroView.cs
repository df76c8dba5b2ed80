/*
 * Data holder for a hero's type, skill ids and mana values; skill views subtract mana from it
 * directly.
 */
using ClientFramework;
using Framework.GameCore.Data;
using Games.M3W.Data;
using Games.M3W.Data.Static;
using System.Collections.Generic;
using UnityEngine;
using GameVis;

namespace GameVis.M3W
{
	public class HeroView : BasePumpBehaviour
	{
		public Games.M3W.Data.Static.HeroType heroType;

		public List<string> skills;

		public int mana;
		public int maxMana;
		public int manaPerRound;

		public HeroView()
		{
		}
	}
}
