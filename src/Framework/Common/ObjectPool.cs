/*
 * Reuses objects: Take pops a released one or creates a new one, and Release runs the release
 * callback on an object before storing it for reuse.
 */
using System;
using System.Collections.Generic;

namespace Framework.Common
{
	public class ObjectPool<T>
	{
		private Func<T> _create;
		private Action<T> _release;
		private Stack<T> _free = new Stack<T>();

		public ObjectPool(Func<T> create, Action<T> release)
		{
			_create = create;
			_release = release;
		}

		public T Take()
		{
			return _free.Count > 0 ? _free.Pop() : _create();
		}

		public void Release(T obj)
		{
			_release(obj);
			_free.Push(obj);
		}
	}
}
