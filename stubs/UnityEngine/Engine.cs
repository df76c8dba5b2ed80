// Stand-in for Unity's engine (UnityEngine): the player loop. `Engine` is the small public API for the host
// (the program that plays the Unity player's part): run a frame, set the mouse for the next frames, list the scene, quit.
// `Scene` and `Life` are the engine's inside: the scene's roots and the calls of the behaviours' messages.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	// For the host.
	public static class Engine
	{
		// Runs one frame: Start (once, before the first Update) on behaviours that have not started, then Update,
		// LateUpdate and OnGUI on every enabled behaviour of every active object in the scene.
		public static void Frame()
		{
			Time.NextFrame();
			Input.NextFrame();
			List<MonoBehaviour> behaviours = Scene.ActiveBehaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started && Life.IsLive(b))
				{
					b.started = true;
					Life.Call(b, "Start");
				}
			}
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
			{
				foreach (MonoBehaviour b in behaviours)
				{
					if (b.started && Life.IsLive(b))
					{
						Life.Call(b, message);
					}
				}
			}
		}

		// The mouse as the next frames see it (screen pixels, origin bottom left; button 0 held or not).
		public static void SetMouse(Vector2 position, bool buttonHeld)
		{
			Input.hostPosition = position;
			Input.hostButton = buttonHeld;
		}

		// The scene's root objects, in order of creation.
		public static IReadOnlyList<GameObject> sceneRoots
		{
			get { return Scene.roots.ToArray(); }
		}

		// What the player does at exit: OnApplicationQuit on every behaviour of the active objects, then the scene is destroyed.
		public static void Quit()
		{
			foreach (MonoBehaviour b in Scene.ActiveBehaviours())
			{
				if (!b.destroyed)
				{
					Life.Call(b, "OnApplicationQuit");
				}
			}
			foreach (GameObject root in Scene.roots.ToArray())
			{
				Object.Destroy(root);
			}
		}
	}

	internal static class Scene
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();

		internal static IEnumerable<GameObject> AllActive()
		{
			var result = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
			{
				AddActive(root, result);
			}
			return result;
		}

		private static void AddActive(GameObject go, List<GameObject> result)
		{
			if (!go.activeSelf || go.destroyed)
			{
				return;
			}
			result.Add(go);
			foreach (Transform child in go.transform.children)
			{
				AddActive(child.gameObject, result);
			}
		}

		internal static List<MonoBehaviour> ActiveBehaviours()
		{
			var result = new List<MonoBehaviour>();
			foreach (GameObject go in AllActive())
			{
				foreach (Component c in go.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null)
					{
						result.Add(b);
					}
				}
			}
			return result;
		}
	}

	internal static class Life
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static bool IsLive(MonoBehaviour b)
		{
			return b.awoken && !b.destroyed && b.isActiveAndEnabled && b.gameObject.inScene;
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed)
			{
				return;
			}
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (!b.awoken || b.onEnableCalled || b.destroyed || !b.enabledState || !b.gameObject.activeInHierarchy || !b.gameObject.inScene)
			{
				return;
			}
			b.onEnableCalled = true;
			Call(b, "OnEnable");
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (!b.onEnableCalled)
			{
				return;
			}
			b.onEnableCalled = false;
			Call(b, "OnDisable");
		}

		internal static void DestroyMessage(MonoBehaviour b)
		{
			if (b.awoken)
			{
				Call(b, "OnDestroy");
			}
		}

		// The active state of go in the hierarchy changed: Awake (the first time) and OnEnable, or OnDisable, through its subtree.
		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					if (active)
					{
						Awake(b);
						Enable(b);
					}
					else
					{
						Disable(b);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActivationChanged(child.gameObject, active);
				}
			}
		}

		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m != null)
			{
				Invoke(b, m, null);
			}
		}

		// The most derived instance method of that name and parameter count, public or not, inherited or not.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			MethodInfo found;
			lock (_methods)
			{
				if (_methods.TryGetValue(key, out found))
				{
					return found;
				}
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
						{
							found = m;
							break;
						}
					}
				}
				_methods[key] = found;
			}
			return found;
		}

		// As in Unity, an exception in a message is logged and the frame goes on.
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
