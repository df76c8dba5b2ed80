/*
 * Stands for the local player's input. It stores the visualization and the local M3PlayerView, and
 * owns a child M3DefaultPlayerHandler that is activated and deactivated along with the controller
 * through OnEnable and OnDisable. Initialize leaves the controller inactive, so input stays off
 * until the visualization activates it.
 */
using ClientFramework;
using ClientFramework.Battles;
using UnityEngine;

namespace GameVis.Common.PlayerControls
{
	public class M3AppPlayerController : BasePumpBehaviour
	{
		public M3GameVisualization gameVisualization { get; private set; }

		public M3PlayerView player { get; private set; }


		protected M3DefaultPlayerHandler _defaultPlayerHandler;

		public void Initialize(M3GameVisualization gameVisualization)
		{
			this.gameVisualization = gameVisualization;

			// Deactivating before the handler exists means OnDisable finds a null handler, which
			// its guard skips.
			gameObject.SetActive(false);

			Initialize();

			_defaultPlayerHandler = CreateDefaultPlayerHandler();
		}

		public virtual void InitPlayer(M3PlayerView player)
		{
			this.player = player;
		}

		public virtual void OnRoundFinished()
		{
		}

		protected virtual M3DefaultPlayerHandler CreateDefaultPlayerHandler()
		{
			var go = new GameObject("DefaultPlayerHandler");
			go.transform.SetParent(transform);
			var playerHandler = go.AddComponent<M3DefaultPlayerHandler>();
			playerHandler.Initialize(this);
			return playerHandler;
		}

		protected override void OnEnable()
		{
			if (_defaultPlayerHandler != null)
			{
				_defaultPlayerHandler.gameObject.SetActive(true);
			}
		}

		protected override void OnDisable()
		{
			if (_defaultPlayerHandler != null)
			{
				_defaultPlayerHandler.gameObject.SetActive(false);
			}
		}

		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			if (_defaultPlayerHandler != null)
			{
				_defaultPlayerHandler.Dispose();
				_defaultPlayerHandler = null;
			}

			gameVisualization = null;


			base.Dispose();
		}
	}
}
