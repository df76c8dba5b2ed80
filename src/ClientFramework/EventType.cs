/*
 * Gives the framework's task and room event codes int names, so listeners can register with
 * EventMessenger by int type.
 */
using Framework.Common.Tasks;
using Framework.Photon;

namespace ClientFramework
{
	public static class EventType
	{
		public const int TASK_QUEUE_COMPLETE = (int)TaskEventType.TaskComplete;
		public const int ROOM_STATE_CHANGED = (int)CommonEventCode.RoomStateChanged;
	}
}
