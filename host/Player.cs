// The Unity player's part for this game, and no more: builds the scene, runs frames at about 30 a second in real time,
// and carries out the user's commands (click, tap, drag, wait, show, quit). Program.cs and the tests both drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public sealed class Player
	{
		public const int FramesPerSecond = 30;
		private const int DragFrames = 10;

		private readonly Stopwatch _clock = Stopwatch.StartNew();
		private double _nextFrame;

		public bool hasQuit { get; private set; }

		// The scene Unity would load: a camera, a canvas, and the object carrying the game's start behaviour.
		public void Start()
		{
			// the web page that hosted the player: it answers the game's Application.ExternalCall (socialPlatform "fbjs")
			Facebook.FacebookWebPage.Install();
			new GameObject("Main Camera").AddComponent<Camera>();
			GameObject canvas = new GameObject("Canvas");
			canvas.AddComponent<Canvas>();
			canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			new GameObject("App").AddComponent<App.M3WApplication>();
		}

		// Waits for the frame's turn (1/30 s after the previous one), then runs it.
		public void Frame()
		{
			double wait = _nextFrame - _clock.Elapsed.TotalSeconds;
			if (wait > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			_nextFrame = Math.Max(_nextFrame, _clock.Elapsed.TotalSeconds) + 1.0 / FramesPerSecond;
			Engine.Frame();
		}

		// What the player does at exit: OnApplicationQuit, then the scene goes.
		public void Quit()
		{
			if (hasQuit)
			{
				return;
			}
			hasQuit = true;
			Engine.Quit();
		}

		// Carries out one command line and returns what it prints.
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return "";
			}
			try
			{
				switch (words[0])
				{
					case "quit":
						Quit();
						return "";
					case "click":
						return Click(Rest(line));
					case "tap":
						Vector2 at = Point(words, 1);
						Engine.SetMouse(at, true);
						Frame();
						Engine.SetMouse(at, false);
						Frame();
						return "";
					case "drag":
						Drag(Point(words, 1), Point(words, 3));
						return "";
					case "wait":
						int frames = Math.Max(1, (int)Math.Round(Number(words, 1) * FramesPerSecond));
						for (int i = 0; i < frames; i++)
						{
							Frame();
						}
						return "";
					case "show":
						return Show(Rest(line));
					default:
						return "unknown command: " + words[0] + " (commands: click PATH [N], tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, show [PATH], quit)";
				}
			}
			catch (FormatException)
			{
				return "bad numbers in: " + line.Trim();
			}
			catch (IndexOutOfRangeException)
			{
				return "missing arguments in: " + line.Trim();
			}
		}

		private static string Rest(string line)
		{
			string trimmed = line.Trim();
			int space = trimmed.IndexOfAny(new[] { ' ', '\t' });
			return space < 0 ? "" : trimmed.Substring(space + 1).Trim();
		}

		private static float Number(string[] words, int index)
		{
			return float.Parse(words[index], CultureInfo.InvariantCulture);
		}

		private static Vector2 Point(string[] words, int index)
		{
			return new Vector2(Number(words, index), Number(words, index + 1));
		}

		private void Drag(Vector2 from, Vector2 to)
		{
			Engine.SetMouse(from, true);
			Frame();
			for (int i = 1; i <= DragFrames; i++)
			{
				float t = (float)i / DragFrames;
				Engine.SetMouse(new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t), true);
				Frame();
			}
			Engine.SetMouse(to, false);
			Frame();
		}

		// PATH may end with a number N: the Nth of the active buttons at that path (buttons of one name, as a row of skill buttons)
		private string Click(string path)
		{
			int index = 1;
			int space = path.LastIndexOf(' ');
			if (space > 0 && int.TryParse(path.Substring(space + 1), out index))
			{
				path = path.Substring(0, space);
			}
			else
			{
				index = 1;
			}
			foreach (KeyValuePair<string, GameObject> entry in ActiveObjects())
			{
				Button button = entry.Value.GetComponent<Button>();
				if (button == null || !button.isActiveAndEnabled || !EndsWithPath(entry.Key, path) || --index > 0)
				{
					continue;
				}
				if (!button.interactable)
				{
					return "button " + entry.Key + " is not interactable";
				}
				button.onClick.Invoke();
				Frame();
				return "clicked " + entry.Key;
			}
			return "no active button at " + path;
		}

		private string Show(string path)
		{
			var text = new StringBuilder();
			if (path.Length == 0)
			{
				foreach (GameObject root in Engine.sceneRoots)
				{
					if (root.activeSelf)
					{
						ShowTree(root.transform, 0, false, text);
					}
				}
				return text.ToString().TrimEnd('\n');
			}
			foreach (KeyValuePair<string, GameObject> entry in ActiveObjects())
			{
				if (EndsWithPath(entry.Key, path))
				{
					ShowTree(entry.Value.transform, 0, entry.Value.GetComponentInParent<Canvas>() != null, text);
					return text.ToString().TrimEnd('\n');
				}
			}
			return "nothing active at " + path;
		}

		// One line per active object: its name, its Text in quotes, [Button], and outside the canvas the screen point
		// where the main camera sees it.
		private static void ShowTree(Transform t, int depth, bool inCanvas, StringBuilder text)
		{
			GameObject go = t.gameObject;
			inCanvas = inCanvas || go.GetComponent<Canvas>() != null;
			text.Append(new string(' ', depth * 2)).Append(go.name);
			Text label = go.GetComponent<Text>();
			if (label != null)
			{
				text.Append(" \"").Append(label.text).Append('"');
			}
			if (go.GetComponent<Button>() != null)
			{
				text.Append(" [Button]");
			}
			Camera camera = Camera.main;
			if (!inCanvas && camera != null && go.GetComponent<Camera>() == null)
			{
				Vector3 p = camera.WorldToScreenPoint(t.position);
				if (p.z > 0f)
				{
					text.Append(string.Format(CultureInfo.InvariantCulture, " @ ({0:F0}, {1:F0})", p.x, p.y));
				}
			}
			text.Append('\n');
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.gameObject.activeSelf)
				{
					ShowTree(child, depth + 1, inCanvas, text);
				}
			}
		}

		private static bool EndsWithPath(string fullPath, string path)
		{
			return path.Length > 0 && (fullPath == path || fullPath.EndsWith("/" + path, StringComparison.Ordinal));
		}

		// Every active object in the scene with its path from the root ("Canvas/HomeScreen(Clone)/DemoBattles/Training").
		private static List<KeyValuePair<string, GameObject>> ActiveObjects()
		{
			var result = new List<KeyValuePair<string, GameObject>>();
			foreach (GameObject root in Engine.sceneRoots)
			{
				AddActive(root.transform, root.name, result);
			}
			return result;
		}

		private static void AddActive(Transform t, string path, List<KeyValuePair<string, GameObject>> result)
		{
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			result.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				AddActive(child, path + "/" + child.gameObject.name, result);
			}
		}
	}
}
