namespace com.zalrotor.zenmeria.server.service.enums {
	// keys of the results the game server sends
	public abstract class GameNamespaces {
		/// <summary>
		/// Key under which the server's spots result arrives.
		/// </summary>
		public const string SPOTS = "spots";
	}
}
