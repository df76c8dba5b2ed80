/*
 * Visualizes the row-stun skill: Start charges the hero's mana, attaches a hidden effect view to
 * each affected unit and spawns one projectile per unit above the hero. Update flies each
 * projectile along an arc to its unit's cell during the first 80% of visTime, then destroys the
 * projectiles and grows the effect views during the last 20%. The projectile, target and effect
 * lists are filled in the same loop, so index i refers to the same unit in each.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Games.M3W.Data.Actions;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.M3W.Actions.Skills
{
	public class StunRowSkillActionView : GameVis.Common.Actions.ActionView
	{
		protected float _time;
		protected float _maxTime;
		private Vector3 _from;
		private int _elementsCount;
		private List<UnityEngine.GameObject> _projectiles = new List<UnityEngine.GameObject>();
		private List<Vector3> _to = new List<Vector3>();
		private List<GameVis.M3W.Effects.EffectViewBase> _effectViews = new List<GameVis.M3W.Effects.EffectViewBase>();

		public StunRowSkillActionView(Games.Common.Data.Actions.GameActionData actionData, GameVis.Common.M3GameVisualization gameVisualization)
			: base(actionData, gameVisualization)
		{
		}

		public override void Start()
		{
			base.Start();

			var ad = (StunRowSkillApplyActionData)actionData;

			_maxTime = ad.visTime;

			var blueProjectilePrefab = PrefabCache.Instance.GetPrefab("M3W/Projectiles/BlueProjectile");

			var playerView = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(ad.playerId);

			var skillType = ((GameVis.M3W.GameVisualization)gameVisualization).staticGameData.skillTypes[ad.skillId];

			// The hero's shown mana drops by the skill cost here, and UpdatePlayerMana at the end
			// of Start refreshes the controls to match.
			playerView.hero.mana -= skillType.manaCost;

			_from = playerView.hero.transform.position + new Vector3(0.0f, 2.0f, 0.0f);

			_elementsCount = 0;
			foreach (var kvp in ad.effects)
			{
				var id = kvp.Key;
				var data = kvp.Value;

				var unitView = (UnitView)gameVisualization.boardView.GetElement(id);

				var effectType = ((GameVis.M3W.GameVisualization)gameVisualization).staticGameData.effectTypes[data.type];

				var effectView = unitView.AddEffect(effectType, data);
				// Effects start invisible and grow in only during the final 20% of the animation.
				effectView.transform.localScale = Vector3.zero;
				_effectViews.Add(effectView);

				var cell = gameVisualization.boardView.GetCell(unitView.cellPoint);

				_to.Add(cell.transform.position);

				var proj = (GameObject)GameObject.Instantiate(blueProjectilePrefab, _from, Quaternion.identity);

				_projectiles.Add(proj);

				_elementsCount++;
			}

			gameVisualization.battleScreen.stateText.text = skillType.name;

			var apc = (GameVis.M3W.PlayerControls.AppPlayerController)gameVisualization.appPlayerController;

			apc.UpdatePlayerMana();
		}

		protected override void Update()
		{
			if (state != TaskState.Running)
			{
				throw new System.InvalidOperationException();
			}

			_time += Time.deltaTime;
			if (_time > _maxTime) { _time = _maxTime; }

			var perc = _time / _maxTime;

			if (perc < 0.8f)
			{
				// Remaps the first 80% to 0..1; e.g. perc 0.4 gives flyPerc 0.5, the top of the
				// arc.
				var flyPerc = perc / 0.8f;

				for (int i = 0; i < _elementsCount; i++)
				{
					var pos = Vector3.Lerp(_from, _to[i], TweenUtils.Linear(flyPerc));

					// Adds a lift that rises to 2 units at flyPerc 0.5 and falls back to 0 on
					// arrival, a triangular arc over the straight path.
					if (flyPerc < 0.5f)
					{
						pos.y += Mathf.Lerp(0.0f, 2.0f, flyPerc * 2.0f);
					}
					else
					{
						pos.y += Mathf.Lerp(0.0f, 2.0f, (1.0f - flyPerc) * 2.0f);
					}

					_projectiles[i].transform.position = pos;
				}
			}
			else
			{
				// Remaps the last 20% to 0..1; e.g. perc 0.9 gives scalePerc 0.5.
				var scalePerc = (perc - 0.8f) / 0.2f;

				for (int i = 0; i < _elementsCount; i++)
				{
					//projectile
					if (_projectiles[i] != null)
					{
						GameObject.Destroy(_projectiles[i]);
						// Projectiles go on the first frame of this phase; nulling the slot keeps
						// later frames and Dispose from destroying them again.
						_projectiles[i] = null;
					}

					//effect
					_effectViews[i].transform.localScale = Vector3.one * scalePerc;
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
			if (isDisposed) { return; }

			_effectViews.Clear();

			foreach (var projectile in _projectiles)
			{
				if (projectile != null)
				{
					GameObject.Destroy(projectile);
				}
			}
			_projectiles.Clear();

			base.Dispose();
		}
	}
}
