/*
 * Task that runs queued tasks one at a time: each starts only after the previous one completed and
 * was disposed. The queue completes when none are left and fails on a failing task.
 */
using System.Collections.Generic;

namespace Framework.Common.Tasks
{
	/// <summary>
	/// Выполняет задачи по очереди; выполненная задача сразу удаляется
	/// </summary>
	public class TaskQueue : TaskBase
	{
		public enum TaskQueueMode
		{
			FailOnAnyTask
		}

		private TaskQueueMode _mode;
		private bool _disposeOnComplete;
		private Queue<ITask> _tasks = new Queue<ITask>();
		private ITask _currentTask;

		public TaskQueue(TaskQueueMode mode, bool disposeOnComplete)
		{
			_mode = mode;
			_disposeOnComplete = disposeOnComplete;
		}

		public void AddTask(ITask task)
		{
			_tasks.Enqueue(task);
		}

		public override void Start()
		{
			base.Start();
			StartNextTask();
		}

		private void StartNextTask()
		{
			if (_tasks.Count == 0)
			{
				// Complete must precede Dispose: disposing first sets state to Disposed, so
				// Complete would return early and no listener would hear of it. An empty queue
				// completes straight from Start.
				Complete();
				if (_disposeOnComplete) { Dispose(); }
				return;
			}

			_currentTask = _tasks.Dequeue();
			// Listeners go on before Start, so a task that completes inside its own Start is still
			// caught; such tasks chain recursively through OnTaskComplete.
			_currentTask.eventMessenger.AddListener((int)TaskEventType.TaskComplete, OnTaskComplete);
			_currentTask.eventMessenger.AddListener((int)TaskEventType.TaskFailed, OnTaskFailed);
			_currentTask.Start();
		}

		private void ReleaseCurrentTask()
		{
			_currentTask.eventMessenger.RemoveListener((int)TaskEventType.TaskComplete, OnTaskComplete);
			_currentTask.eventMessenger.RemoveListener((int)TaskEventType.TaskFailed, OnTaskFailed);
			_currentTask.Dispose();
			_currentTask = null;
		}

		private void OnTaskComplete(IEvent @event)
		{
			ReleaseCurrentTask();
			StartNextTask();
		}

		private void OnTaskFailed(IEvent @event)
		{
			if (_mode == TaskQueueMode.FailOnAnyTask)
			{
				ReleaseCurrentTask();
				// Tasks still queued are not started; they are disposed only when the queue itself
				// is disposed.
				Fail();
			}
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			if (_currentTask != null) { ReleaseCurrentTask(); }
			while (_tasks.Count > 0) { _tasks.Dequeue().Dispose(); }

			base.Dispose();
		}
	}
}
