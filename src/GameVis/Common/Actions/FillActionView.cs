using System;
using System.Collections.Generic;
using ClientFramework;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using GameVis.Common;
using GameVis.Common.Actions;
using Games.Common;
using Games.Common.Data;
using Games.Common.Data.Actions;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.Common.Actions
{
	/// <summary>
	/// Animates new elements appearing in their cells after a fill. Start creates one view per
	/// filled cell at zero scale and adds it to the board; Update then grows all of them together
	/// and completes the task when the fill time is reached.
	/// </summary>
	public class FillActionView : ActionView
	{
		private float _time = 0f;
		/// <summary>
		/// Shared duration taken from M3Utils.fillTime; progress is _time/_maxTime, from 0 to 1.
		/// </summary>
		private float _maxTime = M3Utils.fillTime;

		/// <summary>
		/// Holds the views this action grows. The board's elements list also holds them, and that
		/// list is where the board disposes them.
		/// </summary>
		private List<ElementView> _elements = new List<ElementView>();

		public FillActionView(GameActionData actionData, M3GameVisualization gameVisualization) 
			: base(actionData, gameVisualization)
		{
		}

		public override void Start()
		{
			// Setup runs before base.Start, so the Free check stops the elements from being
			// created a second time.
			if(state!=TaskState.Free)
			{
				throw new InvalidOperationException();
			}

			var data = (FillActionData)actionData;

			foreach(var pair in data.elements)
			{
				var cellPoint = pair.Key;
				var elementData = pair.Value;

				var elementView = gameVisualization.boardView.CreateElementView(elementData,cellPoint);
				elementView.transform.localScale = Vector3.zero;
				// The view joins the board's list right away, so GetElementOnCell and the
				// highlight below already count its cell as occupied while it is still invisible.
				gameVisualization.boardView.elements.Add(elementView);

				_elements.Add(elementView);
			}

			gameVisualization.boardView.SetDefaultHighlightMode();
			
			base.Start();
		}

		protected override void Update()
		{
			if(state!=TaskState.Running)
			{
				throw new InvalidOperationException();
			}

			_time += Time.deltaTime;
			// Clamping lets the final frame land exactly on scale EaseOutBack(1). For example,
			// with _maxTime 0.3 and two 0.2 s frames, _time becomes 0.4, is clamped to 0.3, the
			// ratio is 1 and the task completes.
			if(_time > _maxTime)
			{
				_time = _maxTime;
			}

			foreach(var elementView in _elements)
			{
				elementView.transform.localScale = Vector3.one * TweenUtils.EaseOutBack(_time/_maxTime);
			}

			if(_time >= _maxTime)
			{
				Complete();
			}
		}

		public override void Dispose()
		{
			if(isDisposed) return;

			// The list is only cleared and the views are not disposed, because they now belong to
			// the board.
			_elements.Clear();

			base.Dispose();

		}
	}
}
