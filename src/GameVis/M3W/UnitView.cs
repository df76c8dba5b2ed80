/*
 * Shows one unit on the board as an element view, keeping its owner, unit type and attached effect
 * objects. Init fills the id, owner, cell and unit type from the unit data before calling
 * Initialize, then builds a view for each effect the unit already carries. The unit type also
 * supplies the colour returned by GetColor. AddEffect and RemoveEffect keep the effects list
 * matched with child effect objects, and Dispose releases every effect before the base class.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using GameVis.Common;
using GameVis.M3W.Effects;
using Games.Common.Data;
using Games.M3W.Data;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Static;
using Rect = UnityEngine.Rect;
using Vector2 = UnityEngine.Vector2;

namespace GameVis.M3W {
	public class UnitView : ElementView {
		public int playerId;
		public UnitType unitType;

		public List<EffectViewBase> effects = new List<EffectViewBase>();

		public override ElementColor GetColor() {
			// Only valid after Init has set unitType.
			return unitType.color;
		}

		public void Init(UnitData unitData, CellPoint cellPoint, GameVisualization gameVisualization) {
			id = unitData.id;
			playerId = unitData.playerId;
			this.cellPoint = cellPoint.MakeClone();
			// The unit data's type key selects the static unit type, which must be set before
			// Initialize runs.
			unitType = gameVisualization.staticGameData.unitTypes[unitData.unitType];
			Initialize();

			if (unitData.effects != null) {
				foreach (var effectData in unitData.effects) {
					var effectType = gameVisualization.staticGameData.effectTypes[effectData.type];
                    AddEffect(effectType, effectData);
                }
            }
		}

        public EffectViewBase AddEffect(EffectType effectType, EffectData effectData) {
			// The prefab path ends in the effect type string; only "UnitShield" and "UnitStun" get
			// a view, and any other type throws.
			var effectPrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("M3W/EffectTypes/"+ effectData.type);
            var effectGO = UnityEngine.Object.Instantiate(effectPrefab);
		    EffectViewBase effectView;
			switch (effectData.type) {
				case "UnitShield":
					effectView = effectGO.AddComponent<UnitShieldEffectView>();
					break;
                case "UnitStun":
                    effectView = effectGO.AddComponent<UnitStunEffectView>();
                    break;
				default:
					throw new System.Exception();
			}

			// worldPositionStays is false, so the prefab's local placement is kept relative to the
			// unit.
			effectGO.transform.SetParent(transform, false);
			effectView.Init(effectData, effectType);
			effects.Add(effectView);
			return effectView;
		}

	    public void RemoveEffect(EffectViewBase effectView) {
            // Removed from the list before disposal, so the list holds no entry this call has
            // disposed.
            effects.Remove(effectView);
            effectView.Dispose();
	    }

        public override void Dispose() {
            if (isDisposed) return;

            foreach (var effect in effects) {
                effect.Dispose();
            }
            effects.Clear();

            base.Dispose();
        }
	}
}
