namespace com.zalrotor.domain.domain.games
{
	// A Dto read from the wire that stands for a known instance: normalize() gives that instance.
	public interface Normalizeable<T>
	{
		/// <summary>
		/// Callers use the returned instance, not the copy read from the wire.
		/// </summary>
		T normalize();
	}
}
