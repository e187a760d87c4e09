using com.zalrotor.domain.domain.valdedex;

namespace com.zalrotor.domain.domain.platforms
{
	// Where the game runs: a mobile store build (welcomed by its hardware id) or the Facebook canvas.
	public class Platform
	{
		/// <summary>
		/// ANDROID is mobile only and CANVAS is Facebook only; neither platform here is both.
		/// </summary>
		public static readonly Platform ANDROID = new Platform("ANDROID", true, false);
		public static readonly Platform CANVAS = new Platform("CANVAS", false, true);

		public readonly string id;
		public readonly bool mobile;
		public readonly bool facebook;

		private Platform(string id, bool mobile, bool facebook)
		{
			this.id = id;
			this.mobile = mobile;
			this.facebook = facebook;
		}

		public WelcomeCredential createWelcomeCredential()
		{
			// Mobile builds get a hardware credential and all others a Facebook one. The cast
			// gives both branches one type.
			return mobile ? (WelcomeCredential) new HardwareCredential() : new FBCredential();
		}

		public override string ToString()
		{
			return id;
		}
	}
}
