namespace com.zalrotor.domain.platforms
{
	// Receives the answers of a native bridge.
	public interface NativeListener
	{
		/// <summary>
		/// methodName names the NativeCom call being answered; answer carries its result.
		/// </summary>
		void onReply(string methodName, bool success, string answer);
	}
}
