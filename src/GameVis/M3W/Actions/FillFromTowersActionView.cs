/*
 * Fills the board from the acting player's side: each new element starts one column outside the
 * board in its own row, then waits, spawns and slides to its cell. The first pass finds the
 * longest slide per row, the second builds one animation queue per element, and Update completes
 * the action once no queue is still running.
 */
using System;
using System.Collections.Generic;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data;
using Games.Common.Data.Actions;
using GameVis.Common;
using GameVis.Common.Actions;
using UnityEngine;

namespace GameVis.M3W.Actions {
	public class FillFromTowersActionView : ActionView {
		private List<ElementView> _elements = new List<ElementView>();
		private List<TaskQueue> _animations = new List<TaskQueue>();

		public FillFromTowersActionView(GameActionData actionData, M3GameVisualization gameVisualization) : base(actionData,
			gameVisualization) {
		}

		public override void Start() {
			if( state != TaskState.Waiting ) {
				throw new InvalidOperationException();
			}

			var data = (FillActionData) actionData;

			var maxSteps = new Dictionary<int, int>(); // row -> max steps

			foreach( var pair in data.elements ) {
				// The left player spawns from column -1, the other player from column columnCount,
				// always in the element's own row.
				var startCp = data.playerId == M3Utils.leftPlayerId ? new CellPoint(-1, pair.Key.z) : new CellPoint(gameVisualization.boardView.columnCount, pair.Key.z);
				var cp = pair.Key;

				// The rows match, so this is the column distance; for the left player a target at
				// x = 2 gives 3 steps.
				int steps = System.Math.Max(Math.Abs(startCp.x - cp.x), Math.Abs(startCp.z - cp.z));

				if( !maxSteps.ContainsKey(cp.z) ) {
					maxSteps.Add(cp.z, 0);
				}

				if( steps > maxSteps[cp.z] ) {
					maxSteps[cp.z] = steps;
				}
			}

			foreach( var pair in data.elements ) {
				var startCp = data.playerId == M3Utils.leftPlayerId ? new CellPoint(-1, pair.Key.z) : new CellPoint(gameVisualization.boardView.columnCount, pair.Key.z);
				var cp = pair.Key;

				int steps = System.Math.Max(Math.Abs(startCp.x - cp.x), Math.Abs(startCp.z - cp.z));

				// For example 3 steps give a slide of 4 * shiftTimePerCell.
				float shiftTime = (steps + 1) * M3Utils.shiftTimePerCell;

				var element = gameVisualization.boardView.CreateElementView(pair.Value, pair.Key);
				element.transform.localScale = Vector3.zero;
				element.transform.position = gameVisualization.boardView.CellPointToVector3(startCp);
				gameVisualization.boardView.elements.Add(element);
				_elements.Add(element);

				TaskQueue anim = new TaskQueue(TaskQueue.TaskQueueMode.FailOnAnyTask, false);

				// Wait plus slide comes to (maxSteps + 1) cells of time for every element in a
				// row: with steps 1, 2 and 3 the waits are 2, 1 and 0 cells, so all slides end
				// together, apart from the spawn step.
				var offset = (maxSteps[cp.z] - steps) * M3Utils.shiftTimePerCell;
				TaskBase task = new WaitTask(offset);
				anim.AddTask(task);
				task = new SpawnElementAnim(element);
				anim.AddTask(task);
				task = new ShiftElementAnim(element, gameVisualization.boardView.CellPointToVector3(startCp),
					gameVisualization.boardView.CellPointToVector3(cp), shiftTime);
				anim.AddTask(task);

				anim.Start();
				_animations.Add(anim);
			}

			gameVisualization.boardView.SetDefaultHighlightMode();
			base.Start();
		}

		protected override void Update() {
			if( state != TaskState.Running ) {
				throw new InvalidOperationException();
			}

			var complete = true;
			foreach( var anim in _animations ) {
				// Completed and failed queues both count as done; only a running queue holds the
				// action open.
				if( anim.state != TaskState.Running ) {
					continue;
				}

				complete = false;
			}

			if( complete ) {
				Complete();
			}
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			_elements.Clear();
			foreach( var animation in _animations ) {
				animation.Dispose();
			}

			_animations.Clear();

			base.Dispose();
		}
	}
}
