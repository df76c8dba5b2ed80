// Stand-in for Unity's engine (UnityEngine): Object, the base of every engine object, with the statics the game calls
// (Destroy, Instantiate, FindObjectOfType, DontDestroyOnLoad). A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name;

		internal bool destroyed;
		internal bool destroying;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			return o == this || (other == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return _name + " (" + GetType().FullName + ")";
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.DestroyHierarchy();
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogWarning("Destroying the transform component is not allowed");
					return;
				}
				c.gameObject.DestroyComponent(c);
				return;
			}
			// An object that is neither a GameObject nor a Component is marked destroyed at once
			// and compares equal to null straight away. Unity delays the actual destruction until
			// after the current Update loop.
			obj.destroyed = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Scene.AllActive())
			{
				foreach (Component c in go.components)
				{
					T t = c as T;
					Behaviour b = c as Behaviour;
					if (t != null && (b == null || b.enabled))
					{
						return t;
					}
				}
			}
			return null;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// One scene for the program's whole life: nothing is unloaded.
		}

		private static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceRoot == null && sourceComponent != null)
			{
				sourceRoot = sourceComponent.gameObject;
			}
			if (sourceRoot == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			GameObject root = CloneNode(sourceRoot, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
				{
					CopyFields(from, pair.Value, from.GetType(), typeof(Component), map);
				}
			}
			root.name = sourceRoot.name + "(Clone)";
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation;
			}
			root.SetInScene();
			if (root.activeSelf)
			{
				Life.ActivationChanged(root, true);
			}
			return sourceComponent != null ? map[sourceComponent] : root;
		}

		private static GameObject CloneNode(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.activeSelf = source.activeSelf;
			copy.layer = source.layer;
			copy.transform.CopyLocalFrom(source.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)cc).enabledState = b.enabledState;
				}
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneNode(child.gameObject, map);
				childCopy.transform.AttachTo(copy.transform);
			}
			return copy;
		}

		// Copies what Unity would serialize: the public, non-readonly fields of project types, and every field of the
		// engine's own types (except [NonSerialized] ones). References into the copied hierarchy are remapped.
		private static void CopyFields(object from, object to, Type type, Type stopAt, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = type; t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !engineType || !engineType && !f.IsPublic)
					{
						continue;
					}
					object value = f.GetValue(from);
					Object o = value as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped))
					{
						value = mapped;
					}
					// Each value is copied as it is, so an original and its clone share the same
					// List or array object. Unity's serialization gives the clone its own copy.
					// Private fields marked [SerializeField], which Unity copies, are skipped
					// here.
					f.SetValue(to, value);
				}
			}
		}
	}
}
