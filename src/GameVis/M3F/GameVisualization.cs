/*
 * Sets up this game mode's visualization: it stores the simulation and static data, creates the
 * mode's settings, table object and camera placement, then runs the inherited setup. Overrides
 * supply this mode's board view, player views and app player controller, and Dispose destroys the
 * table and drops the data and settings.
 */
using ClientFramework.App;
using Framework.GameCore;
using Games.Common;
using Games.Common.Data;
using Games.M3F.Data.Static;
using GameVis.Common;
using UnityEngine;

namespace GameVis.M3F {
	public class GameVisualization : M3GameVisualization {
		public StaticGameData staticGameData;
		private GameObject _tableGO;

		/// <summary>
		/// Returns null until the two-argument Initialize has created the settings.
		/// </summary>
		public override M3VisSettings settings {
			get { return m3fSettings; }
		}

		public VisSettings m3fSettings { get; private set; }

		public void Initialize(IGameSimulation simulation, Games.M3F.Data.Static.StaticGameData staticGameData) {
			if( isInitialized ) {
				throw new System.InvalidOperationException();
			}

			// Settings and static data are assigned before the inherited Initialize runs; the
			// camera setup reads the settings here and BoardView reads staticGameData when it
			// makes chips.
			m3fSettings = new VisSettings();

			this.staticGameData = staticGameData;
			
			_gameSimulation = simulation;

			var prefab = PrefabCache.Instance.GetPrefab("M3F/Table");
			_tableGO = Instantiate(prefab);

			ClientApplication.instance.cameraController.Setup(m3fSettings.cameraPosition, m3fSettings.cameraRotation, m3fSettings.cameraFov);

			Initialize();
		}

		protected override void CreateBoardView() {
			var boardViewGO = new GameObject("BoardView");
			boardView = boardViewGO.AddComponent<BoardView>();
		}

		public override M3PlayerView CreatePlayerView(M3PlayerData playerData) {
			var playerGO = new GameObject("Player " + playerData.id);
			var playerView = playerGO.AddComponent<PlayerView>();
			playerView.Init(playerData, this);
			return playerView;
		}

		protected override void CreateAppPlayerController() {
			var apcGO = new GameObject("AppPlayerController");
			apcGO.transform.SetParent(transform);
			appPlayerController = apcGO.AddComponent<AppPlayerController>();
			appPlayerController.Initialize(this);
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			if( _tableGO != null ) {
				Destroy(_tableGO);
				_tableGO = null;
			}

			staticGameData = null;

			m3fSettings = null;

			base.Dispose();
		}
	}
}
