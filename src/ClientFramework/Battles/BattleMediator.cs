/*
 * Owns the battles and the battle server proxy. Initialize creates a child "Server" object whose
 * BattleServerProxy forwards game events back to OnGameEvent. Launchers take ids from
 * GenerateBattleId and register battles with AddBattle, and the mediator follows id changes so its
 * collection stays keyed correctly. gameCoordinators is looked up by game type when launchers
 * build battles.
 */
using ClientFramework.Battles.Launchers;
using Framework.Common;
using Framework.Common.Collections;
using Framework.GameCore;
using Framework.GameCore.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ClientFramework.Battles
{
	public class BattleMediator : BasePumpBehaviour
	{
		public BattleServerProxy server { get; private set; }
		public Dictionary<string, GameCoordinatorBase> gameCoordinators { get; private set; }
		public Battle currentBattle { get; private set; }
		public BattleLauncherBase currentBattleLauncher { get; set; }

		private ItemCollection<string, Battle> _battleCollection;
		private int _nextId = 1;

		protected override void Awake ()
		{
			base.Awake ();

			Initialize ();
		}

		protected override bool Initialize ()
		{
			if (!base.Initialize ())
			{
				return false;
			}
			
			gameCoordinators = new Dictionary<string, GameCoordinatorBase> ();
			_battleCollection = new ItemCollection<string, Battle> ();

			
			GameObject serverGameObject = new GameObject ("Server");
			serverGameObject.transform.SetParent (transform);
			server = serverGameObject.AddComponent<BattleServerProxy> ();
			server.Initialize (this);

			return true;
		}

		public string GenerateBattleId ()
		{
			// Ids are "temp" plus a counter, skipping ids still in use. With _nextId at 1 and
			// "temp1" taken, the result is "temp2" and _nextId ends at 3.
			string battleId = "temp" + _nextId++;
			while (_battleCollection.GetItem (battleId) != null)
			{
				battleId = "temp" + _nextId++;
			}		
			
			return battleId;
		}

		public void AddBattle (Battle battle, bool setCurrent)
		{
			// Throws whenever a current battle exists, even if the new battle would not become
			// current.
			if (currentBattle != null)
			{
				throw new NotImplementedException ("Несколько битв одновременно пока не поддерживаются");
			}

			_battleCollection.AddItem (battle);
			battle.onBattleIdChanged += OnBattleIdChanged;

			if (setCurrent)
			{
				currentBattle = battle;
			}
		}

		private void OnBattleIdChanged (string oldId, string newId)
		{
			// The battle's id has already changed when this runs, so removing by oldId and adding
			// again stores it under the new id.
			Battle battle = _battleCollection.GetItem (oldId);
			_battleCollection.RemoveItem (oldId);
			_battleCollection.AddItem (battle);
		}

		public void RemoveBattle (Battle battle)
		{
			if (currentBattle == battle)
			{
				currentBattle = null;
			}
			
			battle.onBattleIdChanged -= OnBattleIdChanged;
			_battleCollection.RemoveItem (battle.id);
		}

		public void OnGameEvent (GameEventBase gameEvent)
		{
			Debug.Log ("RemoteSimulationCollection.OnGameEvent " + gameEvent);

			Battle battle = _battleCollection.GetItem (gameEvent.roomId);
			if (battle == null)
			{
				// An event for a room with no registered battle is treated as an error rather than
				// ignored.
				throw new InvalidOperationException ();
			}
			battle.simulation.eventMessenger.Raise (gameEvent.MakeClone ());
		}

		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			// Each battle's Dispose fires its completion callback, and the launchers remove the
			// battle there. Any battle still registered afterwards trips the leak check.
			List<string> battles = _battleCollection.GetKeys ();
			foreach (string battleId in battles)
			{
				Battle battle =  _battleCollection.GetItem (battleId);
				battle.Dispose ();
			}
			
			if (_battleCollection.GetKeys ().Count != 0)
			{
				throw new Exception ("leak");
			}
			_battleCollection.Dispose ();
			_battleCollection = null;

			currentBattle = null;

			if (currentBattleLauncher != null)
			{
				currentBattleLauncher.Dispose ();
				currentBattleLauncher = null;
			}

			server.Dispose ();
			server = null;

			base.Dispose ();
		}
	}
}
