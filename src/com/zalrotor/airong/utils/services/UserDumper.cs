namespace com.zalrotor.airong.utils.services
{
	// The state of the user that the logger writes in each dump's header.
	public interface UserDumper
	{
		/// <summary>
		/// Each method returns one piece of user state as text.
		/// </summary>
		string getScreenSizeStatus();
		string getScreenStatus();
		string getMoneyStatus();
	}
}
