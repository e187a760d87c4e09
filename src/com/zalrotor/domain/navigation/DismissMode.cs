namespace com.zalrotor.domain.navigation
{
	// How a popup may be dismissed, as the Invocation props it stands for.
	public static class DismissMode
	{
		/// <summary>
		/// These are Invocation props under other names, so each equals its Invocation value.
		/// </summary>
		public const int TWICE_TO_DISMISS = Invocation.HIGH_PRIORITY;
		public const int NO_BACK_DISMISS = Invocation.PERSISTENT;
	}
}
