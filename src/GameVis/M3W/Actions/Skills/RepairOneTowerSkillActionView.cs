/*
 * Shows the visual for a skill that repairs one tower. Start deducts the caster's mana, spawns a
 * green projectile at the hero and attaches the skill's effect to the target tower at zero scale.
 * Update advances one clock each frame: the projectile flies on an arc for the first 80% of
 * visTime, then the effect grows to full size over the last 20%, and the action completes.
 */
using System;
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
	public class RepairOneTowerSkillActionView : ActionView
	{
		/// <summary>
		/// Seconds since Start, clamped in Update so the normalized time never exceeds 1.
		/// </summary>
		protected float _time;
		protected float _maxTime;
		private GameObject _projectile;
		private Vector3 _from;
		private Vector3 _to;
		private EffectViewBase _effectView;

		public RepairOneTowerSkillActionView(GameActionData actionData, M3GameVisualization gameVisualization) : base(actionData, gameVisualization)
		{ }

		public override void Start()
		{
			base.Start();
			var actionData = (RepairOneTowerSkillApplyActionData)this.actionData;
			_maxTime = actionData.visTime;

			var projectilePrefab = ClientFramework.App.PrefabCache.Instance.GetPrefab("M3W/Projectiles/GreenProjectile");
			var player = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.playerId);
			var skillType = ((GameVisualization)this.gameVisualization).staticGameData.skillTypes[actionData.skillId];
			// Mana is deducted on the view side, and UpdatePlayerMana below refreshes the display
			// after it.
			player.hero.mana -= skillType.manaCost;
			var towerPlayer = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.towerPlayer);
			var towerView = towerPlayer.towers[actionData.towerRow];

			// Both ends are raised 2 units so the flight runs above the hero and the tower.
			_from = player.hero.transform.position + new Vector3(0, 2, 0);
			_to = towerView.transform.position + new Vector3(0, 2, 0);

			this._projectile = (GameObject)GameObject.Instantiate(projectilePrefab, _from, Quaternion.identity);

			var effectType = ((GameVisualization)this.gameVisualization).staticGameData.effectTypes[actionData.effect.type];
			this._effectView = towerView.AddEffect(effectType, actionData.effect);
			// Hidden at first; Update scales it from 0 to 1 once the projectile has landed.
			this._effectView.transform.localScale = Vector3.zero;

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
			// With visTime 1.0 and _time 0.4, timeRel is 0.4 and becomes 0.5 below, the midpoint
			// where the arc adds its full 2 units of height.
			var timeRel = _time / _maxTime;
			
			if (timeRel < 0.8f)
			{
				timeRel = timeRel / 0.8f;
				var position = Vector3.Lerp(_from, _to, TweenUtils.Linear(timeRel));
				if (timeRel < 0.5f)
					position.y += Mathf.Lerp(0f, 2f, timeRel * 2f);
				else
					position.y += Mathf.Lerp(0f, 2f, (1f - timeRel) * 2f);
				this._projectile.transform.position = position;
			}
			else
			{
				// The first frame past 80% destroys the projectile, and the null check stops later
				// frames and Dispose from destroying it again.
				if (this._projectile != null)
				{
					GameObject.Destroy(this._projectile);
					this._projectile = null;
				}
				// Remaps 0.8..1 onto 0..1, so timeRel 0.9 gives scale 0.5.
				timeRel = (timeRel - 0.8f) / 0.2f;
				this._effectView.transform.localScale = Vector3.one * timeRel;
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
			// Only the reference is dropped; the effect attached to the tower stays in place.
			this._effectView = null;
			if (this._projectile != null)
			{
				GameObject.Destroy(this._projectile);
				this._projectile = null;
			}
			base.Dispose();
		}
	}
}
