/*
 * Spawns the elements that refill the board after a match and grows each one from zero scale to
 * full size over a fixed time, completing the action when that time runs out. Start creates and
 * registers the views, Update sets their scale each frame, and Dispose drops only this action's
 * own references to them.
 */
using System;
using System.Collections.Generic;
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data;
using Games.Common.Data.Actions;
using UnityEngine;

namespace GameVis.Common.Actions {
	public class AfterMatchFillActionView : ActionView {
		private float _time;
		private float _maxTime = M3Utils.afterMatchFillTime;
		private List<ElementView> _elements = new List<ElementView>();

		public AfterMatchFillActionView(GameActionData actionData, M3GameVisualization gameVisualization) : base(actionData,
			gameVisualization) {
		}

		public override void Start() {
			if( state != TaskState.Waiting ) {
				throw new InvalidOperationException();
			}

			var data = (AfterMatchFillActionData) actionData;

			// Each new view also goes into the board's element list, so the board keeps it after
			// this action ends; _elements only tracks which views this action scales.
			foreach( var pair in data.elements ) {
				var cp = pair.Key;
				var elementView = gameVisualization.boardView.CreateElementView(pair.Value, cp);
				elementView.transform.localScale = Vector3.zero;
				gameVisualization.boardView.elements.Add(elementView);
				_elements.Add(elementView);
			}

			gameVisualization.boardView.SetDefaultHighlightMode();
			base.Start();
		}

		protected override void Update() {
			if( state != TaskState.Running ) {
				throw new InvalidOperationException();
			}

			_time += Time.deltaTime;
			if( _time > _maxTime ) {
				_time = _maxTime;
			}

			foreach( var element in _elements ) {
				element.transform.localScale = Vector3.one * TweenUtils.EaseOutBack(_time / _maxTime);
			}

			if( _time >= _maxTime ) {
				Complete();
			}
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			_elements.Clear();
			
			base.Dispose();
		}
	}
}
