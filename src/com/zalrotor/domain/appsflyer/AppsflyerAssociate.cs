using com.zalrotor.domain.domain;

namespace com.zalrotor.domain.appsflyer
{
	// Tells the login server the attribution id of the welcomed player's device.
	public class AppsflyerAssociate : RequestDto
	{
		public override void WriteExternal(AMF.IDataOutput output)
		{
			// Writes null if Activate has not run yet.
			output.WriteObject(AppsFlyer.ME.uid);
		}
	}
}
