namespace Framework.Common.Tasks
{
    public enum TaskState
    {
	    NotStarted,
	    Running,
	    Complete,
	    Failed,
	    Disposed
    }
}
