// Stand-in for Unity's engine (UnityEngine): the static services the game calls: Time, Input, Screen, Application,
// Debug and GUI. Nothing is drawn; the host sets the mouse for each frame (Engine.SetMouse).
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		// Unity's Time.maximumDeltaTime: a long pause counts as a third of a second.
		private const float MaximumDeltaTime = 1f / 3f;
		private static readonly Stopwatch _clock = Stopwatch.StartNew();
		private static double _lastFrame = -1;

		// Real time since the previous frame.
		public static float deltaTime { get; private set; }

		internal static void NextFrame()
		{
			double now = _clock.Elapsed.TotalSeconds;
			deltaTime = _lastFrame < 0 ? 1f / 30f : (float)Math.Min(now - _lastFrame, MaximumDeltaTime);
			_lastFrame = now;
		}
	}

	public static class Input
	{
		internal static Vector2 hostPosition;
		internal static bool hostButton;
		private static bool _held;
		private static bool _heldBefore;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && _held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _held && !_heldBefore;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !_held && _heldBefore;
		}

		internal static void NextFrame()
		{
			_heldBefore = _held;
			_held = hostButton;
			mousePosition = hostPosition;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}
	}

	public static class Application
	{
		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static bool runInBackground { get; set; }

		// The web page that hosted the player is not there: a stand-in of it may answer the calls here
		// (typically by GameObject.SendMessage). Unset, the calls are logged.
		public static Action<string, object[]> externalCallHandler;

		public static void ExternalCall(string functionName, params object[] args)
		{
			if (externalCallHandler != null)
			{
				externalCallHandler(functionName, args);
			}
			else
			{
				Debug.Log("Application.ExternalCall(" + functionName + ", " + string.Join(", ", args) + "): no web page");
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}
	}

	public static class GUI
	{
		public static void Box(Rect position, string text)
		{
			// Nothing is drawn.
		}
	}
}
