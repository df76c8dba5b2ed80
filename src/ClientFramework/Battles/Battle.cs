/*
 * A single battle, keyed by id in the mediator's collection. StartBattle adopts the simulation's
 * battleId and reports the change through onBattleIdChanged. It then stores the simulation and
 * visualization, fires onBattleStarting and starts the simulation, which Update advances each
 * frame. The visualization's FINISH event disposes the battle, firing onBattleComplete once before
 * both parts are disposed.
 */
using ClientFramework.Battles.Launchers;
using Framework.Common;
using Framework.GameCore;
using System;

namespace ClientFramework.Battles
{
	public class Battle : BasePumpBehaviour, IHaveID<string>
	{
		public string id { get; private set; }
		public IGameSimulation simulation { get; private set; }
		public GameVisualizationBase visualization { get; private set; }

		public Action<Battle> onBattleStarting;
		public Action<string, string> onBattleIdChanged;
		public Action<Battle> onBattleComplete;

		public void Initialize (string battleId, BattleLauncherBase battleLauncher)
		{
			id = battleId;
		}

		public void StartBattle (IGameSimulation simulation, GameVisualizationBase visualization)
		{
			// Renaming comes first so the mediator can re-key the battle, for example from "temp1"
			// to the simulation's id.
			if (id != simulation.battleId)
			{
				string oldId = id;
				id = simulation.battleId;
				if (onBattleIdChanged != null)
				{
					onBattleIdChanged (oldId, id);
				}
			}

			this.simulation = simulation;
			this.visualization = visualization;

			if (onBattleStarting != null)
			{
				onBattleStarting (this);
			}

			visualization.eventMessenger.AddListener (GameEvent.FINISH, OnGameFinished);

			simulation.Start ();
		}

		private void OnGameFinished (IEvent e)
		{
			Dispose ();
		}

		protected override void Update ()
		{
			if (simulation != null)
			{
				simulation.Update ();
			}
		}
		
		private void CallCompleteCallback ()
		{
			if (onBattleComplete != null)
			{
				onBattleComplete (this);
				onBattleComplete = null;
			}
		}
		
		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			// Set before the callback, so a launcher that disposes this battle from inside
			// onBattleComplete hits the early return.
			isDisposed = true;
			
			CallCompleteCallback ();
			
			if (visualization != null)
			{
				visualization.eventMessenger.RemoveListener (GameEvent.FINISH, OnGameFinished);
				visualization.Dispose ();
				visualization = null;
			}

			if (simulation != null)
			{
				simulation.Dispose ();
				simulation = null;
			}
			// Cleared again because base.Dispose returns early when isDisposed is set;
			// base.Dispose then sets the flag itself.
			isDisposed = false;

			base.Dispose ();
		}
	}
}
