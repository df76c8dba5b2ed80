/*
 * An event that carries only its int type code.
 */
namespace Framework.Common
{
	public class SimpleEvent : IEvent
	{
		public int eventType { get; private set; }

		public SimpleEvent(int eventType)
		{
			this.eventType = eventType;
		}
	}
}
