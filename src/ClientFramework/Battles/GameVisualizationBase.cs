/*
 * Base for a battle's view. It exposes its screen and an event messenger created in Awake, and
 * Battle listens on that messenger for GameEvent.FINISH.
 */
using Framework.Common;
using ClientFramework.UI.Screens;
using UnityEngine;
using ClientFramework.UI;

namespace ClientFramework.Battles
{
	public abstract class GameVisualizationBase : BasePumpBehaviour
	{
		public EventMessenger eventMessenger { get; private set; }
		public abstract ScreenUIElement screen { get; }

		protected GameVisualizationBase ()
		{
		}

		protected override void Awake ()
		{
			base.Awake ();
			
			eventMessenger = new EventMessenger ();
		}

		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			// The messenger is disposed only after base.Dispose, so it is still usable during that
			// call.
			base.Dispose ();
			
			if (eventMessenger != null)
			{
				eventMessenger.Dispose ();
				eventMessenger = null;
			}
		}

	}
}
