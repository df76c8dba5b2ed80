/*
 * Task that grows an element's local scale from zero to one over M3Utils.spawnTime with a cubic
 * ease-out, driven by a per-frame callback registered on Start and removed on Dispose.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Games.Common;
using UnityEngine;

namespace GameVis.Common.Actions
{
	public class SpawnElementAnim : TaskBase
	{
		private float _time;
		private float _maxTime;
		private ElementView _element;
		private Vector3 _from;
		private Vector3 _to;

		public SpawnElementAnim(ElementView element)
			: base()
		{
			_element = element;
			_from = Vector3.zero;
			_to = Vector3.one;

			_maxTime = M3Utils.spawnTime;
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
			// Clamping keeps the eased fraction at exactly 1 on the last frame, so the final scale
			// lands on Vector3.one and completion fires on that same frame.
			if (_time > _maxTime) { _time = _maxTime; }

			_element.transform.localScale = Vector3.Lerp(_from, _to, TweenUtils.EaseOutCubic(_time / _maxTime));

			if (_time >= _maxTime)
			{
				Complete();
			}
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			ClientApplication.instance.RemoveAction(Update, ActionType.Update);

			_element = null;

			base.Dispose();
		}
	}
}
