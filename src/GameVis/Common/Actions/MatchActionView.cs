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
	/// Animates matched elements shrinking away and adds the match scores to the player. Start
	/// moves the matched views out of the board into this action, Update scales them down over
	/// M3Utils.matchTime, and Finish completes the task. Fields and Finish are protected and
	/// virtual so subclasses can extend the ending.
	/// </summary>
	public class MatchActionView : ActionView
	{
		protected float _time = 0f;
		protected float _maxTime = M3Utils.matchTime;

		protected List<ElementView> _elements = new List<ElementView>();

		public MatchActionView(GameActionData actionData, M3GameVisualization gameVisualization) 
			: base(actionData, gameVisualization)
		{
		}

		public override void Start()
		{
			if(state!=TaskState.Free)
			{
				throw new InvalidOperationException();
			}

			var data = (MatchActionData)actionData;

			// All lines in one match action are credited to a single player, taken from
			// data.playerId.
			var playerView = gameVisualization.playerViewCollection.GetPlayer(data.playerId);

			foreach(var lineData in data.matches)
			{
				// Scores are added line by line onto the player's current score, so two lines
				// worth 30 and 50 raise a score of 100 to 180.
				playerView.SetScore(playerView.score+lineData.score);
				foreach(var cellPoint in lineData.matches)
				{
					var elementView = gameVisualization.boardView.GetElementOnCell(cellPoint);
					
					// A cell shared by two crossing lines is reached twice. The first visit has
					// already removed its element from the board, so the second lookup returns
					// null and the element is neither counted nor animated twice.
					if(elementView==null) continue;

					// Removing the view from the board's list makes its cell read as empty for
					// lookups and for the highlight below, and hands ownership to this action,
					// which disposes it.
					gameVisualization.boardView.elements.Remove(elementView);
					_elements.Add(elementView);
				}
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

			if(_time > _maxTime)
			{
				_time = _maxTime;
			}

			foreach(var elementView in _elements)
			{
				// The scale runs from 1 down to 0 as the ratio goes from 0 to 1, the reverse of
				// the fill animation.
				elementView.transform.localScale = Vector3.one * (1f - TweenUtils.EaseInBack(_time/_maxTime));
			}

			if(_time >= _maxTime)
			{
				Finish();
			}
		}

		/// <summary>
		/// This hook is called once the shrink reaches full time. Overrides can add work here
		/// before completing.
		/// </summary>
		protected virtual void Finish()
		{
			Complete();
		}

		public override void Dispose()
		{
			if(isDisposed) return;

			// These views were taken off the board in Start, so this action is the only place that
			// disposes them.
			foreach(var e in _elements)
			{
				e.Dispose();
			}
			_elements.Clear();

			base.Dispose();

		}
	}
}
