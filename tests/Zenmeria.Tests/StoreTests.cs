using GameServer;
using Stores;
using Xunit;
using static Zenmeria.Tests.LoginTests;

namespace Zenmeria.Tests;

// The store from the lobby: the products come from the server; the app store stand-in answers each purchase unpaid,
// but the one after the test's own AppStore.PayNext(), whose coins the server's validation hands over.
[Collection("program")]
public class StoreTests
{
    const string Store = "NavigatorContainer/backCanvas/storescreen(Clone)", Popups = "NavigatorContainer/frontCanvas";

    [Fact]
    public void An_unpaid_pack_fails_and_keeps_the_coins_a_paid_one_adds_them()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, "store-device");
            var unpaid = program.Run("wait 5", "click LobbyMenu/StoreButton", "wait 2", "tree " + Store,
                "click " + Store + "/ChipsHolder/storechipbutton(Clone)", "tree " + Popups, "wait 1", "tree");
            // Five packs are expected from the server's list.
            Assert.Equal(5, Count(Part(unpaid, "> tree " + Store, "> click"), "storechipbutton(Clone) [click]"));
            Assert.Contains("TextAmount \"35,000\"", unpaid);
            Assert.Contains("PaymentWaitPopup", Part(unpaid, "> tree " + Popups, "> wait 1"));
            Assert.Contains("> PaymentCheckFailed[", unpaid);
            Assert.Contains("Title \"The purchase failed.\"", Tree(unpaid));
            Assert.Contains("StatsText \"5,000\"", Tree(unpaid));

            // Only the next purchase is paid, so the one before it failed.
            AppStore.PayNext();
            var paid = program.Run("click " + Popups + "/PaymentErrorPopup/GenericButton", "click hud(Clone)/ExitButton", "wait 1",
                "click hud(Clone)/HudStatsDisplay/StatsDisplay", "wait 2", "click " + Store + "/ChipsHolder/storechipbutton(Clone)", "wait 8", "tree");
            Assert.Contains("> SimpleMobPayment[", paid);
            Assert.DoesNotContain("Popup", Tree(paid));
            // The pack adds 1,000: 5,000 becomes 6,000.
            Assert.Contains("StatsText \"6,000\"", Tree(paid));
            Assert.Equal(6000, GameServerHost.PlayerOf("store-device").coins);
        }
        finally { GameServerHost.Stop(); }
    }

    /// <summary>
    /// This counts matches that do not overlap. If "ab" occurs 3 times, the text shrinks by 6, and
    /// 6 / 2 gives 3. An empty part divides by zero.
    /// </summary>
    internal static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

    /// <summary>The output from the last line equal to line, to the end.</summary>
    internal static string Last(string output, string line) => output.Substring(output.LastIndexOf(line + "\n", StringComparison.Ordinal));

    /// <summary>The output from the first from to the next line that starts with to.</summary>
    internal static string Part(string output, string from, string to)
    {
        // The search for the end starts past the start, so a "from" that also begins with "to"
        // does not end at itself. The "\n" means "to" must begin a line.
        int start = output.IndexOf(from, StringComparison.Ordinal), end = output.IndexOf("\n" + to, start + 1, StringComparison.Ordinal);
        // With no line starting with "to", the part runs to the end. With no "from", start is -1
        // and Substring throws.
        return output.Substring(start, (end < 0 ? output.Length : end) - start);
    }
}
