using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;
using static Zenmeria.Tests.StoreTests;

namespace Zenmeria.Tests;

// The power-ups catalogue from the lobby: the player's flags tell which of Siri's power-ups are owned (shown, their
// details in turn) and which are locked (a pin that tells where to get them).
[Collection("program")]
public class PowerupsTests
{
    const string Screen = "NavigatorContainer/backCanvas/powerupscreen(Clone)";

    [Fact]
    public void Shows_the_owned_power_up_and_tells_where_to_get_a_locked_one()
    {
        var server = GameServerHost.Start();
        GameServerHost.granted.Add(3004); // the Rocket (second of the flags, fifth of the names)
        try
        {
            using var program = new ProgramProcess(server, "powerups-device");
            // The last tree follows the click on a pin, which shows the locked text in place of
            // the Rocket's.
            var output = program.Run("wait 5", "click LobbyMenu/PowersButton", "wait 2", "tree Powerups3DHolder", "tree " + Screen,
                "click " + Screen + "/PowersHolder/poweruppin(Clone)", "wait 1", "tree " + Screen);
            // Between the two trees: only the 3D holder, where owned power-ups appear.
            var owned = Part(output, "> tree Powerups3DHolder", "> tree " + Screen);
            Assert.Contains("rocket(Clone)", owned);
            Assert.DoesNotContain("sun(Clone)", owned);
            var shown = Part(output, "> tree " + Screen, "> click");
            Assert.Contains("PowerupTitle \"ROCKET\"", shown);
            Assert.Contains("PowerupDesc \"MARKS A NUMBER OF THE COLUMN YOU CHOOSE\"", shown);
            Assert.Equal(5 + 9, Count(shown, "poweruppin(Clone) [click]")); // Siri's other five, and the empty places
            // The screen after the pin click, which tells where to get a locked power-up.
            var locked = Last(output, "> tree " + Screen);
            Assert.Contains("NoPower \"Get power-ups playing Siri\"", locked);
            Assert.DoesNotContain("PowerupTitle \"ROCKET\"", locked);
        }
        finally { GameServerHost.Stop(); }
    }
}
