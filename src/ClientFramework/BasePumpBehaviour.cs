/*
 * Base MonoBehaviour with a one-shot Initialize flag and a Dispose that can be called repeatedly.
 * The first Dispose call destroys the whole game object, or only this component when
 * _dontDestroyOnDispose is set, and then disposes _massDisposer.
 */
using Framework.Common;
using System;
using UnityEngine;

namespace ClientFramework
{
	public class BasePumpBehaviour : MonoBehaviour, IDisposable
	{
		public bool isInitialized { get; protected set; }
		public bool isDisposed { get; protected set; }
		
		protected bool _dontDestroyOnDispose;
		protected readonly MassDisposer _massDisposer = new MassDisposer ();
		
		protected virtual void Awake ()
		{

		}

		protected virtual bool Initialize ()
		{
			// Returns false on repeat calls; overrides return early on false, so their setup runs
			// once.
			if (isInitialized)
			{
				return false;
			}
			isInitialized = true;
			
			return true;
		}

		protected virtual void Start ()
		{

		}

		protected virtual void Update ()
		{
		}

		protected virtual void LateUpdate ()
		{
		}

		protected virtual void OnEnable ()
		{
		}

		protected virtual void OnDisable ()
		{
		}

		protected void OnDestroy ()
		{
			// Unity is already destroying the object here, so Dispose should remove only this
			// component.
			_dontDestroyOnDispose = true;
			Dispose ();
		}

		public virtual void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			isDisposed = true;

			if (!_dontDestroyOnDispose)
			{
				Destroy (gameObject);
			}
			else
			{
				Destroy (this);
			}
			
			_massDisposer.Dispose ();
		}
	}
}
