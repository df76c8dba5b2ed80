/*
 * Dictionary of items keyed by each item's own id, plus an EventMessenger that the collection owns
 * and clears on Dispose.
 */
using System.Collections.Generic;

namespace Framework.Common.Collections
{
	/// <summary>
	/// Коллекция элементов по их id; id коллекции - ее имя в репозитории
	/// </summary>
	public class ItemCollection<TKey, TItem> : IItemCollection, IHaveEvents where TItem : class, IHaveID<TKey>
	{
		public string id { get; private set; }
		public EventMessenger eventMessenger { get; private set; }

		protected Dictionary<TKey, TItem> _items = new Dictionary<TKey, TItem>();

		public ItemCollection(string id = null)
		{
			this.id = id;
			eventMessenger = new EventMessenger();
		}

		public void AddItem(TItem item)
		{
			// Dictionary.Add throws ArgumentException for an id already present; remove the old
			// item first to replace it.
			_items.Add(item.id, item);
		}

		public TItem GetItem(TKey key)
		{
			TItem item;
			// A missing key yields null rather than throwing.
			return _items.TryGetValue(key, out item) ? item : null;
		}

		public bool HaveItem(TKey key)
		{
			return _items.ContainsKey(key);
		}

		public void RemoveItem(TKey key)
		{
			_items.Remove(key);
		}

		public List<TKey> GetKeys()
		{
			return new List<TKey>(_items.Keys);
		}

		public void Clear()
		{
			_items.Clear();
		}

		/// <summary>
		/// Forgets the items without disposing them, then clears the messenger.
		/// </summary>
		public virtual void Dispose()
		{
			Clear();
			eventMessenger.Dispose();
		}
	}
}
