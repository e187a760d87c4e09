using com.zalrotor.zenmeria.stats;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;
using static Zenmeria.Tests.StoreTests;

namespace Zenmeria.Tests;

// The Hud's settings menu: volume (kept in the player's IFlags on the server), language (written to the server, which
// has the client log in again with the texts in it), the links, the account status, and the feedback.
[Collection("program")]
public class SettingsTests
{
    const string Menu = "hud(Clone)/MenuScreen", Container = Menu + "/Container";

    [Fact]
    public void Changes_volume_and_language_opens_the_links_and_the_account_screen()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, "settings-device");
            var output = program.Run("wait 5", "click hud(Clone)/MenuButton", "wait 1", "click " + Container + "/VolumeButton", "wait 2",
                "click " + Container + "/LanguageButton", "wait 1", "click " + Menu + "/LanguageSelector/languageitem(Clone)", "wait 1",
                "click " + Menu + "/LanguageSelector/GenericButton", "wait 5", "click hud(Clone)/MenuButton", "wait 1", "tree",
                "click " + Container + "/FanpageButton", "click " + Container + "/StudioButton", "click " + Container + "/SupportButton", "wait 1",
                "click hud(Clone)/MenuButton", "wait 1", "click " + Container + "/status", "wait 3", "tree NavigatorContainer");
            var player = GameServerHost.PlayerOf("settings-device");
            Assert.Equal(100, player.iflags[PVBIFlagInventory.FX_VOLUME]); // from full volume to none
            Assert.Contains("[OpenURL] http://studio.example/support.html", output);
            Assert.Contains("[OpenURL] https://www.facebook.com/ExampleGamePage/", output);
            Assert.Contains("[OpenURL] https://studio.example", output);
            Assert.Equal("da_DK", player.props["TranslationLocale"]);
            Assert.Contains("> Reload[]", output);
            var dansk = Part(output, "> tree", "> click");
            Assert.Contains("Text \"LYDSTYRKE\"", dansk);
            Assert.Contains("Text \"BUTIK\"", dansk);
            Assert.Contains("StatsText \"5.000\"", dansk);
            Assert.Contains("loginscreen(Clone)", Last(output, "> tree NavigatorContainer"));
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void Sends_feedback_to_the_server_and_refuses_an_empty_one()
    {
        var server = GameServerHost.Start();
        try
        {
            string[] open = { "wait 5", "click hud(Clone)/MenuButton", "wait 1", "click " + Container + "/LCButton", "wait 1" };
            using (var program = new ProgramProcess(server, "feedback-device"))
            {
                var sent = program.Run(open.Concat(new[] { "type " + Menu + "/FeedbackDisplay/InputField Lovely_little_game",
                    "click " + Menu + "/FeedbackDisplay/GenericButton", "wait 1", "tree " + Menu + "/FeedbackDisplay" }).ToArray());
                Assert.Contains("Thanks \"THANKS FOR YOUR COMMENT!\"", Last(sent, "> tree " + Menu + "/FeedbackDisplay"));
            }
            Assert.Equal(new[] { "Lovely_little_game" }, GameServerHost.PlayerOf("feedback-device").feedback);

            // the send button takes one press a menu (Enable() without re-enabling): the empty one in a program of its own
            using (var program = new ProgramProcess(server, "feedback-device"))
            {
                var empty = program.Run(open.Concat(new[] { "click " + Menu + "/FeedbackDisplay/GenericButton", "wait 1", "tree " + Menu + "/FeedbackDisplay" }).ToArray());
                Assert.Contains("ErrorMsg \"Your comment could not be sent.\"", Last(empty, "> tree " + Menu + "/FeedbackDisplay"));
                Assert.DoesNotContain("< Feedback[", empty);
            }
            Assert.Single(GameServerHost.PlayerOf("feedback-device").feedback);
        }
        finally { GameServerHost.Stop(); }
    }
}
