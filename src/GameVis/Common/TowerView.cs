/*
 * Shows one tower on the board. It keeps the tower's row, owner and health, places a health HUD
 * beside it on screen, and owns the effect objects attached to it. Init copies the tower data and
 * must run first, since Initialize reads health to decide whether the HUD and model start visible.
 * SetHealth then drives the HUD and the model. AddEffect and RemoveEffect keep the effects list
 * matched with the child effect objects, and Dispose releases effects and HUD before the base
 * class.
 */
using System.Collections.Generic;
using ClientFramework;
using ClientFramework.UI;
using GameVis.M3W.Effects;
using GameVis.M3W.UI;
using Games.Common;
using Games.M3W.Data;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Static;
using UnityEngine;

namespace GameVis.Common {
	public class TowerView: BasePumpBehaviour
	{
		public int row { get; private set; }
		public int playerId { get; private set; }
		public int health { get; private set; }
		public int maxHealth { get; private set; }

		public List<EffectViewBase> effects = new List<EffectViewBase>();

		TowerHud _hud;
		/// <summary>
		/// Screen-space shift added to the HUD each frame: 70 pixels left for the left player, 70
		/// right otherwise, and 20 up for both.
		/// </summary>
		Vector2 _hudOffset;
		GameObject _viewGO;

		public void Init(TowerData towerData, int towerRow, int playerId, GameVis.M3W.GameVisualization gameVisualization) {
			row = towerRow;
			this.playerId = playerId;
			health = towerData.health;
			maxHealth = towerData.maxHealth;
			_hudOffset = playerId == M3Utils.leftPlayerId ? new Vector2(-70, 20) : new Vector2(70, 20);
			// Called after health is set, because Initialize shows or hides the HUD and the model
			// from it.
			Initialize();

			if (towerData.effects != null) {
				foreach (var effectData in towerData.effects) {
					var effectType = gameVisualization.staticGameData.effectTypes[effectData.type];
					AddEffect(effectType, effectData);
				}
			}
		}

		protected override bool Initialize() {
			if (!base.Initialize()) {
				return false;
			}

			_hud = UIElement.Create<TowerHud>("M3W/UI/TowerHud");
			_hud.health.text = health.ToString();
			_hud.gameObject.SetActive(health > 0);
			// The visible model is the child named "Obj"; at zero health it is hidden, not
			// destroyed.
			_viewGO = transform.Find("Obj").gameObject;
			_viewGO.SetActive(health > 0);
			return true;
		}

		protected override void Update() {
			if (_hud != null) {
				// Recomputed every frame so the HUD follows the tower; e.g. a left-player tower
				// projected to (400, 300) puts the HUD at (330, 320).
				_hud.transform.position =
					RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position) + _hudOffset;
			}
		}

		public void SetHealth(int newHealth) {
			// Only a living tower may change health; a call once health is zero or below throws,
			// so the first drop to zero is the last call allowed.
			if (health <= 0)
				throw new System.Exception();

			health = newHealth;

			if (_hud != null) {
				_hud.health.text = health.ToString();
				_hud.gameObject.SetActive(health > 0);
			}

			if (_viewGO != null)
				_viewGO.SetActive(health > 0);

			if (health <= 0) {
				foreach (var effectView in effects) {
					effectView.Dispose();
				}
				effects.Clear();
			}
		}

		public EffectViewBase AddEffect(EffectType effectType, EffectData effectData) {
			// The prefab path ends in the effect type string, e.g. "TowerShield" loads
			// "M3W/EffectTypes/TowerShield"; a type not listed below throws.
			var effectPrefab = Resources.Load<GameObject>("M3W/EffectTypes/"+ effectData.type);
            var effectGO = Instantiate(effectPrefab);
            EffectViewBase effectView;
			switch (effectData.type) {
				case "TowerShield":
					effectView = effectGO.AddComponent<TowerShieldEffectView>();
					break;
				case "TowerRepair":
					effectView = effectGO.AddComponent<TowerShieldEffectView>();
					break;
				case "TowerSabotage":
                    effectView = effectGO.AddComponent<TowerShieldEffectView>();
                    break;
				default:
					throw new System.Exception();
			}

			// worldPositionStays is false, so the prefab's local placement becomes an offset from
			// the tower.
			effectGO.transform.SetParent(transform, false);
            effectView.Init(effectData, effectType);
			effects.Add(effectView);
			return effectView;
		}

		public void RemoveEffect(EffectViewBase effectView) {
			effects.Remove(effectView);
			effectView.Dispose();
		}

		public override void Dispose() {
			if (isDisposed) return;

			_viewGO = null;

			foreach (var effect in effects) {
				effect.Dispose();
			}
			effects.Clear();
			
			if (_hud != null) {
				_hud.Dispose();
				_hud = null;
			}

			base.Dispose();
		}

	}
}
