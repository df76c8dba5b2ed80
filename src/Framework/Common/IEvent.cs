/*
 * Minimal event contract that exposes only an integer event type code.
 */
namespace Framework.Common
{
    public interface IEvent
    {
	    int eventType { get; }
    }
}
