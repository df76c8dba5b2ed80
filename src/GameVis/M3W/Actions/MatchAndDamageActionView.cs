/*
 * Plays a match that fires projectiles at towers: each matched cell launches one projectile toward
 * its row's tower, all fly on the shared timer of the base match action, and Finish turns each
 * row's projectile count into tower healing or damage. Start also returns shielded units to the
 * board, shows a score popup per match line and fixes each row's target, while Finish reads the
 * tower effects again to pick the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data;
using Games.Common.Data.Actions;
using GameVis.Common;
using GameVis.Common.Actions;
using UnityEngine;

namespace GameVis.M3W.Actions {
	public class MatchAndDamageActionView : MatchActionView {
		private Dictionary<int, List<GameObject>> _allProjectiles = new Dictionary<int, List<GameObject>>(); // depth -> projectiles
		private Dictionary<int, List<Vector3>> _from = new Dictionary<int, List<Vector3>>(); // depth -> start positions
		private Dictionary<int, Vector3> _to = new Dictionary<int, Vector3>(); // depth -> target position

		public MatchAndDamageActionView(GameActionData actionData, M3GameVisualization gameVisualization) : base(actionData, gameVisualization) {
		}

		public override void Start() {
			base.Start();
			
			// move effect's units back to main list
			for( int i = 0; i < _elements.Count; i++ ) {
				var unit = (UnitView) _elements[i];
				// A unit with a started UnitShield effect goes back into the board's element list
				// and out of _elements; the i-- keeps the index on the entry that slid into this
				// slot.
				if( unit.effects.Any(ef => ef.started && ef.type.id ==  "UnitShield"  ) ) {
					gameVisualization.boardView.elements.Add(unit);
					_elements.RemoveAt(i);
					i--;
				}
			}
			
			MatchActionData data = (MatchActionData) actionData;

			List<CellPoint> processedCells = new List<CellPoint>();
			
			PlayerView player = (PlayerView) gameVisualization.playerViewCollection.GetPlayer(data.playerId);
			PlayerView opponent = (PlayerView) gameVisualization.playerViewCollection.GetPlayer(Games.Common.M3Utils.GetOpponentPlayerId(data.playerId));

			foreach( MatchLineData m in data.matches ) {
				GameObject projectilePrefab = ClientFramework.App.PrefabCache.Instance.GetPrefab("M3W/Projectiles/" + m.color + "Projectile");

				Vector3 averageLinePos = new Vector3();
				
				foreach( CellPoint cp in m.matches ) {
					CellView cell = gameVisualization.boardView.GetCell(cp);
					averageLinePos += cell.transform.position;

					// A cell shared by two crossing lines still counts toward each line's average
					// but launches only one projectile.
					if( processedCells.Contains(cp) ) {
						continue;
					}
					
					processedCells.Add(cp);

					// The target is fixed by the first cell seen in each row: the player's own
					// tower when it is alive and has a started TowerRepair effect, otherwise the
					// opponent's tower in that row.
					if( !_allProjectiles.ContainsKey(cp.z) ) {
						bool useAllyTower = player.towers[cp.z].health > 0
							&& player.towers[cp.z].effects.Any(ef => ef.started && ef.type.id == "TowerRepair");

						_allProjectiles.Add(cp.z, new List<GameObject>());
						_from.Add(cp.z, new List<Vector3>());
						if( useAllyTower ) {
							_to.Add(cp.z, player.towers[cp.z].transform.position);
						} else {
							_to.Add(cp.z, opponent.towers[cp.z].transform.position);
						}

					}
					
					var startPos = cell.transform.position + new Vector3(0f, 1f, 0f);

					GameObject projectile = (GameObject) UnityEngine.Object.Instantiate(projectilePrefab, startPos, Quaternion.identity);
					_allProjectiles[cp.z].Add(projectile);
					_from[cp.z].Add(startPos);
				}

				// For a three-cell line this is the mean of three cell positions, lifted one unit
				// and projected to screen space for the score popup.
				averageLinePos /= m.matches.Count;
				averageLinePos.y += 1;
				Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, averageLinePos);
				FX.ScoreEffect fx = ClientFramework.UI.UIElement.Create<FX.ScoreEffect>("M3W/FX/ScoreEffect",
					null, false, true);
				fx.Initialize(m.score.ToString(), screenPos);
			}
		}

		protected override void Update() {
			base.Update();

			// The base Update may have completed the action, so positions are only set while it is
			// still running.
			if( state != Framework.Common.Tasks.TaskState.Running ) {
				return;
			}

			// Ground position eases from start to target with EaseInExpo; height rises linearly to
			// 2 by t = 0.3, then equals 2 plus 2 * sin, peaking at 4 at t = 0.65 and back to 2 at
			// t = 1.
			var t = _time / _maxTime;

			var height = 2f; // height of animation (Vector3.Up distance)
			var midPoint = 0.3f; // 0 .. 1

			foreach( KeyValuePair<int,List<GameObject>> pair in _allProjectiles ) {
				for( int i = 0; i < pair.Value.Count; i++ ) {
					GameObject projectile = pair.Value[i];
					var newPos = Vector3.Lerp(_from[pair.Key][i], _to[pair.Key], ClientFramework.TweenUtils.EaseInExpo(t));

					if( t < midPoint ) {
						newPos.y += Mathf.Lerp(0f, height, t / midPoint);
					} else {
						newPos.y += Mathf.Lerp(height, height*2f, Mathf.Sin((t - midPoint) / (1f - midPoint) * Mathf.PI));
					}

					projectile.transform.position = newPos;
				}
			}
		}

		protected override void Finish() {
			MatchActionData data = (MatchActionData) actionData;
			PlayerView player = (PlayerView) gameVisualization.playerViewCollection.GetPlayer(data.playerId);
			PlayerView opponent = (PlayerView) gameVisualization.playerViewCollection.GetPlayer(Games.Common.M3Utils.GetOpponentPlayerId(data.playerId));

			foreach( var tar in _allProjectiles ) {
				var towerIdx = tar.Key;
				
				// Precedence per row: repair on the player's tower wins, then a shield on the
				// opponent's tower blocks everything, then sabotage doubles the damage.
				bool healTower = player.towers[towerIdx].health > 0 
					&& player.towers[tar.Key].effects.Any(ef => ef.started && ef.type.id == "TowerRepair");
				
				bool shieldTower = !healTower 
					&& opponent.towers[towerIdx].health > 0
					&& opponent.towers[towerIdx].effects.Any(ef => ef.started && ef.type.id == "TowerShield");
				
				bool sabotageTower = !shieldTower 
					&& opponent.towers[towerIdx].health > 0
					&& opponent.towers[towerIdx].effects.Any(ef => ef.started && ef.type.id == "TowerSabotage");
				
				if( healTower ) {
					var tower = player.towers[tar.Key];

					if( tower.health > 0 ) {
						FX.SimpleFX fx = new FX.SimpleFX("M3W/FX/Healing/Healing", tower.transform.position, 2f);
						fx.Start();

						// Strength is the row's projectile count: 3 projectiles heal 3, capped at
						// maxHealth.
						var strength = tar.Value.Count;
						tower.SetHealth(Math.Min(tower.maxHealth, tower.health + strength));
					}
				} else if( !shieldTower ) {
					var tower = opponent.towers[tar.Key];

					if( tower.health > 0 ) {
						FX.SimpleFX fx = new FX.SimpleFX("M3W/FX/Explosion/Explosion", tower.transform.position + new Vector3(0f, 2f, 0f), 3f);
						fx.Start();

						var strength = tar.Value.Count;

						if( sabotageTower ) {
							// For example 3 projectiles against health 5 with sabotage deal 6,
							// clamped to 0.
							tower.SetHealth(Math.Max(0, tower.health - strength * 2));
						} else {
							tower.SetHealth(Math.Max(0, tower.health - strength));
						}
					}
				}
			}

			base.Finish();
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}
			// The projectiles were created with Instantiate in Start, so they are destroyed here
			// along with the per-row lookups.
			foreach( var pair in _allProjectiles ) {
				foreach( GameObject go in pair.Value ) {
					UnityEngine.Object.Destroy(go);
				}
			}
			_allProjectiles.Clear();
			
			_from.Clear();
			_to.Clear();
			
			base.Dispose();
		}
	}
}
