/*
 * Holds named collections under their string ids and disposes all of them together.
 */
using System;
using System.Collections.Generic;

namespace Framework.Common.Collections
{
	/// <summary>
	/// Хранилище именованных коллекций
	/// </summary>
	public class Repository : IDisposable
	{
		private Dictionary<string, IItemCollection> _collections = new Dictionary<string, IItemCollection>();

		public void AddItem(IItemCollection collection)
		{
			// A second collection with the same id throws ArgumentException.
			_collections.Add(collection.id, collection);
		}

		public ItemCollection<TKey, TItem> GetCollection<TKey, TItem>(string id) where TItem : class, IHaveID<TKey>
		{
			IItemCollection collection;
			// An unknown id gives null; a known id asked for with other key or item types throws
			// InvalidCastException.
			return _collections.TryGetValue(id, out collection) ? (ItemCollection<TKey, TItem>)collection : null;
		}

		public void Dispose()
		{
			foreach (var collection in _collections.Values)
			{
				collection.Dispose();
			}
			_collections.Clear();
		}
	}
}
