using Framework.Common.Tasks;
using ClientFramework;
using UnityEngine;
using ClientFramework.App;

namespace GameVis.Common.Actions
{
	/// <summary>
	/// Moves one element's world position between two points over a set time with cubic ease-out,
	/// as a task that ticks itself once started. It is driven by ShiftActionView, which polls its
	/// state and disposes it.
	/// </summary>
	public class ShiftElementAnim : TaskBase
	{
		private float _time;
		private float _maxTime;

		private ElementView _element;

		private Vector3 _from;
		private Vector3 _to;

		public ShiftElementAnim(ElementView element, Vector3 from, Vector3 to, float maxTime)
		{
			_element = element;
			_from = from;
			_to = to;
			_maxTime = maxTime;
			_time = 0f;
		}

		public override void Start()
		{
			base.Start();
			// Registered after base.Start so the first tick comes after the task is started;
			// Dispose removes it again.
			ClientApplication.instance.AddAction(Update,ActionType.Update);
		}

		private void Update()
		{
			_time += Time.deltaTime;
			// Clamping makes the last frame place the element exactly on _to before Complete.
			if(_time > _maxTime)
			{
				_time = _maxTime;
			}

			_element.transform.position = Vector3.Lerp(_from,_to,TweenUtils.EaseOutCubic(_time/_maxTime));
			
			if(_time >= _maxTime)
			{
				Complete();
			}
		}

		public override void Dispose()
		{
			if(isDisposed) return;
			
			ClientApplication.instance.RemoveAction(Update,ActionType.Update);
			_element = null;

			base.Dispose();
		}
	}
}
