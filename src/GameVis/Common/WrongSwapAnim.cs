/*
 * Short bounce animation for a swap that is not allowed: the two elements slide toward each
 * other's cells for half the time, then slide back home. It runs on the application's update loop,
 * hooked in Start and unhooked in Dispose, and Fail snaps both elements back to their cells.
 */
using System.Collections.Generic;
using ClientFramework.App;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using UnityEngine;

namespace GameVis.Common {
	public class WrongSwapAnim : TaskBase {
		private ElementView _element1;
		private ElementView _element2;
		private Vector3 _pos1;
		private Vector3 _pos2;
		private float _time;
		private float _maxTime = 0.3f;

		/// <summary>
		/// Needs at least two cells; only the first two are used, and their cell positions are
		/// captured here as the home positions.
		/// </summary>
		public WrongSwapAnim(List<CellPoint> cells, M3GameVisualization gameVisualization) {
			_element1 = gameVisualization.boardView.GetElementOnCell(cells[0]);
			_element2 = gameVisualization.boardView.GetElementOnCell(cells[1]);
			_pos1 = gameVisualization.boardView.GetCell(cells[0]).transform.position;
			_pos2 = gameVisualization.boardView.GetCell(cells[1]).transform.position;
		}

		public override void Start() {
			base.Start();
			ClientApplication.instance.AddAction(Update, ActionType.Update);
		}

		private void Update() {
			if( state != TaskState.Running ) {
				return;
			}

			_time += Time.deltaTime;
			if( _time > _maxTime ) {
				_time = _maxTime;
			}

			float halfTime = _maxTime * 0.5f;
			if( _time < halfTime ) {
				_element1.transform.position = Vector3.Lerp(_pos1, _pos2, _time / halfTime);
				_element2.transform.position = Vector3.Lerp(_pos2, _pos1, _time / halfTime);
			} else {
				_element1.transform.position = Vector3.Lerp(_pos2, _pos1, (_time - halfTime) / (_maxTime - halfTime));
				_element2.transform.position = Vector3.Lerp(_pos1, _pos2, (_time - halfTime) / (_maxTime - halfTime));
			}

			// The clamp above makes _time exactly equal _maxTime on the last frame, so this
			// comparison fires; with the default 0.3 s the turn-around happens at 0.15 s.
			if( _time == _maxTime ) {
				Complete();
			}
		}

		public override void Fail() {
			_element1.transform.position = _pos1;
			_element2.transform.position = _pos2;
			base.Fail();
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}
			
			ClientApplication.instance.RemoveAction(Update, ActionType.Update);
			_element1 = null;
			_element2 = null;
			
			base.Dispose();
		}
	}
}
