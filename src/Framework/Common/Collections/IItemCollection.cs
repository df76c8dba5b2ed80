/*
 * Lets a Repository hold collections of any item type by string id and dispose them together.
 */
using System;

namespace Framework.Common.Collections
{
	public interface IItemCollection : IHaveID<string>, IDisposable
	{
	}
}
