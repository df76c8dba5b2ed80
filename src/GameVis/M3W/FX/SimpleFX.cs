/*
 * Task that instantiates a cached prefab at a given position on Start and destroys it after
 * lifeTime seconds, removing its update callback in Dispose.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using UnityEngine;

namespace GameVis.M3W.FX
{
	public class SimpleFX : TaskBase
	{
		private string _prefabPath;
		private Vector3 _pos;
		private float _maxTime;

		private GameObject _fxGO;
		private float _time;

		public SimpleFX(string prefabPath, Vector3 pos, float lifeTime)
			: base()
		{
			_prefabPath = prefabPath;
			_pos = pos;

			_time = 0.0f;
			_maxTime = lifeTime;
		}

		public override void Start()
		{
			base.Start();

			ClientApplication.instance.AddAction(Update, ActionType.Update);

			var prefab = PrefabCache.Instance.GetPrefab(_prefabPath);
			_fxGO = GameObject.Instantiate(prefab);
			_fxGO.transform.position = _pos;
		}

		protected virtual void Update()
		{
			_time += Time.deltaTime;

			// Expiry goes through Dispose, which both unregisters this callback and destroys the
			// spawned object.
			if (_time >= _maxTime)
			{
				Dispose();
			}
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			ClientApplication.instance.RemoveAction(Update, ActionType.Update);

			// _fxGO is still null if Dispose runs before Start.
			if (_fxGO != null)
			{
				GameObject.Destroy(_fxGO);
				_fxGO = null;
			}

			base.Dispose();
		}
	}
}
