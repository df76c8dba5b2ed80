/*
 * Collection event codes for item add, remove, change and value change, from 20101.
 */
namespace Framework.Common.Collections
{
	public enum CollectionEvents
	{
		ItemAdded											= 20101,
		ItemRemoved											= 20102,
		ItemChanged											= 20103,

		ValueChanged										= 20104
	}
}
