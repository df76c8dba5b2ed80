/*
 * Task that completes once the given number of seconds of frame time has passed, counting with an
 * update callback registered on Start and removed on Dispose.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using UnityEngine;

namespace GameVis.Common.Actions
{
	public class WaitTask : TaskBase
	{
		private float _time;
		private float _maxTime;

		public WaitTask(float time)
			: base()
		{
			_maxTime = time;

			_time = 0.0f;
		}

		public override void Start()
		{
			base.Start();

			ClientApplication.instance.AddAction(Update, ActionType.Update);
		}

		private void Update()
		{
			_time += Time.deltaTime;
			// Clamping lets the completion check fire on the first frame that reaches the limit.
			if (_time > _maxTime) { _time = _maxTime; }

			if (_time >= _maxTime)
			{
				Complete();
			}
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			ClientApplication.instance.RemoveAction(Update, ActionType.Update);

			base.Dispose();
		}
	}
}
