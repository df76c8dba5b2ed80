/*
 * Home screen that starts battles: one online match against another player through the lobby, and
 * four local battles (training, two prebuilt demo setups and a farm game). Initialize looks up the
 * child UI elements by path and wires each button to a handler. Every handler first refuses to
 * start while the battle mediator still holds a launcher, then creates a Battle and a launcher and
 * passes them OnBattleStarting and OnBattleComplete, which switch the application state machine to
 * the battle screen and back. OnEnable and OnDisable show and hide a hero selection controller,
 * and Dispose removes the button listeners that Initialize added.
 */
namespace App.Home
{
	using ClientFramework.App;
	using ClientFramework.Battles;
	using ClientFramework.Battles.Launchers;
	using ClientFramework.Lobby;
	using ClientFramework.UI.Screens;
	using ClientFramework.UI.Windows;
	using Games.M3W.Data;
	using UnityEngine;
	using UnityEngine.UI;

	public class HomeScreen : ScreenUIElement
	{
		private Text _userNameText;
		private Button _goBattleButton;
		private HeroSelectController _heroSelectController;
		/// <summary>
		/// Created in Initialize; it supplies the mid-game and late-game battle descriptions.
		/// </summary>
		public DemoBattlesConstructor demoBattlesConstructor;

		private Button _trainingButton;
		private Button _midGameButton;
		private Button _lateGameButton;

		private Button _farmButton;

		protected override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			demoBattlesConstructor = new DemoBattlesConstructor();

			// Find paths are relative to this screen's RectTransform; if a child is missing, Find
			// returns null and the GetComponent call throws.
			_userNameText = rectTransform.Find("UserName").GetComponent<Text>();

			_goBattleButton = rectTransform.Find("GoBattleButton").GetComponent<Button>();
			_goBattleButton.onClick.AddListener(OnGoBattleButtonClick);

			_trainingButton = rectTransform.Find("DemoBattles/Training").GetComponent<Button>();
			_trainingButton.onClick.AddListener(OnTrainingButtonClick);

			_midGameButton = rectTransform.Find("DemoBattles/MidGame").GetComponent<Button>();
			_midGameButton.onClick.AddListener(OnMidGameButtonClick);

			_lateGameButton = rectTransform.Find("DemoBattles/LateGame").GetComponent<Button>();
			_lateGameButton.onClick.AddListener(OnLateGameButtonClick);

			_farmButton = rectTransform.Find("DemoBattles/Farm").GetComponent<Button>();
			_farmButton.onClick.AddListener(OnFarmButtonClick);

			// The controller sits on its own new GameObject rather than under the screen, so
			// OnEnable, OnDisable and Dispose toggle and dispose it explicitly.
			GameObject o = new GameObject("HeroSelectController");
			_heroSelectController = o.AddComponent<HeroSelectController>();
			_heroSelectController.Init(this);

			return true;
		}

		private void OnGoBattleButtonClick()
		{
			var battleMediator = M3WApplication.instance.battleMediator;
			var lobbyMediator = M3WApplication.instance.lobbyMediator;

			// Any launcher still held by the battle mediator blocks a new launch, and the user
			// gets a message window instead; every handler below repeats this check.
			if (battleMediator.currentBattleLauncher != null)
			{
				MessageWindow.Create("Ошибка", "Уже есть запущенная битва");
				return;
			}

			// Only the online match needs the lobby mediator to exist and report ready; the local
			// modes skip this check.
			if (lobbyMediator == null || !lobbyMediator.isReady)
			{
				MessageWindow.Create("Ошибка", "Нет подключения к серверу");
				return;
			}

			var o = new GameObject("pvp battle");
			var battle = o.AddComponent<Battle>();

			o = new GameObject("pvp battle launcher");
			var battleLauncher = o.AddComponent<PvpBattleLauncher>();
			// Unlike the local launchers, this one gets the game type and both mediators rather
			// than a prepared battle description.
			battleLauncher.Initialize(Games.M3W.MagicNumbers.gameType, lobbyMediator, battleMediator, OnBattleStarting, OnBattleComplete);

			battleLauncher.Launch(battle);
		}

		private void OnTrainingButtonClick()
		{
			var battleMediator = M3WApplication.instance.battleMediator;

			if (battleMediator.currentBattleLauncher != null)
			{
				MessageWindow.Create("Ошибка", "Уже есть запущенная битва");
				return;
			}

			// The coordinator registered under the M3W game type in M3WApplication.Initialize is
			// cast to its concrete class so it can build a PvE description.
			var gameCoordinator = (App.GameCoordinators.M3WGameCoordinator)battleMediator.gameCoordinators[Games.M3W.MagicNumbers.gameType];

			// The description is then edited in place for training: turn time limit 0, an 8-column
			// by 5-row board, tower health 10, and the training flag on.
			var battleDescription = gameCoordinator.CreatePveBattleDescription();
			(battleDescription.rules as BattleRules).turnTimeLimit = 0;
			(battleDescription.rules as BattleRules).boardColumnCount = 8;
			(battleDescription.rules as BattleRules).boardRowCount = 5;
			(battleDescription.rules as BattleRules).towerHealth = 10;
			(battleDescription.rules as BattleRules).training = true;

			// The battle and its launcher live on two separate GameObjects, and the launcher
			// receives the battle in Launch.
			GameObject o = new GameObject("local battle");
			var battle = o.AddComponent<Battle>();

			o = new GameObject("local battle launcher");
			var battleLauncher = o.AddComponent<LocalBattleLauncher>();
			battleLauncher.Initialize(battleDescription, battleMediator, OnBattleStarting, OnBattleComplete);

			battleLauncher.Launch(battle);
		}

