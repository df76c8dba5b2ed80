/*
 * Tracks a tower's health, a maximum fixed at its starting health, and its active effects, and
 * snapshots them as TowerData. AddEffect builds the effect class matching the effect type id and
 * appends it. When saved EffectData is passed, it also copies started and turns from it. SetHealth
 * refuses any change once health is at or below zero. When a change takes health there, it
 * disposes and clears all effects. Dispose performs the same cleanup, only once.
 */
using Games.Common.Data;
using Games.M3W.Data;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Static;
using System;
using System.Collections.Generic;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim
{
	public class Tower : IEffectOwner
	{

		public List<EffectBase> effects = new List<EffectBase>();

		public bool isDisposed {get; private set;}

		public Tower(int health)
		{
			this.health = health;
			this.maxHealth = health;
		}

		public int health { get; private set; }
		public int maxHealth { get; private set; }
		
		public TowerData GetData()
		{
			// Each call builds a new effects list from the current effects' GetData results.
			var towerData = new TowerData();

			towerData.health = this.health;
			towerData.maxHealth = this.maxHealth;
			
			towerData.effects = new List<EffectData>();

			for(int i = 0; i < effects.Count; i++)
			{
				towerData.effects.Add(effects[i].GetData());
			}

			return towerData;
		}

		/// <summary>
		/// Only TowerShield, TowerRepair and TowerSabotage are accepted; any other id throws
		/// System.Exception before anything is added.
		/// </summary>
		public EffectBase AddEffect(EffectType effectType, EffectData effectData = null)
		{
			EffectBase effect;

			switch(effectType.id)
			{
				case "TowerShield":
					effect = new TowerShieldEffect(effectType, this);
					this.effects.Add(effect);
					break;

				case "TowerRepair" : 
					effect = new TowerRepairEffect(effectType, this);
					this.effects.Add(effect);
					break;

				case "TowerSabotage":
					effect = new TowerSabotageEffect(effectType, this);
					this.effects.Add(effect);
					break;
				
				default:
					throw new System.Exception();
			}

			// A null effectData leaves started and turns as the new effect sets them.
			if( effectData != null )
			{
				effect.started = effectData.started;
				effect.turns = effectData.turns;
			}

			return effect;
		}

		public void SetHealth(int newHealth)
		{
			// Example: once health is 0, any later SetHealth throws, so a destroyed tower cannot
			// be raised again through this method.
			if(this.health <= 0)
			{
				throw new System.Exception();
			}

			// newHealth is not clamped to maxHealth or to zero.
			this.health = newHealth;

			if(this.health <= 0)
			{
				foreach(EffectBase effect in this.effects)
				{
					effect.Dispose();
				}

				this.effects.Clear();
			}
		}

		public void Dispose()
		{
			// Repeated Dispose calls return early, so effects are disposed once.
			if (this.isDisposed == true)
			{
				return;
			}

			foreach(EffectBase effect in this.effects)
			{
				effect.Dispose();
			}

			this.effects.Clear();

			this.isDisposed = true;
		}

	}
}
