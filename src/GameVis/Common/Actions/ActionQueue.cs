using System;
using System.Collections.Generic;
using Framework.Common.Tasks;
using Games.Common.Data.Actions;

namespace GameVis.Common.Actions
{
	/// <summary>
	/// Plays a batch of game actions in order as a task queue, turning each action record into a
	/// view task through M3GameVisualization. The queue is built in FailOnAnyTask mode, and it can
	/// be filled only while idle.
	/// </summary>
	public class ActionQueue : TaskQueue
	{
		public M3GameVisualization gameVisualization{ get; private set; }

		public ActionQueue(M3GameVisualization gameVisualization)
			:base(TaskQueueMode.FailOnAnyTask,false)
		{
			this.gameVisualization = gameVisualization;
		}

		public void HandleActions(List<GameActionData> actionDataList)
		{
			// A queue that is already running or finished cannot take a new batch, so callers must
			// wait until it is Free again.
			if(state!=TaskState.Free)
			{
				throw new InvalidOperationException();
			}

			// An empty batch is refused rather than started, so a queue never starts with no
			// tasks.
			if(actionDataList==null || actionDataList.Count==0)
			{
				throw new InvalidOperationException("actionDataList="+actionDataList);
			}

			foreach(var actionData in actionDataList)
			{
				// Tasks are added in list order, so the action views play in the order the game
				// logic produced the actions.
				AddTask(gameVisualization.CreateActionView(actionData));
			}

			Start();
		}

		public override void Dispose()
		{
			if(isDisposed) return;

			// The visualization is dropped before base.Dispose; the isDisposed guard above makes a
			// second Dispose a no-op.
			gameVisualization = null;

			base.Dispose();
		}
	}
}
