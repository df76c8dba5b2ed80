/*
 * Root application object that survives scene loads and is reachable through the static instance.
 * Awake runs Initialize once. Initialize loads the JSON settings, creates the state machine and an
 * initialization task queue, wraps a camera and a canvas found in the scene in controllers, and
 * creates the app user. Start then runs the queue, and its completion calls the overridable
 * OnInitializationComplete. The object also runs registered per-frame actions, and
 * OnApplicationQuit tears everything down through Dispose.
 */
using Framework.Common;
using Framework.Common.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ClientFramework.App
{
	public class ClientApplication : BasePumpBehaviour
	{
		public static ClientApplication instance { get; private set; }
		public CameraController cameraController { get; protected set; }
		public CanvasController canvasController { get; protected set; }
		public JsonNode settingsNode { get; protected set; }
		public StateMachine<byte> stateMachine { get; protected set; }
		public AppUser appUser { get; protected set; }
		public bool isApplicationQuit { get; protected set; }
		public MassDisposer massDisposer { get { return _massDisposer; } }
		
		private Dictionary<ActionType, List<Action>> _actions = new Dictionary<ActionType, List<Action>> ();
		protected TaskQueue _initializationTaskQueue;
		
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
			
			instance = this;
			
			Application.runInBackground = true;
			DontDestroyOnLoad (gameObject);
			
			stateMachine = new StateMachine<byte> ();
			
			TextAsset settingsTextAsset = Resources.Load<TextAsset> ("Json/AppSettings");
			// A missing Json/AppSettings resource yields an empty node rather than null, so
			// readers of settingsNode need no null check.
			settingsNode = settingsTextAsset != null ? JsonUtils.Parse (settingsTextAsset.text) : JsonNode.emptyNode;
			
			// The queue is created here but started only in Start, which Unity calls after Awake.
			_initializationTaskQueue = new TaskQueue (TaskQueue.TaskQueueMode.FailOnAnyTask, false);
			_initializationTaskQueue.eventMessenger.AddListener (EventType.TASK_QUEUE_COMPLETE, OnInitializationTaskComplete);
			
			Camera cam = FindObjectOfType<Camera> ();
			if (cam != null)
			{
				cameraController = cam.gameObject.AddComponent<CameraController> ();
			}
			else
			{
				Debug.LogWarning ("No camera found");
			}
			
			Canvas canvas = FindObjectOfType<Canvas> ();
			if (canvas != null)
			{
				canvasController = canvas.gameObject.AddComponent<CanvasController> ();
			}
			else
			{
				Debug.LogWarning ("No canvas found");
			}


			InitAppUser ();
			
			return true;
		}
		
		protected override void Start ()
		{
			_initializationTaskQueue.Start ();
		}
		
		private void OnInitializationTaskComplete (IEvent e)
		{
			OnInitializationComplete ();
		}
		
		protected virtual void OnInitializationComplete ()
		{

		}

		/// <summary>
		/// Subclasses override this to create their own user type; the null check keeps a user that
		/// was set earlier.
		/// </summary>
		protected virtual void InitAppUser ()
		{
			if (appUser == null)
			{
				appUser = new AppUser ();
			}
		}
		
		/// <summary>
		/// Adding the same action twice makes it run twice per frame, and each RemoveAction call
		/// drops only one occurrence.
		/// </summary>
		public void AddAction (Action action, ActionType actionType = ActionType.Update)
		{
			if (!_actions.ContainsKey (actionType))
			{
				_actions.Add (actionType, new List<Action> ());
			}

			_actions [actionType].Add (action);
		}
		
		public void RemoveAction (Action action, ActionType actionType = ActionType.Update)
		{
			if (_actions.ContainsKey (actionType))
			{
				_actions [actionType].Remove (action);
			}
		}
		
		protected override void Update ()
		{
			if (!_actions.ContainsKey (ActionType.Update))
			{
				return;
			}
			
			// Loops over a copy, so an action can add or remove actions without breaking the
			// enumeration. Such changes take effect on the next frame.
			List<Action> actions = new List<Action> (_actions [ActionType.Update]);
			
			foreach (Action action in actions)
			{
				action ();
			}
		}

		protected override void LateUpdate ()
		{
			if (!_actions.ContainsKey (ActionType.LateUpdate))
			{
				return;
			}
			
			List<Action> actions = new List<Action> (_actions [ActionType.LateUpdate]);
			
			foreach (Action action in actions)
			{
				action ();
			}
		}

		protected virtual void OnApplicationQuit ()
		{
			Debug.Log ("OnApplicationQuit");

			isApplicationQuit = true;
			// The flag is set first so code running during disposal can tell a quit from other
			// teardown.
			Dispose ();
		}
		
		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			if (_initializationTaskQueue != null)
			{
				_initializationTaskQueue.Dispose ();
				_initializationTaskQueue = null;
			}
			
			if (stateMachine != null)
			{
				stateMachine.Clear (false);
				stateMachine = null;
			}
			
			if (cameraController != null)
			{
				cameraController.Dispose ();
				cameraController = null;
			}
			
			if (canvasController != null)
			{
				canvasController.Dispose ();
				canvasController = null;
			}
			
			_actions.Clear ();

			base.Dispose ();
			
			// Cleared last, so objects being disposed can still reach instance while the teardown
			// runs.
			instance = null;
		}
	}
}
