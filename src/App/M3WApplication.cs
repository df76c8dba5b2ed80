/*
 * Application root. Initialize registers protobuf bindings, builds static game data for both
 * games, creates the settings, app user and home screen, and sets up three application states. It
 * then picks a social model from the platform setting, creates the DB, lobby and battle mediators,
 * and queues seven init tasks so that login follows the social and DB connections. When the queue
 * finishes, OnInitializationComplete offers to rejoin a battle the user is already in and switches
 * to the home state. Battle callbacks move the state machine between battle and readyToBattle, and
 * Dispose returns to the init state before disposing the screen and mediators.
 */
namespace App
{
	using System.Collections.Generic;
	using App.DB;
	using App.Home;
	using App.InitTasks;
	using App.Users;
	using ClientFramework.App;
	using ClientFramework.Battles;
	using ClientFramework.Battles.Launchers;
	using ClientFramework.Lobby;
	using ClientFramework.Social;
	using ClientFramework.UI.Screens;
	using ClientFramework.UI.Windows;
	using Framework.Common.Collections;
	using Framework.GameCore.Data;
	using UnityEngine;

	public class M3WApplication : ClientApplication
	{
		public AppSettings settings;
		public SocialModelBase socialModel;
		public M3WDBMediator dbMediator;
		public LobbyMediator lobbyMediator;
		public BattleMediator battleMediator;
		public HomeScreen homeScreen;
		public ItemCollection<string, StaticGameDataBase> staticGameDataCollection;

		/// <summary>
		/// Casts the base class singleton, so it only works when the running application is this
		/// class.
		/// </summary>
		public static M3WApplication instance
		{
			get
			{
				return (M3WApplication)ClientApplication.instance;
			}
		}

		protected override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			Framework.Photon.ProtobufBindings.Bind();
			M3WShared.App.ProtobufBindings.Bind();
			Games.ProtobufBindings.Bind();

			// The static data for both the M3W and M3F games is generated in code with
			// CreateFakeData.
			staticGameDataCollection = new ItemCollection<string, StaticGameDataBase>(null);

			StaticGameDataBase staticGameData = Games.M3W.Data.Static.StaticGameData.CreateFakeData();
			staticGameDataCollection.AddItem(staticGameData);

			staticGameData = Games.M3F.Data.Static.StaticGameData.CreateFakeData();
			staticGameDataCollection.AddItem(staticGameData);

			settings = new AppSettings();
			appUser = new M3WAppUser();

			homeScreen = ScreenUIElement.Create<HomeScreen>("App/UI/HomeScreen", true);

			// The init state has no enter or exit actions; readyToBattle shows the home screen,
			// and battle expects the Battle as its parameter.
			stateMachine.Add(M3WApplicationStateId.init, null, null);

			stateMachine.Add(
				M3WApplicationStateId.readyToBattle,
				p =>
			{
				ScreenManager.instance.GotoScreen(homeScreen);
			},
				null);

			stateMachine.Add(M3WApplicationStateId.battle,
				p =>
			{
				// The parameter must be a Battle; both OnBattleStarting methods pass one.
				var battle = (Battle)p;
				ScreenManager.instance.GotoScreen(battle.visualization.screen);
			},
				() =>
			{
			});

			GameObject o = new GameObject("SocialModel");

			// A setting of fb selects the SDK model, fbjs selects the browser JavaScript model,
			// and any other value selects the fake model; unlike the mediators, this object is not
			// parented to the application.
			if (settings.socialPlatform == "fb")
				socialModel = o.AddComponent<App.Social.FBook.FBSocialModel>();
			else if (settings.socialPlatform == "fbjs")
				socialModel = o.AddComponent<App.Social.FBJS.FBJSSocialModel>();
			else
				socialModel = o.AddComponent<App.Social.Fake.FakeSocialModel>();

			o = new GameObject("DBMediator");
			o.transform.SetParent(transform);
			dbMediator = o.AddComponent<M3WDBMediator>();

			o = new GameObject("LobbyMediator");
			o.transform.SetParent(transform);
			lobbyMediator = o.AddComponent<LobbyMediator>();

			o = new GameObject("BattleMediator");
			o.transform.SetParent(transform);
			battleMediator = o.AddComponent<BattleMediator>();
			// The coordinators are keyed by game type; HomeScreen looks them up by these keys and
			// casts them to the concrete types.
			battleMediator.gameCoordinators.Add(Games.M3W.MagicNumbers.gameType, new GameCoordinators.M3WGameCoordinator());
			battleMediator.gameCoordinators.Add(Games.M3F.MagicNumbers.gameType, new GameCoordinators.M3FGameCoordinator());

			_initializationTaskQueue.AddTask(new InitSocialModelTask());
			_initializationTaskQueue.AddTask(new DBConnectionTask());
			_initializationTaskQueue.AddTask(new LoginTask());
			_initializationTaskQueue.AddTask(new GetUserDataTask());
			_initializationTaskQueue.AddTask(new LobbyServerConnectionTask());
			_initializationTaskQueue.AddTask(new BattleServerConnectionTask());
			_initializationTaskQueue.AddTask(new GetCurrentBattlesTask());

			return true;
		}

		private void OnGUI()
		{
			// The build id appears in a 100 by 20 box at the bottom-left, and only in web player
			// builds.
			if (Application.isWebPlayer)
			{
				GUI.Box(new Rect(0f, (Screen.height - 20), 100, 20), "Build: " + settings.buildId);
			}
		}

		protected override void OnInitializationComplete()
		{
			// Only the first of the user's battle lobbies is offered, and the remote launch runs
			// only if the user confirms the message window.
			List<BattleLobbyInfo> userBattleLobbies = lobbyMediator.lobbyInfoCollection.GetUserBattleLobbies();
			if (userBattleLobbies.Count > 0)
			{
				MessageWindow.Create("Битва идет", "Подключиться к битве?", () =>
					{
						string battleLobbyId = userBattleLobbies[0].id;
						GameObject o = new GameObject("pve battle");
						var battle = o.AddComponent<Battle>();

						o = new GameObject("pve battle launcher");
						var battleLauncher = o.AddComponent<RemoteBattleLauncher>();
						battleLauncher.Initialize(battleLobbyId, lobbyMediator, battleMediator, OnBattleStarting, OnBattleComplete);

						battleLauncher.Launch(battle);
					});
			}

			// The home state is entered straight away, even while the rejoin window is still open.
			stateMachine.SetState(M3WApplicationStateId.readyToBattle);
		}

		private void OnBattleStarting(Battle battle)
		{
			stateMachine.SetState(M3WApplicationStateId.battle, battle);
		}

		private void OnBattleComplete(Battle battle)
		{
			if (ClientApplication.instance.isApplicationQuit)
				return;

			stateMachine.SetState(M3WApplicationStateId.readyToBattle);
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			// The state machine returns to init first, leaving the home or battle state before the
			// screens and mediators are disposed.
			stateMachine.SetState(M3WApplicationStateId.init);

			if (homeScreen != null)
			{
				homeScreen.Dispose();
				homeScreen = null;
			}

			if (battleMediator != null)
			{
				battleMediator.Dispose();
				battleMediator = null;
			}

			if (lobbyMediator != null)
			{
				lobbyMediator.Dispose();
				lobbyMediator = null;
			}

			if (dbMediator != null)
			{
				dbMediator.Dispose();
				dbMediator = null;
			}

			staticGameDataCollection.Clear();
			staticGameDataCollection = null;

			base.Dispose();
		}
	}
}
