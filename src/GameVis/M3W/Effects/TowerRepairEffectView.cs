/*
 * Adds nothing to EffectViewBase; exists only as its own type.
 */
using UnityEngine;

namespace GameVis.M3W.Effects
{
	public class TowerRepairEffectView : EffectViewBase
	{
		public TowerRepairEffectView()
		{
		}
	}
}
