/*
 * Associate credential for an email address. It writes the address followed by an empty string,
 * and throws at write time if the address is null.
 */
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.valdedex
{
  public class EmailCredential : RequestDto, AssociateCredential, PlayerCredential
  {
    private readonly string email;

    public EmailCredential(string email = null)
    {
      this.email = email;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      if (email == null) throw new ZalrotorException(null);

      output.WriteObject(email);
      output.WriteObject("");
    }
  }
}
