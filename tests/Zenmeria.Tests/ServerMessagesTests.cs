/*
 * Each test starts the game server, runs a client program against it under a device name, changes
 * the server's state through GameServerHost, then runs commands and checks the text that Run
 * returns. That text holds a "> " line for each command and for each message, so the asserts use
 * Part and Last to cut out one dump of the popup canvas at an echoed tree line. Every test stops
 * the server in finally, so a failed assert leaves none running for the next test in the
 * collection.
 */
using System.Text.RegularExpressions;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;
using static Zenmeria.Tests.StoreTests;

namespace Zenmeria.Tests;

// What the server pushes when its state calls for it (here set by the test's own calls): an inbox message, a reverse of
// coins to collect, coins for a fan page like, with the next ping; maintenance, to every request; the update notice, with
// the welcome of a client older than the server's version; a duplicate login, to a device whose account is played on another.
[Collection("program")]
public class ServerMessagesTests
{
    const string Popups = "NavigatorContainer/frontCanvas";

    [Fact]
    public void Shows_each_pushed_message_and_collects_its_coins()
    {
        const string device = "messages-device";
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, device);
            // The first wait comes before the server is given anything to push, so the three
            // messages reach the client with a later ping.
            program.Run("wait 5");
            GameServerHost.Inbox(device, "News", "A new island is coming", "https://studio.example/news");
            GameServerHost.Reverse(device, "Sorry for the outage", 500);
            GameServerHost.FanpageLike(device, 300);
            // The 40 second wait spans a ping; after that, each popup is dumped and then clicked
            // away in turn, so each later dump starts with the next popup.
            var pushed = program.Run("wait 40", "tree " + Popups, "click " + Popups + "/InboxPopup/PopupHolder/GenericButton",
                "click " + Popups + "/InboxPopup/PopupHolder/GenericButton[2]", "wait 1", "tree " + Popups, "click " + Popups + "/ReversePopup/GenericButton",
                "wait 1", "tree " + Popups, "click " + Popups + "/FanPageLikePopup/GenericButton[2]", "wait 1", "click " + Popups + "/FanPageLikePopup/GenericButton",
                "wait 8", "tree");
            // The first canvas dump, up to the next click, is the one that shows the inbox popup.
            Assert.Contains("Title \"News\"", Part(pushed, "> tree " + Popups, "> click"));
            Assert.Contains("[OpenURL] https://studio.example/news", pushed);
            // Part takes the first match, and the first dump begins with the inbox popup, so the
            // search string includes the canvas root with ReversePopup as its first child to reach
            // the second dump.
            var reverse = Part(pushed, "> tree " + Popups + "\nfrontCanvas\n  ReversePopup", "> click");
            Assert.Contains("Title \"Sorry for the outage\"", reverse);
            Assert.Contains("Text \"COLLECT\"", reverse);
            // The last canvas dump comes after the reverse is collected, so it is the one that
            // shows the like popup.
            Assert.Contains("Text \"Like our page and win 300 coins!\"", Last(pushed, "> tree " + Popups));
            Assert.Contains("[OpenURL] https://www.facebook.com/ExampleBingoPage/", pushed);
            Assert.Contains("< FanpageLikeCollection[]", pushed);
            // The final tree may hold no popup up to its ZalrotorInfo line, because all three
            // popups were closed.
            Assert.DoesNotContain("Popup", Part(Tree(pushed), "> tree", "ZalrotorInfo"));
            // 5,800 is the starting 5,000 plus the reverse's 500 and the like's 300; the server's
            // own count is checked as well as the hud's number.
            Assert.Contains("StatsText \"5,800\"", Tree(pushed));
            Assert.Equal(5800, GameServerHost.PlayerOf(device).coins);

            // Maintenance is switched on while the client runs, and its next request within the 40
            // seconds gets the MAINTENANCE error.
            GameServerHost.maintenance = true;
            var down = program.Run("wait 40", "tree " + Popups);
            Assert.Contains("> ErrorDto[message=MAINTENANCE]", down);
            Assert.Contains("We are under maintenance.", Last(down, "> tree " + Popups));

