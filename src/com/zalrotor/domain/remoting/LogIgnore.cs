namespace com.zalrotor.domain.remoting
{
	// A Dto that the data sources send without logging it.
	public interface LogIgnore
	{
	}
}
