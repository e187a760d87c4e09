using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.feedback
{
	// Delivers the player's comments to the login server.
	public class FeedbackController
	{
		public static readonly FeedbackController ME = new FeedbackController();

		private FeedbackController() { }

		/// <summary>
		/// There is no check on message, so an empty comment is delivered too.
		/// </summary>
		public void deliver(string message)
		{
			LoginDataSource.ME.Send(new Feedback(message));
		}
	}
}
