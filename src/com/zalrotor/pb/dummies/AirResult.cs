namespace com.zalrotor.pb.dummies {
	// stands for a result of the old AIR game server; nothing reads it any more
	public class AirResult {
	}
}
