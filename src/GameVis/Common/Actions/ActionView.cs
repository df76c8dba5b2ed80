using ClientFramework.App;
using Framework.Common.Tasks;
using Games.Common.Data.Actions;

namespace GameVis.Common.Actions
{
	/// <summary>
	/// Base for one animated step of a game action: a task that holds its action record and the
	/// visualization, and ticks once per frame while started. Subclasses prepare the board in
	/// Start, animate in Update and call Complete when finished.
	/// </summary>
	public abstract class ActionView : TaskBase
	{
		public M3GameVisualization gameVisualization{ get; private set; }
		public GameActionData actionData{ get; private set; }

		protected ActionView(GameActionData actionData, M3GameVisualization gameVisualization)
		{
			this.gameVisualization = gameVisualization;
			this.actionData = actionData;
		}

		public override void Start()
		{
			base.Start();
			// Update is hooked to the application's per-frame actions only after base.Start, so
			// the task is already started when the first tick arrives; Dispose removes the hook.
			ClientApplication.instance.AddAction(Update,ActionType.Update);
		}

		protected virtual void Update()
		{
		}

		public override void Dispose()
		{
			if(isDisposed) return;
			ClientApplication.instance.RemoveAction(Update,ActionType.Update);
			actionData = null;
			gameVisualization = null;
			base.Dispose();
		}
	}
}
