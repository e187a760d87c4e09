using System.Text.RegularExpressions;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.main;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;

namespace Zenmeria.Tests;

// The starts the code offers its developers: one game alone in the skull harness (--game monkey|siri), the server test's
// OnGUI button (--game servertest), the payout validation and the forced balls, both shut under the production Profile.
[Collection("program")]
public class DeveloperStartsTests
{
    /// <summary>
    /// One click per slot of the 5x5 card, named by row and column: i = 7 gives slot_1_2.
    /// </summary>
    static readonly string[] Daub = Enumerable.Range(0, 25).Select(i => $"click CanvasGameMiddle/Card/Slots/slot_{i / 5}_{i % 5}").ToArray();

    [Theory]
    [InlineData("monkey", "MONKEY STARTUP", "< MonkeyHello[")]
    [InlineData("siri", "SIRI STARTUP", "< SiriHello[")]
    public void The_skull_harness_plays_a_round_of_its_game(string game, string startup, string hello)
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, args: "--game " + game);
            var start = program.Run("wait 5", "tree CanvasGameMiddle/PlayButton");
            Assert.Contains(startup, start);
            Assert.Contains("> MWelcome[", start);
            Assert.Contains(hello, start);
            Assert.Contains("> GameWelcome[", start);
            Assert.Contains("PlayButton [click]", start);

            // the player daubs every slot each second until the round ends or offers extras, then ends it
            var round = program.Run("click CanvasGameMiddle/PlayButton", "wait 1", "tree CanvasGameMiddle/RegularBalls");
            Assert.Matches(@"ball_\d+", round);
            // At most 40 passes of about a second each. The loop stops as soon as the round can be
            // ended or a new one played.
            for (int i = 0; i < 40 && !round.Contains("ButtonEnd [click]") && !round.Contains("PlayButton [click]"); i++)
                round = program.Run(Daub.Prepend("wait 1").Append("tree CanvasGameFront/ButtonEnd").Append("tree CanvasGameMiddle/PlayButton").ToArray());
            var end = program.Run("click CanvasGameFront/ButtonEnd", "wait 5", "tree CanvasGameMiddle/PlayButton");
            Assert.Contains("PlayButton [click]", end);
            // Any exception the program prints in any phase fails the test, even if the round went
            // on.
            Assert.DoesNotContain("Exception", start + round + end);
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void The_server_test_button_plays_a_round_a_click_and_prints_each_draw()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, args: "--game servertest");
            var output = program.Run("wait 5", "click MonkeyRound", "click MonkeyRound");
            Assert.Contains("> MWelcome[", output);
            // Each click plays one round, printed at draws=0 and again at draws=22, so two clicks
            // give two of each.
            Assert.Equal(2, Regex.Matches(output, @"Round\[draws=0\n").Count);
            Assert.Equal(2, Regex.Matches(output, @"Round\[draws=22\n").Count);
            Assert.DoesNotContain("Exception", output);
        }
        finally { GameServerHost.Stop(); }
    }

    // ZENMERIAValidation.setup turns on Profile.ME.validationMode, which the production profile refuses before anything
    // is simulated; the non-production ProfileGhost cannot stand beside it (one profile a process).
    [Fact]
    public void Payout_validation_is_refused_under_the_production_profile()
    {
        // The production profile is the one set in this test process; the checks below rely on it.
        Assert.True(Profile.ME.production);
        Assert.Throws<ZalrotorException>(() => new MonkeyValidation().process());
        Assert.Throws<ZalrotorException>(() => new SiriValidation().process());
        // The refused setup leaves validation mode off.
        Assert.False(Profile.ME.validationMode);
        // The second profile fails in its static initializer, so the error arrives wrapped in
        // TypeInitializationException.
        var ghost = Assert.Throws<TypeInitializationException>(() => ProfileGhost.ME);
        Assert.Contains("singleton already set", ghost.InnerException.Message);
    }

    [Fact]
    public void Forced_balls_are_off_under_the_production_profile()
    {
        Assert.False(MonkeyDebugger.debug);
        Assert.False(SiriDebugger.debug);
        // With debugging off, asking for the debugger singleton throws.
        Assert.Throws<ZalrotorException>(() => MonkeyDebugger.ME);
        Assert.Throws<ZalrotorException>(() => SiriDebugger.ME);
    }
}
