using System.Text.RegularExpressions;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;

namespace Zenmeria.Tests;

// Account sign-in and recovery as a player does it: the LOGIN screen opened from the Hud's "save your progress" buttons or
// the settings' account status, each code read from the mail (the server stand-in's log), another device by another
// hardware id. Each test has devices, emails and phones of its own: the server stand-in keeps its players between tests.
[Collection("program")]
public class AccountTests
{
    /// <summary>
    /// The paths of the LOGIN screen in the tree; every field and button of these tests is under
    /// its centerBox.
    /// </summary>
    const string Login = "NavigatorContainer/backCanvas/loginscreen(Clone)", Box = Login + "/centerBox";
    const string Send = "click " + Box + "/GenericButton"; // SEND, or CONFIRM once a code is asked for: the one shown

    static string Save(string way) => "click hud(Clone)/LoginNotification/attachInfoContainer/btnsContainer/" + way + "Btn";

    /// <summary>
    /// Last welcome in the output, as a replace logs in again and prints a second one; with no
    /// welcome at all, Last() throws.
    /// </summary>
    static string Pid(string output) => Regex.Matches(output, @"MWelcome\[identity=Identity\[pid=(\d+)").Last().Groups[1].Value;

    // Types the email or phone, sends it, then types the code from the mail and confirms it.
    static string Link(ProgramProcess program, Mail mail, string field, string value)
    {
        program.Run("type " + Box + "/" + field + " " + value, Send, "wait 2");
        // mail.Code is read only once the Run above has returned, after its wait, so the code just
        // sent is in the log.
        return program.Run("type " + Box + "/codeInput " + mail.Code, Send, "wait 4", "tree");
    }

    // A device's account that links the email from the Hud: its pid.
    static string Owner(Mail mail, string device, string email)
    {
        // The process is disposed when Owner returns, so this device is closed before another
        // takes its account.
        using var first = new ProgramProcess(mail.server, device);
        first.Run("wait 5", Save("email"), "wait 1");
        return Pid(Link(first, mail, "input", email));
    }

    [Fact]
    public void Links_an_email_by_its_code_after_a_wrong_one()
    {
        using var mail = new Mail();
        using var program = new ProgramProcess(mail.server, "link-1");
        program.Run("wait 5", Save("email"), "wait 1", "type " + Box + "/input link@example.com", Send, "wait 2");
        // A wrong code uses one try: the reply and the status both show the two left.
        var wrong = program.Run("type " + Box + "/codeInput 0000", Send, "wait 2", "tree " + Box);
        Assert.Contains("CredentialVerifyReply[EMAIL,link@example.com,False,2,False,False]", wrong);
        Assert.Contains("inputStatusText \"Invalid code. 2 tries left.\"", wrong);

        // The menu is opened so that the settings' account status is in the tree.
        var linked = program.Run("type " + Box + "/codeInput " + mail.Code, Send, "wait 4", "click hud(Clone)/MenuButton", "wait 1", "tree");
        Assert.Contains("email=link@example.com", linked);
        Assert.DoesNotContain("loginscreen", Tree(linked));
        Assert.DoesNotContain("emailBtn", Tree(linked)); // the Hud no longer asks to save the progress by email
        Assert.Contains("text \"LINK@EXAMPLE.COM\"", Tree(linked)); // the settings' account status
    }

    [Fact]
    public void Recovers_the_account_on_a_fresh_device_by_the_email_code()
    {
        using var mail = new Mail();
        var owner = Owner(mail, "recover-1", "recover@example.com");
        using var second = new ProgramProcess(mail.server, "recover-2");
        // A fresh device gets an account of its own first, a pid other than the owner's.
        Assert.NotEqual(owner, Pid(second.Run("wait 5")));

        second.Run(Save("email"), "wait 1");
        var recovered = Link(second, mail, "input", "recover@example.com");
        Assert.Contains("CredentialVerifyReply[EMAIL,recover@example.com,True,2,True,True]", recovered); // replaces at once
        Assert.Contains("isReplace=True", recovered);
        Assert.Equal(owner, Pid(recovered));
        Assert.Contains("info \"Player " + owner + "\\n\\n\"", Tree(recovered));
    }

