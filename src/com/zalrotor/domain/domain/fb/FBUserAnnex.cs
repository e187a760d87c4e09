using AMF;
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.domain.domain.fb
{
	// The Facebook part of a UserInfo: the player's Facebook user id.
	public class FBUserAnnex : UserAnnex
	{
		public string uid;

		/// <summary>
		/// Reads exactly what WriteExternal writes, one string, so the two must change together.
		/// </summary>
		public override void ReadExternal(IDataInput input)
		{
			uid = input.Read<string>();
		}

		public override void WriteExternal(IDataOutput output)
		{
			output.WriteObject(uid);
		}
	}
}
