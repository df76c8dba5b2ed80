/*
 * Shows the visual for a sabotage skill that hits every tower of one player. Start deducts the
 * caster's mana, then for each tower with a non-null effect it spawns a red projectile at the hero
 * and attaches that effect at zero scale. The four lists stay index-aligned with the tower list
 * and hold zero vectors and nulls for towers without an effect. Update drives all projectiles from
 * one clock: they arc for the first 80% of visTime, then the effects grow over the last 20%, and
 * the action completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Framework.Common.Tasks;
using ClientFramework;
using Games.Common.Data.Actions;
using Games.M3W.Data;
using Games.M3W.Data.Static;
using Games.M3W.Data.Actions;
using GameVis.Common;
using GameVis.Common.Actions;
using GameVis.M3W.PlayerControls;
using GameVis.M3W.Effects;

namespace GameVis.M3W.Actions.Skills
{
	public class SabotageAllTowersSkillActionView : ActionView
	{
		protected float _time;
		protected float _maxTime;
		/// <summary>
		/// Entry i in this list and the three below refers to tower i of the target player.
		/// </summary>
		private List<GameObject> _projectiles = new List<GameObject>();
		private List<Vector3> _from = new List<Vector3>();
		private List<Vector3> _to = new List<Vector3>();
		private List<EffectViewBase> _effectViews = new List<EffectViewBase>();

		public SabotageAllTowersSkillActionView(GameActionData actionData, M3GameVisualization gameVisualization) : base(actionData, gameVisualization)
		{ }

		public override void Start()
		{
			base.Start();
			var actionData = (SabotageAllTowersSkillApplyActionData)this.actionData;
			_maxTime = actionData.visTime;

			var projectilePrefab = ClientFramework.App.PrefabCache.Instance.GetPrefab("M3W/Projectiles/RedProjectile");
			var player = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.playerId);
			var skillType = ((GameVisualization)this.gameVisualization).staticGameData.skillTypes[actionData.skillId];
			player.hero.mana -= skillType.manaCost;
			var towerPlayer = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.towerPlayer);
			for (var i = 0; i < towerPlayer.towers.Count; i++)
			{
				var towerView = towerPlayer.towers[i];
				// effects is read by tower index, so it needs at least as many entries as the
				// target has towers.
				var effect = actionData.effects[i];
				if (effect == null)
				{
					_from.Add(Vector3.zero);
					_to.Add(Vector3.zero);
					_projectiles.Add(null);
					_effectViews.Add(null);
					continue;
				}
				// Raised 2 units, like the target point, so each flight runs above hero and tower.
				var from = player.hero.transform.position + new Vector3(0, 2, 0);
				var to = towerView.transform.position + new Vector3(0, 2, 0);

				var projectile = (GameObject)GameObject.Instantiate(projectilePrefab, from, Quaternion.identity);

				var effectType = ((GameVisualization)this.gameVisualization).staticGameData.effectTypes[effect.type];

				var effectView = towerView.AddEffect(effectType, effect);
				// Hidden until the projectile's flight ends.
				effectView.transform.localScale = Vector3.zero;

				_from.Add(from);
				_to.Add(to);
				_projectiles.Add(projectile);
				_effectViews.Add(effectView);
			}

			gameVisualization.battleScreen.stateText.text = skillType.name;
			((AppPlayerController)this.gameVisualization.appPlayerController).UpdatePlayerMana();
		}

		protected override void Update()
		{
			if (state != TaskState.Running)
				throw new InvalidOperationException();

			_time += Time.deltaTime;
			if (_time > _maxTime)
				_time = _maxTime;
			// One clock serves every tower, so all projectiles land together; with visTime 1.0 and
			// _time 0.4, timeRel2 is 0.5, the top of the 2-unit arc.
			var timeRel = _time / _maxTime;
			for (var i = 0; i < this._effectViews.Count; i++)
			{
				if (this._effectViews[i] == null)
					continue;
				if (timeRel < 0.8f)
				{
					var timeRel2 = timeRel / 0.8f;
					var position = Vector3.Lerp(this._from[i], this._to[i], TweenUtils.Linear(timeRel2));
					if (timeRel2 < 0.5f)
						position.y += Mathf.Lerp(0f, 2f, timeRel2 * 2f);
					else
						position.y += Mathf.Lerp(0f, 2f, (1f - timeRel2) * 2f);
					this._projectiles[i].transform.position = position;
				}
				else
				{
					// Each projectile is destroyed on the first frame past 80% and nulled so later
					// frames and Dispose skip it.
					if (this._projectiles[i] != null)
					{
						GameObject.Destroy(this._projectiles[i]);
						this._projectiles[i] = null;
					}
					// For example, timeRel 0.9 maps to scale 0.5.
					var timeRel3 = (timeRel - 0.8f) / 0.2f;
					this._effectViews[i].transform.localScale = Vector3.one * timeRel3;
				}
			}

			if (_time >= _maxTime)
			{
				gameVisualization.battleScreen.stateText.text = "Waiting";
				Complete();
			}
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;
			// The effect views stay on the towers; only the list is cleared.
			this._effectViews.Clear();
			foreach (var projectile in this._projectiles)
			{
				if (projectile != null)
					GameObject.Destroy(projectile);
			}
			this._projectiles.Clear();
			base.Dispose();
		}
	}
}
