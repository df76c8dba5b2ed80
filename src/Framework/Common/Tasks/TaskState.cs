/*
 * Task lifecycle states; Free and Waiting are aliases sharing NotStarted's value 0.
 */
namespace Framework.Common.Tasks
{
    public enum TaskState
    {
	    NotStarted,
	    Free = NotStarted,
	    Waiting = NotStarted,
	    Running,
	    Complete,
	    Failed,
	    Disposed
    }
}
