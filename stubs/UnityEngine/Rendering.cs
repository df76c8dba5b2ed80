// Stand-in for Unity's engine (UnityEngine): camera, canvas, renderers, materials, colliders, rays, sprites and text
// assets. No renderer is written: a camera only maps world points to screen points and back (a plain perspective camera).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first enabled camera on an active object in the scene.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Scene.AllActive())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		private float TanHalf
		{
			get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		}

		private static float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = 2f * position.x / Screen.width - 1f;
			float ny = 2f * position.y / Screen.height - 1f;
			Vector3 local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		// Screen pixels (origin bottom left); z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (local.z == 0f)
			{
				return new Vector3(0f, 0f, 0f);
			}
			float nx = local.x / (local.z * TanHalf * Aspect);
			float ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class Renderer : Component
	{
		[NonSerialized]
		private Material _material;

		// Each renderer has its own material, as Unity's `material` gives.
		public Material material
		{
			get
			{
				if (_material == null)
				{
					_material = new Material();
				}
				return _material;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal Material()
		{
		}

		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	// An axis-aligned box of size one around the object's position, scaled by its world scale.
	public class BoxCollider : Component
	{
	}

	public class Sprite : Object
	{
		internal Sprite()
		{
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Scene.AllActive())
			{
				if ((layerMask & (1 << go.layer)) == 0 || go.GetComponent<BoxCollider>() == null)
				{
					continue;
				}
				Vector3 scale = go.transform.lossyScale;
				Vector3 half = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)) * 0.5f;
				Vector3 center = go.transform.position;
				float distance;
				if (HitsBox(ray, center - half, center + half, out distance) && distance <= maxDistance && distance < best)
				{
					best = distance;
					hitInfo.transform = go.transform;
				}
			}
			return hitInfo.transform != null;
		}

		private static bool HitsBox(Ray ray, Vector3 min, Vector3 max, out float distance)
		{
			float near = 0f;
			float far = float.PositiveInfinity;
			distance = 0f;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			distance = near;
			return true;
		}
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}

		// A RectTransform counts as covering the whole screen.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return rect != null && screenPoint.x >= 0f && screenPoint.y >= 0f && screenPoint.x <= Screen.width && screenPoint.y <= Screen.height;
		}
	}
}
