/*
 * Generic contract exposing a read-only id of any type TID.
 */
namespace Framework.Common
{
    public interface IHaveID<TID>
    {
	    TID id { get; }
    }
}
