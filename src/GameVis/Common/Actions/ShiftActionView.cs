using System;
using System.Collections.Generic;
using System.Linq;
using ClientFramework;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using GameVis.Common;
using Games.Common;
using Games.Common.Data;
using Games.Common.Data.Actions;
using UnityEngine;

namespace GameVis.Common.Actions
{
	/// <summary>
	/// Animates elements sliding from one cell to another, for example when they drop into gaps.
	/// Start launches one ShiftElementAnim per shift and re-points each element to its target cell,
	/// and Update completes once none of those animations is still running.
	/// </summary>
	public class ShiftActionView : ActionView
	{
		private List<ShiftElementAnim> _animations = new List<ShiftElementAnim>();

		public ShiftActionView(GameActionData actionData, M3GameVisualization gameVisualization) 
			: base(actionData, gameVisualization)
		{
		}

		public override void Start()
		{
			if(state!=TaskState.Free)
			{
				throw new InvalidOperationException();
			}

			var data = (ShiftActionData)actionData;
			
			foreach(var shiftsData in data.shifts)
			{
				var from = shiftsData.@from;
				var to = shiftsData.to;

				// The distance is the larger of the column and row offsets, so the slide time
				// grows with the cells crossed. For a shift from (2,0) to (2,3), dist is 3 and
				// maxTime is 4 × shiftTimePerCell; the +1 keeps even a zero-length shift above
				// zero time.
				var dist = Math.Max(Math.Abs(from.x-to.x),Math.Abs(from.z-to.z));
				var maxTime = (dist+1) * M3Utils.shiftTimePerCell;

				// The element must be looked up by its old cell before its cellPoint is changed
				// below.
				var element = gameVisualization.boardView.GetElementOnCell(shiftsData.from);
				var aAnim = new ShiftElementAnim(element,gameVisualization.boardView.GetCell(from).transform.position,gameVisualization.boardView.GetCell(to).transform.position,maxTime);
				// Each animation registers its own per-frame update, so the sub-animations move by
				// themselves while this view only polls them.
				aAnim.Start();

				_animations.Add(aAnim);

				// A clone is stored so the view does not share the CellPoint instance with the
				// action data.
				element.cellPoint = shiftsData.to.MakeClone();
			}
			
			base.Start();
		}

		protected override void Update()
		{
			if(state!=TaskState.Running)
			{
				throw new InvalidOperationException();
			}

			// With an empty shift list, nothing is running, so the task completes on its first
			// frame.
			var done = true;

			foreach(var anim in _animations)
			{
				if(anim.state==TaskState.Running)
				{
					done = false;
				}
			}

			if(done)
			{
				Complete();
			}
		}

		public override void Dispose()
		{
			if(isDisposed) return;
			
			// Disposing the animations removes their per-frame hooks; the element views stay with
			// the board.
			foreach(var anim in _animations)
			{
				anim.Dispose();
			}
			_animations.Clear();

			base.Dispose();

		}
		
		
	}
}