		private void OnMidGameButtonClick()
		{
			var battleMediator = M3WApplication.instance.battleMediator;

			if (battleMediator.currentBattleLauncher != null)
			{
				MessageWindow.Create("Ошибка", "Уже есть запущенная битва");
				return;
			}

			// The mid-game setup comes from the demo constructor rather than from a game
			// coordinator.
			var battleDescription = demoBattlesConstructor.CreateMidGameDescription();

			GameObject o = new GameObject("local battle");
			var battle = o.AddComponent<Battle>();

			o = new GameObject("local battle launcher");
			var battleLauncher = o.AddComponent<LocalBattleLauncher>();
			battleLauncher.Initialize(battleDescription, battleMediator, OnBattleStarting, OnBattleComplete);

			battleLauncher.Launch(battle);
		}

		private void OnLateGameButtonClick()
		{
			var battleMediator = M3WApplication.instance.battleMediator;

			if (battleMediator.currentBattleLauncher != null)
			{
				MessageWindow.Create("Ошибка", "Уже есть запущенная битва");
				return;
			}

			var battleDescription = demoBattlesConstructor.CreateLateGameDescription();

			GameObject o = new GameObject("local battle");
			var battle = o.AddComponent<Battle>();

			o = new GameObject("local battle launcher");
			var battleLauncher = o.AddComponent<LocalBattleLauncher>();
			battleLauncher.Initialize(battleDescription, battleMediator, OnBattleStarting, OnBattleComplete);

			battleLauncher.Launch(battle);
		}

		private void OnFarmButtonClick()
		{
			var battleMediator = M3WApplication.instance.battleMediator;

			if (battleMediator.currentBattleLauncher != null)
			{
				MessageWindow.Create("Ошибка", "Уже есть запущенная битва");
				return;
			}

			// The farm battle uses the M3F game type and its coordinator, and the PvE description
			// is used unchanged.
			var gameCoordinator = (App.GameCoordinators.M3FGameCoordinator)battleMediator.gameCoordinators[Games.M3F.MagicNumbers.gameType];

			var battleDescription = gameCoordinator.CreatePveBattleDescription();

			GameObject o = new GameObject("local battle");
			var battle = o.AddComponent<Battle>();

			o = new GameObject("local battle launcher");
			var battleLauncher = o.AddComponent<LocalBattleLauncher>();
			battleLauncher.Initialize(battleDescription, battleMediator, OnBattleStarting, OnBattleComplete);

			battleLauncher.Launch(battle);
		}

		/// <summary>
		/// The battle state's enter action in M3WApplication takes this Battle as its parameter and
		/// shows its visualization screen.
		/// </summary>
		private void OnBattleStarting(Battle battle)
		{
			M3WApplication.instance.stateMachine.SetState(M3WApplicationStateId.battle, battle);
		}

		private void OnBattleComplete(Battle battle)
		{
			// While the application is quitting, the state machine does not switch back to the
			// home state.
			if (ClientApplication.instance.isApplicationQuit)
				return;

			M3WApplication.instance.stateMachine.SetState(M3WApplicationStateId.readyToBattle);
		}

		protected override void OnEnable()
		{
			// Before Initialize has run, the cached fields are still null, so nothing is
			// refreshed.
			if (!isInitialized)
				return;

			// The user name and hero list are refreshed each time the screen is shown.
			_userNameText.text = ClientApplication.instance.appUser.socialData.screenName;

			if (_heroSelectController != null)
			{
				_heroSelectController.UpdateUserHeroes();
				_heroSelectController.gameObject.SetActive(true);
			}

			// The camera is set to a fixed position (0, 21, -20), tilted 45 degrees about the X
			// axis, with a final argument of 30.
			ClientApplication.instance.cameraController.Setup(new Vector3(0.0f, 21.0f, -20.0f), Quaternion.Euler(45.0f, 0.0f, 0.0f), 30);
		}

		protected override void OnDisable()
		{
			if (!isInitialized)
				return;

			if (_heroSelectController != null)
			{
				_heroSelectController.gameObject.SetActive(false);
				_heroSelectController.Clear();
			}
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			if (_heroSelectController != null)
			{
				_heroSelectController.Dispose();
				_heroSelectController = null;
			}

			_userNameText = null;

			// Dispose expects Initialize to have completed, because the button fields are
			// dereferenced without null checks; each listener is removed before its reference is
			// dropped.
			_goBattleButton.onClick.RemoveListener(OnGoBattleButtonClick);
			_goBattleButton = null;

			_trainingButton.onClick.RemoveListener(OnTrainingButtonClick);
			_trainingButton = null;

			_midGameButton.onClick.RemoveListener(OnMidGameButtonClick);
			_midGameButton = null;

			_lateGameButton.onClick.RemoveListener(OnLateGameButtonClick);
			_lateGameButton = null;

			_farmButton.onClick.RemoveListener(OnFarmButtonClick);
			_farmButton = null;

			base.Dispose();
		}
	}
}
