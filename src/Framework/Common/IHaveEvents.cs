/*
 * Contract for objects exposing an EventMessenger through the eventMessenger property.
 */
namespace Framework.Common
{
    public interface IHaveEvents
    {
	    EventMessenger eventMessenger { get; }
    }    
}
