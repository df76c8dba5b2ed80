/*
 * Task event codes 20001 to 20003 for start, completion and failure.
 */
namespace Framework.Common.Tasks
{
    public enum TaskEventType
    {        
	    TaskStarted = 20001,
	    TaskComplete = 20002,
	    TaskFailed = 20003
    }
}
