/*
 * Adds one int, carry, to PlatformFBUserAnnex. It is written and read after all base fields, so
 * both directions keep the same stream order.
 */
using AMF;
using com.zalrotor.domain.domain.platforms;

namespace com.zalrotor.domain.domain.vip
{
    public class VipPlatformFBUserAnnex : PlatformFBUserAnnex
    {
        public int carry;

        public override void WriteExternal(IDataOutput output)
        {
            base.WriteExternal(output);
            
            output.WriteInt(carry);
        }

        public override void ReadExternal(IDataInput input)
        {
            base.ReadExternal(input);
            carry = input.ReadInt();
        }
    }
}
