using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Zenmeria.Tests;

// Push and attribution after the welcome, on an Android device opened from a notification: the Firebase stand-in's
// token goes to the server, the notification is reported read, the install is associated with AppsFlyer.
[Collection("program")]
public class PushTests
{
    [Fact]
    public void Registers_the_push_token_reports_the_notification_read_and_associates_the_install()
    {
        var server = GameServerHost.Start();
        // The child inherits the variable when it starts, so it must be set before the process is
        // made.
        Environment.SetEnvironmentVariable("ZENMERIA_PUSH", "bonus|Your bonus is ready"); // the child's launch
        try
        {
            using var program = new LoginTests.ProgramProcess(server, null, "--android");
            // Cleared once the child has started, so that later tests' children in the collection
            // start without a notification.
            Environment.SetEnvironmentVariable("ZENMERIA_PUSH", null);
            var output = program.Run("wait 5");
            var device = Regex.Match(output, "ANDROID HARDWARE ID INITIATED = (.+)").Groups[1].Value; // what the Java side makes of a device that tells nothing
            var token = GameServerHost.PlayerOf(device).pushToken;
            Assert.StartsWith("fcm-", token);
            Assert.Contains("< PushTokenNotification[" + token + "]", output);
            Assert.Contains("< PushNotificationRead[bonus,Your bonus is ready," + token + "]", output);
            Assert.True(output.IndexOf("< AppsflyerAssociate[]", StringComparison.Ordinal) > output.IndexOf("> MWelcome[", StringComparison.Ordinal));
        }
        finally
        {
            // Cleared again in case the program failed to start before the clear above.
            Environment.SetEnvironmentVariable("ZENMERIA_PUSH", null);
            GameServerHost.Stop();
        }
    }
}
