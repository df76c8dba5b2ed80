/*
 * Base for tasks moving from NotStarted to Running, then to Complete or Failed, and finally to
 * Disposed, announcing completion and failure on their own messenger.
 */
namespace Framework.Common.Tasks
{
	public abstract class TaskBase : ITask
	{
		public EventMessenger eventMessenger { get; private set; }
		public TaskState state { get; protected set; }
		public bool isDisposed { get { return state == TaskState.Disposed; } }

		protected TaskBase()
		{
			eventMessenger = new EventMessenger();
			state = TaskState.NotStarted;
		}

		public virtual void Start()
		{
			state = TaskState.Running;
		}

		// завершить можно только выполняющуюся задачу: анимации вызывают Complete каждый кадр до Dispose
		protected virtual void Complete()
		{
			if (state != TaskState.Running) { return; }

			state = TaskState.Complete;
			// State is set before raising, so listeners already see Complete.
			eventMessenger.Raise(new TaskEvent(TaskEventType.TaskComplete, this));
		}

		public virtual void Fail()
		{
			if (state != TaskState.Running) { return; }

			state = TaskState.Failed;
			eventMessenger.Raise(new TaskEvent(TaskEventType.TaskFailed, this));
		}

		public virtual void Dispose()
		{
			// Repeated calls do nothing; clearing the messenger means no later listener is told
			// anything.
			if (isDisposed) { return; }

			state = TaskState.Disposed;
			eventMessenger.Dispose();
		}
	}
}
