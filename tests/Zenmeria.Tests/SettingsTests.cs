/*
 * These tests run the client against a started server, open the hud's menu and click through it,
 * then check the printed output and the player record that GameServerHost.PlayerOf returns. The
 * volume is checked in the player's FX_VOLUME IFlag, the language in its TranslationLocale
 * property and in the texts of the next tree, and the feedback in its feedback list. Each test
 * stops the server in finally.
 */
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
            // After the language is chosen and confirmed, the 5 second wait lets the client log in
            // again before the menu is reopened and dumped; the links and the account status are
            // clicked last.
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
            // The language item that was clicked is stored on the server as da_DK.
            Assert.Equal("da_DK", player.props["TranslationLocale"]);
            // Reload is the server's answer to the language change, and it makes the client log in
            // again.
            Assert.Contains("> Reload[]", output);
            // The first plain tree comes after the reload, so its texts and coins are Danish:
            // 5.000 with a dot, where the other tests show 5,000.
            var dansk = Part(output, "> tree", "> click");
            Assert.Contains("Text \"LYDSTYRKE\"", dansk);
            Assert.Contains("Text \"BUTIK\"", dansk);
            Assert.Contains("StatsText \"5.000\"", dansk);
            // The status button leads out to the login screen.
            Assert.Contains("loginscreen(Clone)", Last(output, "> tree NavigatorContainer"));
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void The_chosen_volume_is_the_one_of_the_next_login()
    {
        var server = GameServerHost.Start();
        try
        {
            // login opens the menu, and each press is one volume step.
            string[] login = { "wait 5", "click hud(Clone)/MenuButton", "wait 1" }, press = { "click " + Container + "/VolumeButton", "wait 1" };
            using (var program = new ProgramProcess(server, "volume-device")) program.Run(login.Concat(press).Concat(press).ToArray()); // full, none, a quarter
            // The player's iflags are taken once here and read again after the second login.
            var volume = GameServerHost.PlayerOf("volume-device").iflags;
            // One press gives 100 and two give 75, so every press after the first takes 25 off.
            Assert.Equal(75, volume[PVBIFlagInventory.FX_VOLUME]);
            // A new process under the same device name is a fresh login of the same player.
            using (var program = new ProgramProcess(server, "volume-device"))
            {
                program.Run(login);
                // The login leaves the stored 75 as it was.
                Assert.Equal(75, volume[PVBIFlagInventory.FX_VOLUME]);
                program.Run(press.Append("wait 3").ToArray());
                Assert.Equal(50, volume[PVBIFlagInventory.FX_VOLUME]); // a quarter more
            }
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void Sends_feedback_after_an_empty_one_is_refused_and_again_and_cancel_closes_each_time()
    {
        // send[2] is the display's second GenericButton, the one that cancels it.
        const string display = Menu + "/FeedbackDisplay", send = display + "/GenericButton", open = "click " + Container + "/LCButton";
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, "feedback-device");
            // This sends an empty comment first, then two typed comments, then opens the display
            // and cancels it twice.
            var output = program.Run("wait 5", "click hud(Clone)/MenuButton", "wait 1", open, "wait 1", "click " + send, "wait 1", "tree " + display,
                "type " + display + "/InputField Lovely_little_game", "click " + send, "wait 5", open, "wait 1",
                "type " + display + "/InputField Second_little_comment", "click " + send, "wait 5",
                open, "wait 1", "click " + send + "[2]", "wait 2", open, "wait 1", "click " + send + "[2]", "wait 2", "tree " + Menu);
            // The dump taken right after the empty send shows the refusal.
            Assert.Contains("ErrorMsg \"Your comment could not be sent.\"", Part(output, "> tree " + display, "> type"));
            // Only the two typed comments are stored, in order; the empty send and the cancelled
            // openings add nothing.
            Assert.Equal(new[] { "Lovely_little_game", "Second_little_comment" }, GameServerHost.PlayerOf("feedback-device").feedback);
            // After the second cancel, the display is gone from the menu.
            Assert.DoesNotContain("FeedbackDisplay", Last(output, "> tree " + Menu));
        }
        finally { GameServerHost.Stop(); }
    }
}
