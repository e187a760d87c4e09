/*
 * A one-shot latch. Callbacks handed to acquire before release are queued and run in order on
 * release, and callbacks handed in afterwards run at once. A second release throws.
 */
using System.Collections.Generic;
using com.zalrotor.airong.error;

namespace com.zalrotor.airong.utils.services
{
	public class Semaphore
	{
		public delegate void Execution();
        
        private readonly List<Execution> executors = new List<Execution>();
        private bool released;
		public readonly string id;

		public Semaphore(string id)
		{
            this.id = id;
		}

		public void acquire(Execution exec)
		{
            if (released)
                exec();
            else
                executors.Add(exec);
		}
		
		public void release()
		{
            if (released)
                throw new ZalrotorException();

            // The flag is set before the queue runs, so a callback that calls acquire runs
            // immediately instead of adding to the list being iterated.
            released = true;
            executors.ForEach(exec => exec());
        }
	}
}
