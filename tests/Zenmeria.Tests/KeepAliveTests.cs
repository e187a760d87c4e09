using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;
using static Zenmeria.Tests.StoreTests;

namespace Zenmeria.Tests;

// Keep-alive and resume: pings, AppActivate when the app comes back, the device's log for a server that asks for it;
// with the server down for a while, each request that got no answer is tolerated, queued or told as its kind says, and
// once the server is back the queue goes out in the same session.
[Collection("program")]
public class KeepAliveTests
{
    [Fact]
    public void Pings_resumes_and_gets_over_the_server_being_down()
    {
        const string device = "keepalive-device";
        var server = GameServerHost.Start();
        // Set before the program starts, so that the server asks for the device's log (checked
        // against "Pre Welcome is here!").
        GameServerHost.remoteLog = true;
        try
        {
            using var program = new ProgramProcess(server, device);
            // Thirty seconds leave time for a ping; pause then resume must send AppActivate,
            // looked for only between the resume and the next wait.
            var alive = program.Run("wait 30", "pause", "resume", "wait 2");
            Assert.Contains("< Pingo[pings=0]", alive);
            Assert.Contains("> EnginePing[stamp=0]", alive);
            Assert.Contains("< AppActivate[]", Part(alive, "> resume", "> wait"));
            Assert.Contains("Pre Welcome is here!", GameServerHost.PlayerOf(device).log);

            // Only the server stops. The program keeps running, and every request from now on
            // times out.
            GameServerHost.Stop();
            // Each step sends one kind of request: the ping is tolerated, the daily bonus is
            // queued, and the feedback raises the No connection popup.
            var down = program.Run("wait 50", "click LobbyMenu/DailyButton", "wait 5", "click hud(Clone)/MenuButton", "wait 1",
                "click hud(Clone)/MenuScreen/Container/LCButton", "wait 1", "type hud(Clone)/MenuScreen/FeedbackDisplay/InputField Lovely_little_game",
                "click hud(Clone)/MenuScreen/FeedbackDisplay/GenericButton", "wait 5", "tree");
            Assert.Contains("[TOLERANCE] Failed to deliver com.zalrotor.domain.domain.main.Pingo:[TIMEOUT]", down);
            Assert.Contains("[QUEUE] Failed to deliver com.zalrotor.zenmeria.domain.bonus.BonusRequest:[TIMEOUT]", down);
            Assert.Contains("[POPUP] Failed to deliver com.zalrotor.domain.domain.feedback.Feedback:[TIMEOUT]", down);
            Assert.Contains("Title \"No connection\"", Tree(down));

            // Same port as before, so the running program reaches the new server without a
            // restart.
            GameServerHost.Start(new Uri(server).Port);
            var back = program.Run("wait 15", "tree");
            Assert.Contains("> Bonus[", back); // the queued request
            Assert.Contains("> Ack[acked=UserDump]", back); // the failures, dumped meanwhile
            Assert.DoesNotContain("NetworkPopup", Tree(back));
            Assert.DoesNotContain("> Reload[]", back);
            Assert.Empty(GameServerHost.PlayerOf(device).feedback); // told, not kept
        }
        finally { GameServerHost.Stop(); }
    }
}
