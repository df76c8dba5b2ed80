/*
 * Contract for a disposable task with a state, an event messenger, and Start and Fail operations.
 */
using Framework.Common.Tasks;
using System;

namespace Framework.Common.Tasks
{
    public interface ITask : IDisposable
    {	    
		EventMessenger eventMessenger { get; }	    
		TaskState state { get; }

	    void Start();

	    void Fail();
    }
}
