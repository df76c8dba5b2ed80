using System;
using System.Collections.Generic;

namespace Framework.Common
{
	/// <summary>
	/// Освобождает все добавленные объекты разом; объекты могут быть уже освобождены сами
	/// </summary>
	public class MassDisposer : IDisposable
	{
		private List<IDisposable> _objects = new List<IDisposable>();

		public void AddObject(IDisposable obj)
		{
			// Duplicates are ignored, so an object is disposed once per pass.
			if (!_objects.Contains(obj))
			{
				_objects.Add(obj);
			}
		}

		public void Dispose()
		{
			var objects = _objects;
			// The list is swapped first: objects added during disposal wait for the next Dispose.
			_objects = new List<IDisposable>();
			foreach (var obj in objects)
			{
				obj.Dispose();
			}
		}
	}
}
