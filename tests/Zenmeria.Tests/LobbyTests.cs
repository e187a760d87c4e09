using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;

namespace Zenmeria.Tests;

// The lobby as a new player finds it: Siri's island is open, Monkey's and Bat's doors are kept closed by the flags.
[Collection("program")]
public class LobbyTests
{
    /// <summary>
    /// The Play button on Siri's island, the one in view when the lobby opens.
    /// </summary>
    const string SiriPlay = "click Rail3DHolder/SIRI ISLANDButton/gameinfo(Clone)/Canvas/accessGame/btPlay";

    [Fact]
    public void Enters_a_game_and_the_Hud_Exit_goes_back_to_the_lobby()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server);
            var game = program.Run("wait 5", SiriPlay, "wait 5", "tree");
            Assert.Contains("< SiriHello[", game);
            Assert.Contains("> GameWelcome[gameSessionId=", game);
            Assert.Contains("ExitButton [click]", Tree(game));
            Assert.Contains("CanvasGameMiddle", Tree(game));
            Assert.DoesNotContain("LobbyNavigator", Tree(game));

            var lobby = program.Run("click hud(Clone)/ExitButton", "wait 5", "tree");
            Assert.Contains("LobbyNavigator", Tree(lobby));
            Assert.Contains("btPlay [click]", Tree(lobby));
            Assert.DoesNotContain("ExitButton", Tree(lobby));
            Assert.DoesNotContain("CanvasGameMiddle", Tree(lobby));
        }
        finally { GameServerHost.Stop(); }
    }

    // Siri's and Bat's loaders show the game's logo in the player's language (its art is a blank sprite): none is missing.
    [Fact]
    public void Entering_Siri_or_Bat_misses_no_sprite()
    {
        var server = GameServerHost.Start();
        try
        {
            using (var siri = new ProgramProcess(server, "logo-siri"))
            {
                var output = siri.Run("wait 5", SiriPlay, "wait 5");
                Assert.Contains("< SiriHello[", output);
                Assert.DoesNotContain("missing sprite", output);
            }
            GameServerHost.granted.Add(3); // opens Bat
            using var bat = new ProgramProcess(server, "logo-bat");
            var entered = bat.Run(RoundTests.Enter("bat"));
            Assert.Contains("< BatHello[", entered);
            Assert.DoesNotContain("missing sprite", entered);
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void A_locked_door_does_not_load_its_game()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server);
            // The drag swipes to Monkey's island, so the later Play click acts on Monkey's locked
            // door, not on Siri.
            var output = program.Run("wait 5", "drag LobbyNavigator/ScrollView -450 0", "wait 1", "tree Rail3DHolder/MONKEY SPRINGButton", "tree LobbyMenu",
                "click LobbyNavigator/ScrollView/GameAccessButton", SiriPlay, "wait 5", "tree");
            // From Monkey's tree onward; the search for btPlay below is cut at the LobbyMenu tree
            // so that it covers Monkey's island only.
            var monkey = output.Substring(output.IndexOf("> tree Rail3DHolder/MONKEY", StringComparison.Ordinal));
            Assert.Contains("door(Clone)", monkey);
            Assert.DoesNotContain("btPlay", monkey.Substring(0, monkey.IndexOf("> tree LobbyMenu", StringComparison.Ordinal)));
            Assert.Contains("LeftArrowButton", monkey); // swiped off the first island
            // the door stays shut, and Play acts on the island in view: no game hello, no loader, still the lobby
            Assert.DoesNotContain("Hello[game=", output);
            Assert.DoesNotContain("LOADER", Tree(output));
            Assert.Contains("LobbyNavigator", Tree(output));
            Assert.DoesNotContain("ExitButton", Tree(output));
        }
        finally { GameServerHost.Stop(); }
    }
}
