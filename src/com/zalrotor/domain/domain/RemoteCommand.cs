namespace com.zalrotor.domain.domain
{
	// Handles a reply Dto that the server sent (RemoteCommands dispatches each reply to the command of its type).
	public interface RemoteCommand
	{
		/// <summary>
		/// Implementations cast dto with as, so a reply of another type arrives as null.
		/// </summary>
		void Execute(Dto dto);
	}
}
