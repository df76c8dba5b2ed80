// Stand-in for Unity's engine (UnityEngine): GameObject, with name, active state, layer and components.
// Objects made with `new GameObject` are in the scene; prefabs (Resources.Load) are not, until Instantiate copies them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool _sceneFlag;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			activeSelf = true;
			// Every object gets a RectTransform in this stub, where Unity gives a plain Transform
			// to objects outside the UI.
			transform = new RectTransform();
			Attach(transform);
			_sceneFlag = inScene;
			if (inScene)
			{
				Scene.roots.Add(this);
			}
		}

		public Transform transform { get; private set; }

		/// <summary>
		/// Any value is kept here, while Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get
			{
				return activeSelf && !destroyed && (transform.parentNode == null || transform.parentNode.gameObject.activeInHierarchy);
			}
		}

		// In the scene (not a prefab, not destroyed): the scene-ness of the root decides.
		internal bool inScene
		{
			get
			{
				Transform t = transform;
				while (t.parentNode != null)
				{
					t = t.parentNode;
				}
				return !destroyed && t.gameObject._sceneFlag;
			}
		}

		internal void SetInScene()
		{
			_sceneFlag = true;
			if (transform.parentNode == null && !Scene.roots.Contains(this))
			{
				Scene.roots.Add(this);
			}
			SetSceneFlag(true);
		}

		internal void SetSceneFlag(bool value)
		{
			_sceneFlag = value;
			foreach (Transform child in transform.children)
			{
				child.gameObject.SetSceneFlag(value);
			}
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		// The first active object in the scene with that name, or null.
		public static GameObject Find(string name)
		{
			// Names are compared whole here, while Unity reads a name containing slashes as a
			// path.
			foreach (GameObject go in Scene.AllActive())
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && inScene && activeInHierarchy)
			{
				Life.Awake(mb);
				Life.Enable(mb);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched too, while Unity's GetComponentInParent without
			// includeInactive skips inactive objects.
			for (Transform t = transform; t != null; t = t.parentNode)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelf = value;
			if (inScene && was != activeInHierarchy)
			{
				Life.ActivationChanged(this, value);
			}
		}

		// Calls the method of that name (public or not) on every MonoBehaviour of this object, as the web page's calls do.
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
				{
					continue;
				}
				// A missing receiver is silent here, while Unity's default SendMessage logs an
				// error.
				MethodInfo m = Life.FindMethod(c.GetType(), methodName, 1);
				if (m != null)
				{
					Life.Invoke(c, m, new object[] { value });
				}
			}
		}

		internal void DestroyHierarchy()
		{
			if (destroying || destroyed)
			{
				return;
			}
			var nodes = new List<GameObject>();
			Collect(nodes);
			foreach (GameObject go in nodes)
			{
				go.destroying = true;
			}
			if (inScene)
			{
				foreach (GameObject go in nodes)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c is MonoBehaviour)
						{
							Life.Disable((MonoBehaviour)c);
						}
					}
				}
				foreach (GameObject go in nodes)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c is MonoBehaviour)
						{
							Life.DestroyMessage((MonoBehaviour)c);
						}
					}
				}
			}
			transform.AttachTo(null);
			Scene.roots.Remove(this);
			foreach (GameObject go in nodes)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
		}

		internal void DestroyComponent(Component c)
		{
			if (destroying || destroyed || c.destroying || c.destroyed)
			{
				return;
			}
			c.destroying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && inScene)
			{
				Life.Disable(mb);
				Life.DestroyMessage(mb);
			}
			components.Remove(c);
			c.destroyed = true;
		}

		private void Collect(List<GameObject> nodes)
		{
			nodes.Add(this);
			foreach (Transform child in transform.children)
			{
				child.gameObject.Collect(nodes);
			}
		}
	}
}
