/*
 * Base for effect views on units and towers: Init copies the effect type, started flag and
 * remaining turns from the effect data, then runs the behaviour's Initialize.
 */
using ClientFramework;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Static;
using UnityEngine;

namespace GameVis.M3W.Effects
{
	public abstract class EffectViewBase : BasePumpBehaviour
	{
		public EffectType type { get; private set; }
		public bool started;
		public int turns;

		protected EffectViewBase()
		{
		}

		public void Init(EffectData effectData, EffectType type)
		{
			this.type = type;
			this.started = effectData.started;
			this.turns = effectData.turns;

			Initialize();
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			type = null;

			base.Dispose();
		}
	}
}
