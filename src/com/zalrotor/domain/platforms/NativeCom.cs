namespace com.zalrotor.domain.platforms
{
	// A native bridge of the device (Android, iOS): PlatformCom calls it, it answers through a NativeListener.
	public interface NativeCom
	{
		void initiate();
		/// <summary>
		/// Shows a native dialog with one button labelled buttonText.
		/// </summary>
		void showDialog(string title, string message, string buttonText);
		void setHardwareId();
		void registerNotification();
		void clearBadgeIcon();
	}
}
