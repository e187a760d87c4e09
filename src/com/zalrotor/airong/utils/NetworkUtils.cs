/*
 * Maps Unity's current internet reachability to one of three short labels, "offline", "mobile" or
 * "wifi". The logger puts this label on the network line of its crash header.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;

namespace com.zalrotor.airong.utils
{
	public abstract class NetworkUtils
	{
        public static string networkType()
		{
            switch (UnityEngine.Application.internetReachability)
			{
                case UnityEngine.NetworkReachability.NotReachable:
                    return "offline";
                case UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork:
                    return "mobile";
                case UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork:
                    return "wifi";
                default:
                    // Only a reachability value outside the three handled cases gets here, and it
                    // throws instead of returning a label.
                    throw new ZalrotorException();
			}
		}
    }
}
