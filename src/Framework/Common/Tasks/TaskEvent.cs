/*
 * Event a task raises on completion or failure, holding the task and its TaskEventType as an int.
 */
namespace Framework.Common.Tasks
{
	public class TaskEvent : IEvent
	{
		public int eventType { get; private set; }
		public ITask task { get; private set; }

		public TaskEvent(TaskEventType eventType, ITask task)
		{
			this.eventType = (int)eventType;
			this.task = task;
		}
	}
}
