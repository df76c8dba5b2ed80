/*
 * Component added to the scene camera that keeps a reference to it and lets callers place it.
 * Because _dontDestroyOnDispose is set, disposing removes only this component.
 */
using UnityEngine;

namespace ClientFramework.App
{
	public class CameraController : BasePumpBehaviour
	{
		public new Camera camera { get; private set; }

		protected override void Awake ()
		{
			base.Awake ();
			
			_dontDestroyOnDispose = true;

			camera = GetComponent<Camera> ();
		}

		public void Setup (Vector3 pos, Quaternion rotation, float fov)
		{
			// Does nothing when the object carrying this component has no Camera.
			if (camera == null)
			{
				return;
			}

			camera.transform.position = pos;
			camera.transform.rotation = rotation;
			camera.fieldOfView = fov;
		}
		
		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			camera = null;
			
			base.Dispose ();
		}

	}
}
