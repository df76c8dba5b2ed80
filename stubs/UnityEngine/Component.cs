// Stand-in for Unity's engine (UnityEngine): Component, Behaviour, MonoBehaviour, Transform and RectTransform.
// Transforms form a real parent/child hierarchy; world position, rotation and scale follow the parent.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value)
				{
					return;
				}
				enabledState = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
				{
					if (value)
					{
						Life.Enable(mb);
					}
					else
					{
						Life.Disable(mb);
					}
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return !destroyed && enabledState && owner.activeInHierarchy; }
		}
	}

	// Unity calls its messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
	// OnApplicationQuit) by name, whatever their access: see Life.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnableCalled;
	}

	public class Transform : Component
	{
		/// <summary>
		/// These are internal fields in this stub, while Unity's localPosition and localRotation
		/// are public properties, so game code here can only reach position and rotation.
		/// </summary>
		internal Vector3 localPosition = Vector3.zero;
		internal Quaternion localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;
		internal Transform parentNode;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get
			{
				if (parentNode == null)
				{
					return localPosition;
				}
				return parentNode.position + parentNode.rotation * Vector3.Scale(parentNode.lossyScale, localPosition);
			}
			set
			{
				if (parentNode == null)
				{
					localPosition = value;
					return;
				}
				Vector3 local = Quaternion.Inverse(parentNode.rotation) * (value - parentNode.position);
				localPosition = Divide(local, parentNode.lossyScale);
			}
		}

		public Quaternion rotation
		{
			get { return parentNode == null ? localRotation : parentNode.rotation * localRotation; }
			set { localRotation = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		/// <summary>
		/// Internal in this stub; Unity's lossyScale is a public read-only property.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentNode == null ? _localScale : Vector3.Scale(parentNode.lossyScale, _localScale); }
		}

		// For the host: the hierarchy.
		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (Transform t = parent; t != null; t = t.parentNode)
			{
				if (t == this)
				{
					Debug.LogError("Cannot parent a transform under itself: " + gameObject.name);
					return;
				}
			}
			GameObject go = gameObject;
			bool wasActive = go.inScene && go.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			AttachTo(parent);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				_localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
			}
			bool nowActive = go.inScene && go.activeInHierarchy;
			if (wasActive != nowActive)
			{
				Life.ActivationChanged(go, nowActive);
			}
		}

		internal void AttachTo(Transform parent)
		{
			if (parentNode != null)
			{
				parentNode.children.Remove(this);
			}
			else
			{
				Scene.roots.Remove(gameObject);
			}
			parentNode = parent;
			if (parent != null)
			{
				parent.children.Add(this);
				gameObject.SetSceneFlag(parent.gameObject.inScene);
			}
			else if (gameObject.inScene)
			{
				Scene.roots.Add(gameObject);
			}
		}

		internal void CopyLocalFrom(Transform source)
		{
			localPosition = source.localPosition;
			localRotation = source.localRotation;
			_localScale = source._localScale;
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}
	}

	/// <summary>
	/// Adds nothing to Transform, unlike Unity's RectTransform, which has anchors, pivot, sizeDelta
	/// and rect.
	/// </summary>
	public class RectTransform : Transform
	{
	}
}
