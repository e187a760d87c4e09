/*
 * Drives the credential flows with the server and handles their replies as one command. hello
 * sends an MHello, with an optional associate credential, and clears signedup. dispatch and verify
 * send CredentialDispatch and CredentialVerify requests; the querying flag allows only one
 * outstanding request until execute receives a dispatch or verify reply. execute forwards replies
 * to the HUD services and keeps the last verify reply. When that reply is verified and asks for
 * sign-in outside the settings origin, execute sends a hello with the verified credential; replace
 * does the same on demand. welcome, signedup and identity have internal setters and decide which
 * identities count as known.
 */
using Assets.Scripts.Advertisement;
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.hudServices;
using com.zalrotor.domain.domain.material;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.remoting;
using com.zalrotor.airong.debug;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.error;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.domain.domain.valdedex
{
  public class CredentialsServices : XRemoteCommand<ReplyDto>
  {
    public static readonly CredentialsServices ME = new CredentialsServices();

    public const string UID = "UID";
    public const string EMAIL = "EMAIL";
    public const string PHONE = "PHONE";

    /// <summary>
    /// True from sending a dispatch or verify until execute receives a dispatch or verify reply;
    /// while true, both methods throw.
    /// </summary>
    private bool querying;
    /// <summary>
    /// Last verify reply; null until the first one arrives, and both replace and
    /// helloAfterVerification depend on it.
    /// </summary>
    private CredentialVerifyReply verifyReply;

    private CredentialsServices()
    {

    }

    public MWelcome welcome
    {
      get;
      internal set;
    }

    public bool welcomed
    {
      get { return welcome != null; }
    }

    public bool signedup
    {
      get;
      internal set;
    }

    public Identity identity
    {
      get;
      internal set;
    }

    public void hello(AssociateCredential credential = null, bool isReplace = false)
    {
      LoginDataSource.ME.Send(new MHello(signedup, credential, isReplace));

      // signedup is sent once and then cleared, so only the next hello carries it.
      signedup = false;
    }

    public void signUp()
    {
      // Valid only after signedup has been set through its internal setter; hello then clears it.
      if (!signedup)
        throw new ZalrotorException(null);

      hello();
    }

    public bool canSignIn
    {
      get { return welcome != null && welcome.canReplace; }
    }

    public bool shouldDisplayIdentity(string type)
    {
      return isIdentified(type);
    }

    public bool suggestSignIn(string type)
    {
      // True only once a welcome exists and the given type has no stored identity value; unknown
      // types throw in isIdentified.
      return welcome != null && !isIdentified(type);
    }

    private bool isIdentified(string type)
    {
      if (identity == null)
        return false;

      switch (type)
      {
        case UID:
          return identity.uid != null;
        case EMAIL:
          return identity.email != null;
        case PHONE:
          return identity.phone != null;
        default:
          // Any other type throws, including "SMS", which dispatch accepts.
          throw new ZalrotorException(null);
      }
    }

    public void dispatch(string type, string payload)
    {
      // UID credentials cannot be dispatched, and a second request while one is outstanding
      // throws.
      if (type == UID) throw new ZalrotorException(null);
      if (querying) throw new ZalrotorException(null);

      if (type == EMAIL)
      {
        // An email equal to the current identity's is answered locally with a SAME_ACCOUNT reply;
        // no request is sent and querying stays false.
        if (identity != null && payload == identity.email)
        {
          DomainContext.ME.hudServices.notifyCredentialDispatchReply(new CredentialDispatchReply { dispatched = false, payload = payload, type = type, undispatchReason = CredentialDispatchReply.UndispatchReason.SAME_ACCOUNT });
          return;
        }
      }

      // The phone check uses the literal type "SMS" and compares against identity.phone.
      if (type == "SMS")
      {
        if (identity != null && payload == identity.phone)
        {
          DomainContext.ME.hudServices.notifyCredentialDispatchReply(new CredentialDispatchReply { dispatched = false, payload = payload, type = type, undispatchReason = CredentialDispatchReply.UndispatchReason.SAME_ACCOUNT });
          return;
        }
      }

      // Cleared in execute when the matching reply arrives.
      querying = true;
      LoginDataSource.ME.Send(new CredentialDispatch(type, payload));
    }

    public void replace(string type)
    {
      // Needs a stored verify reply whose type matches exactly; e.g. a stored EMAIL reply with
      // type PHONE throws.
      if (verifyReply == null) throw new ZalrotorException(null);
      if (string.IsNullOrEmpty(type)) throw new ZalrotorException("invalid type:" + type);
      if (verifyReply.type != type) throw new ZalrotorException(verifyReply.type + ":" + type);

      // Changes the stored reply so the hello goes out with isReplace true.
      verifyReply.shouldSignIn = true;
      verifyReply.willReplace = true;
      helloAfterVerification();
    }

    public void verify(string type, string payload, string code)
    {
      if (querying) throw new ZalrotorException(null);

      querying = true;

      // acceptReplace is true when not yet welcomed or on the first login (a missing PlayerInfo
      // counts as 1), and only on mobile; e.g. welcomed with loginCount 3 gives false, and not
      // welcomed on a non-mobile platform gives false.
      bool acceptReplace = !welcomed || (PlayerInfo.ME?.loginCount ?? 1) == 1;
      acceptReplace &= BaseProfile.ME.platform.mobile;
      Utils.log("acceptReplace=" + acceptReplace + " welcomed="
      + welcomed + " loginCount=" + (PlayerInfo.ME?.loginCount ?? 1)
      + " platform=" + BaseProfile.ME.platform);

      LoginDataSource.ME.Send(new CredentialVerify(type, payload, code, acceptReplace));
    }

    private void helloAfterVerification()
    {
      // Builds the associate credential from the stored reply's type and sends it with its
      // willReplace flag.
      switch (verifyReply.type)
      {
        case UID:
          // The UID path needs stored "uid" and "accessToken" values and a payload equal to that
          // uid; FBCredential reads these values itself when it is written.
          if (Utils.asString("uid") == null || Utils.asString("accessToken") == null)
            throw new ZalrotorException(null);
          if (verifyReply.payload != Utils.asString("uid"))
            throw new ZalrotorException(null);
          hello(new FBCredential(), verifyReply.willReplace);
          break;

        case EMAIL:
          hello(new EmailCredential(verifyReply.payload), verifyReply.willReplace);
          break;

        case PHONE:
          hello(new PhoneCredential(verifyReply.payload), verifyReply.willReplace);
          break;

        default:
          throw new ZalrotorException(null);
      }
    }

    protected override void execute(ReplyDto reply)
    {
      if (reply is CredentialDispatchReply)
      {
        querying = false;
        CredentialDispatchReply dispatchReply = reply as CredentialDispatchReply;
        DomainContext.ME.hudServices.notifyCredentialDispatchReply(dispatchReply);
      }
      else if (reply is CredentialVerifyReply)
      {
        querying = false;
        verifyReply = reply as CredentialVerifyReply;

        // Ask the player about replacement when the server says a replace would happen but sign-in
        // was not requested; e.g. shouldSignIn false with willReplace true gives true.
        bool promptForReplace = !verifyReply.shouldSignIn && verifyReply.willReplace;
        Utils.log("promptForReplace=" + promptForReplace + " shouldSignIn=" + verifyReply.shouldSignIn + " willReplace=" + verifyReply.willReplace);

        DomainContext.ME.hudServices.notifyCredentialVerifyReply(verifyReply, promptForReplace, verifyReply.willReplace);

        // Automatic sign-in is skipped when the login origin is "SETTINGS"; replace can still
        // trigger the hello later.
        if (verifyReply.verified && verifyReply.shouldSignIn && LoginController.ME.origin != "SETTINGS")
          helloAfterVerification();
      }
      else
      {
        // Any reply type other than the two above throws.
        throw new ZalrotorException(null);
      }
    }
  }
}
