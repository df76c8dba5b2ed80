/*
 * Component added to the scene canvas that exposes it and answers mouse hit tests. Disposing
 * removes only this component and leaves the canvas object alive.
 */
using UnityEngine;

namespace ClientFramework.App
{
	public class CanvasController : BasePumpBehaviour
	{
		public Canvas canvas { get; private set; }
		
		protected override void Awake ()
		{
			base.Awake ();
			
			_dontDestroyOnDispose = true;
			
			canvas = GetComponent<Canvas> ();
		}
		
		public bool IsRectTransformUnderMouse (RectTransform rectTransform)
		{
			// A null camera is what RectTransformUtility expects for a Screen Space Overlay
			// canvas.
			return RectTransformUtility.RectangleContainsScreenPoint (rectTransform, Input.mousePosition, null);
		}
		
		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			canvas = null;
			
			base.Dispose ();
		}
	}
}