    [Fact]
    public void Links_a_phone_after_a_bad_number_and_another_device_takes_that_account_by_a_replace()
    {
        using var mail = new Mail();
        string owner;
        using (var phone = new ProgramProcess(mail.server, "phone-1"))
        {
            var bad = phone.Run("wait 5", Save("sms"), "wait 1", "type " + Box + "/smsInput 98-765", "wait 1", "tree " + Box, Send, "wait 2", "tree " + Box);
            Assert.Contains("TextShow \"+1 98-765\"", bad); // phone.echo's form of what is typed
            Assert.Contains("CredentialDispatchReply[PHONE,1.98-765,False,INVALID_PAYLOAD]", bad);
            Assert.Contains("inputStatusText \"Invalid phone\"", bad);
            var linked = Link(phone, mail, "smsInput", "11987654321");
            Assert.Contains("phone=1.11987654321", linked);
            owner = Pid(linked);
        }
        // This first login gives phone-2 an account of its own, which is why the next login offers
        // the replace.
        using (var other = new ProgramProcess(mail.server, "phone-2")) other.Run("wait 5");
        using var again = new ProgramProcess(mail.server, "phone-2"); // its second login: a replace is offered, not done at once
        again.Run("wait 5", "click hud(Clone)/MenuButton", "wait 1", "click hud(Clone)/MenuScreen/Container/status", "wait 2",
            "click " + Login + "/sms/btn", "wait 1", "type " + Box + "/smsInput 11987654321", Send, "wait 2");
        var offer = again.Run("type " + Box + "/codeInput " + mail.Code, Send, "wait 2", "tree " + Box);
        Assert.Contains("confirmText \"PLAY WITH THE OTHER ACCOUNT?\"", offer);

        var replaced = again.Run("click " + Box + "/replace/GenericButton", "wait 5", "tree");
        Assert.Contains("isReplace=True", replaced);
        Assert.Equal(owner, Pid(replaced));
        Assert.DoesNotContain("loginscreen", Tree(replaced));
    }

    [Fact]
    public void Shows_a_block_at_the_next_request_and_a_timeout_until_it_ends()
    {
        using var mail = new Mail();
        using (var program = new ProgramProcess(mail.server, "hold-1"))
        {
            program.Run("wait 5");
            // The block is set after login; it shows only at the app's next request, which the 25
            // seconds leave room for.
            GameServerHost.Hold("hold-1", blocked: true);
            var blocked = program.Run("wait 25", "tree NavigatorContainer");
            Assert.Contains("userBlockedText \"THIS ACCOUNT IS BLOCKED.\"", blocked);
        }
        // Set with the device closed, so the next login meets the timeout.
        GameServerHost.Hold("hold-1", blocked: false, timeoutSeconds: 60);
        using var again = new ProgramProcess(mail.server, "hold-1");
        var timeout = again.Run("wait 5", "tree NavigatorContainer");
        Assert.Contains("timeoutText \"Your session moved to another device.\"", timeout);
        // Five of the 60 seconds have passed by the tree, so the timer reads 0:00'50 to 0:00'59.
        Assert.Matches("timeoutTimer \"0:00'5[0-9]\"", timeout);

        // Sixty seconds more outlast the countdown with room to spare.
        var back = again.Run("wait 60", "tree"); // the reload at the end of the countdown logs in
        Assert.Contains("> MWelcome[", back);
        Assert.DoesNotContain("loginscreen", Tree(back));
        Assert.Contains("LobbyNavigator", Tree(back));
    }

    [Fact]
    public void A_blocked_player_connects_another_account_by_its_email()
    {
        using var mail = new Mail();
        // The other account is made and closed first, so its email has an owner to connect to.
        var owner = Owner(mail, "unblock-2", "unblock@example.com");
        using var program = new ProgramProcess(mail.server, "unblock-1");
        program.Run("wait 5");
        GameServerHost.Hold("unblock-1", blocked: true);
        Assert.Contains("THIS ACCOUNT IS BLOCKED.", program.Run("wait 25", "tree NavigatorContainer", "click " + Login + "/email/btn", "wait 1"));

        var connected = Link(program, mail, "input", "unblock@example.com");
        Assert.Equal(owner, Pid(connected));
        Assert.DoesNotContain("loginscreen", Tree(connected));
        Assert.Contains("LobbyNavigator", Tree(connected));
    }

    // The server stand-in, hosted here, and the mail it sends: its log, where it prints each code.
    sealed class Mail : IDisposable
    {
        /// <summary>
        /// The real stdout is kept to be put back in Dispose; it is read here, before the
        /// constructor redirects it.
        /// </summary>
        readonly TextWriter stdout = Console.Out, box;
        readonly StringWriter log = new StringWriter();
        public readonly string server = GameServerHost.Start();

        /// <summary>
        /// The server prints from other threads, so the log is written through a synchronized
        /// wrapper.
        /// </summary>
        public Mail() => Console.SetOut(box = TextWriter.Synchronized(log));

        public string Code
        {
            // Under the wrapper's lock no write lands midway through the read. The last code is
            // the latest mail; with none yet, Last() throws.
            get { lock (box) return Regex.Matches(log.ToString(), @"code for \S+: (\d+)").Last().Groups[1].Value; }
        }

        public void Dispose()
        {
            // The console is put back before the server stops, so later output no longer goes to
            // this test's log.
            Console.SetOut(stdout);
            GameServerHost.Stop();
        }
    }
}