            // With maintenance off and the server's version set to 19, the login after the error
            // popup's button brings the welcome with the update notice.
            GameServerHost.maintenance = false;
            GameServerHost.version = 19;
            var update = program.Run("click " + Popups + "/ErrorPopup/GenericButton", "wait 5", "tree " + Popups, "click " + Popups + "/VersionInfo/GenericButton");
            Assert.Contains("> MWelcome[", update);
            Assert.Contains("Text \"A new version is available.\"", Last(update, "> tree " + Popups));
            // The click closed the error popup, so the update notice is the only popup left.
            Assert.DoesNotContain("ErrorPopup", Last(update, "> tree " + Popups));
            Assert.Contains("[OpenURL] market://details?id=com.example.bingoapp", update);
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void Inbox_messages_pushed_during_a_round_wait_for_its_end()
    {
        const string device = "inbox-round-device";
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, device);
            // A round is entered first, so that the messages below are pushed while it is being
            // played.
            program.Run(RoundTests.Enter("siri"));
            // This is assigned inside arrange, so it holds only the output of the two pause and
            // resume pairs.
            var pushed = "";
            RoundTests.PlayRound(program, arrange: () =>
            {
                GameServerHost.Inbox(device, "First", "One", null);
                GameServerHost.Inbox(device, "Second", "Two", null);
                pushed = program.Run("pause", "resume", "wait 1", "pause", "resume", "wait 1"); // each app activation brings one
            });
            // Two activations bring one InboxxMessages each, and neither may throw while the round
            // is still on.
            Assert.Equal(2, Regex.Matches(pushed, "> InboxxMessages").Count);
            Assert.DoesNotContain("Exception", pushed);
            Assert.Contains("Title \"Second\"", program.Run("wait 3", "tree " + Popups));
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void Sends_what_its_setting_names_to_a_player_that_logs_in()
    {
        // The setting is set before Start, so it is in place when the server starts; the title and
        // text it carries are the ones asserted below.
        Environment.SetEnvironmentVariable("ZENMERIA_MESSAGES", "inbox|News|A new island is coming");
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, "setting-device");
            var inbox = program.Run("wait 5", "tree " + Popups);
            Assert.Contains("Title \"News\"", inbox);
            Assert.Contains("Text \"GO\"", inbox); // no link: its button closes it
        }
        finally
        {
            // It is cleared so that later tests which start a server do not find it set.
            Environment.SetEnvironmentVariable("ZENMERIA_MESSAGES", null);
            GameServerHost.Stop();
        }
    }

    [Fact]
    public void A_device_whose_account_logged_in_on_another_device_is_told_so()
    {
        const string box = "NavigatorContainer/backCanvas/loginscreen(Clone)/centerBox";
        // Console.Out is kept so it can be put back in finally; until then the server's log goes
        // to mail.
        var stdout = Console.Out;
        var mail = new StringWriter(); // the server's log, where the code of each email is
        // The writer is Synchronized because the server writes to it while the test reads it with
        // ToString.
        Console.SetOut(TextWriter.Synchronized(mail));
        var server = GameServerHost.Start();
        try
        {
            // Code(k) types the k-th code found in the log: 0 for the first device's email and 1
            // for the second's, since each device asks in turn.
            string[] Code(int k) => new[] { "type " + box + "/codeInput " + Regex.Matches(mail.ToString(), @"code for \S+: (\d+)")[k].Groups[1].Value,
                "click " + box + "/GenericButton", "wait 4" };
            // This opens the email login from the hud and asks for a code for the same address, so
            // both devices reach one account.
            string[] email = { "wait 5", "click hud(Clone)/LoginNotification/attachInfoContainer/btnsContainer/emailBtn", "wait 1",
                "type " + box + "/input twice@example.com", "click " + box + "/GenericButton", "wait 2" };
            using var first = new ProgramProcess(server, "twice-1");
            first.Run(email);
            first.Run(Code(0));
            using var second = new ProgramProcess(server, "twice-2");
            second.Run(email);
            Assert.Contains("isReplace=True", second.Run(Code(1))); // the account, on a fresh device at once

            // The first device is still running; it gets NOT_VALIDATED on its next request within
            // 40 seconds, while the second device, which now holds the account, gets none.
            var told = first.Run("wait 40", "tree " + Popups);
            Assert.Contains("> ErrorDto[message=NOT_VALIDATED]", told);
            Assert.Contains("You logged in on another device.", Last(told, "> tree " + Popups));
            Assert.DoesNotContain("NOT_VALIDATED", second.Run("wait 40"));
        }
        finally
        {
            // Console.Out is restored so that later tests print to the real console again.
            Console.SetOut(stdout);
            GameServerHost.Stop();
        }
    }
}
