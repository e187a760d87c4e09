/*
 * Associate credential for a phone payload. It writes the payload followed by an empty string, and
 * throws at write time if the payload is null.
 */
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.valdedex
{
  public class PhoneCredential : RequestDto, AssociateCredential, PlayerCredential
  {
    private readonly string phone;

    public PhoneCredential(string phone = null)
    {
      this.phone = phone;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      if (phone == null) throw new ZalrotorException(null);

      output.WriteObject(phone);
      output.WriteObject("");
    }
  }
}
