/*
 * A board element for one player's unit that holds its UnitType, owner id and effects. GetColor
 * reads the color from the type. GetData exports the id, type id, owner and effect snapshots as
 * UnitData. AddEffect accepts only UnitShield and UnitStun. When saved EffectData is passed, it
 * copies started and turns onto the new effect. Dispose disposes and clears the effects, runs the
 * Element cleanup and then drops the type.
 */
using Games.Common.Data;
using Games.Common.Sim;
using Games.M3W.Data;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Static;
using System.Collections.Generic;
using System;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim
{
	public class Unit : Element, IEffectOwner
	{

		public	UnitType		unitType						{ get; protected set; }
		public	int				playerId						{ get; protected set; }
		public List<EffectBase>	effects = new List<EffectBase>();
		
		public Unit(int id, UnitType unitType, int playerId): base()
		{
			// id is assigned here after the base constructor runs.
			this.id = id;
			
			this.unitType = unitType;
			this.playerId = playerId;			
		}
		
		override public ElementColor GetColor()
		{
			return this.unitType.color;			
		}

		public override ElementData GetData()
		{
			var data = new UnitData();
			
			data.id = this.id;

			data.unitType = this.unitType.id;
			data.playerId = this.playerId;
						
			// Each call builds a new effects list from the current effects' GetData results.
			data.effects = new List<EffectData>();

			for(int i = 0; i < effects.Count; i++)
			{
				data.effects.Add(effects[i].GetData());
			}

			return data;
		}

		public EffectBase AddEffect(EffectType effectType, EffectData effectData = null)
		{
			EffectBase effect;

			// Any id other than UnitShield or UnitStun throws System.Exception, and no effect is
			// added.
			switch(effectType.id)
			{
				case "UnitShield":
					effect = new UnitShieldEffect(effectType, this);
					this.effects.Add(effect);
					break;

				case "UnitStun" : 
					effect = new UnitStunEffect(effectType, this);
					this.effects.Add(effect);
					break;
				
				default:
					throw new System.Exception();
			}

			if( effectData != null )
			{
				effect.started = effectData.started;
				effect.turns = effectData.turns;
			}

			return effect;
		}

		public override void Dispose()
		{
			// isDisposed is inherited from Element; this guard keeps effects from being disposed
			// twice.
			if (this.isDisposed == true)
			{
				return;
			}

			foreach(EffectBase effect in this.effects)
			{
				effect.Dispose();
			}

			this.effects.Clear();
			
			base.Dispose();

			// unitType becomes null after disposal, so GetColor and GetData on a disposed unit
			// would dereference null.
			this.unitType = null;
		}

	}
}
