using System;
using System.Collections.Generic;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using GameVis.Common;
using GameVis.Common.Actions;
using Games.Common;
using Games.Common.Data;
using Games.Common.Data.Actions;
using ClientFramework;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.Common.Actions
{
	/// <summary>
	/// Animates two elements trading cells after a swap move. Start records each element's start
	/// and end positions and swaps their cellPoints, Update moves both along the same curve, and at
	/// the end the cell highlight is reset and the task completes.
	/// </summary>
	public class SwapActionView : ActionView
	{
		private float _time = 0f;
		private float _maxTime = M3Utils.swapTime;

		/// <summary>
		/// These three lists are parallel: index i pairs an element with its own start and end
		/// position.
		/// </summary>
		private List<ElementView> _elements = new List<ElementView>();
		private List<Vector3> _from = new List<Vector3>();
		private List<Vector3> _to = new List<Vector3>();

		public SwapActionView(GameActionData actionData, M3GameVisualization gameVisualization) 
			: base(actionData, gameVisualization)
		{
		}

		public override void Start()
		{
			if(state!=TaskState.Free)
			{
				throw new InvalidOperationException();
			}

			var data = (SwapActionData)actionData;

			// Both elements are looked up by cell before either cellPoint is reassigned below,
			// because GetElementOnCell searches by cellPoint.
			var elementView1 = gameVisualization.boardView.GetElementOnCell(data.cells[0]);
			_elements.Add(elementView1);
			_from.Add(gameVisualization.boardView.GetCell(data.cells[0]).transform.position);
			// The first element moves to the second cell's position and the second moves the other
			// way, so each one's end is the other's start.
			_to.Add(gameVisualization.boardView.GetCell(data.cells[1]).transform.position);

			var elementView2 = gameVisualization.boardView.GetElementOnCell(data.cells[1]);
			_elements.Add(elementView2);
			_from.Add(gameVisualization.boardView.GetCell(data.cells[1]).transform.position);
			_to.Add(gameVisualization.boardView.GetCell(data.cells[0]).transform.position);

			// Clones keep the views from sharing CellPoint instances with the action data; from
			// here on, board lookups find each element on its new cell.
			elementView1.cellPoint = data.cells[1].MakeClone();
			elementView2.cellPoint = data.cells[0].MakeClone();

			base.Start();
		}

		protected override void Update()
		{
			if(state!=TaskState.Running)
			{
				throw new InvalidOperationException();
			}

			_time+=Time.deltaTime;
			
			if(_time > _maxTime)
			{
				_time = _maxTime;
			}

			for(var i=0;i<_elements.Count;i++)
			{
				// This is a lerp written out with EaseInBack of the clamped ratio. At ratio 1 each
				// element sits exactly on its _to position.
				_elements[i].transform.position = _from[i] + (_to[i] - _from[i]) * TweenUtils.EaseInBack(_time/_maxTime);
			}

			if(_time >= _maxTime)
			{
				// The highlight is reset only after both elements have arrived, not in Start.
				gameVisualization.boardView.SetDefaultHighlightMode();
				Complete();
			}
		}

		public override void Dispose()
		{
			if(isDisposed) return;

			// Only the list is cleared: the element views belong to the board and are not disposed
			// here.
			_elements.Clear();

			base.Dispose();
		}
	}
}
