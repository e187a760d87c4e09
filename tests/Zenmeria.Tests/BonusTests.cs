using System.Text;
using System.Text.RegularExpressions;
using AMF;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.domain.level;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;
using Bat = com.zalrotor.zenmeria.bat.components.bonus.wheel.WheelItem;
using Monkey = com.zalrotor.zenmeria.monkey.components.bonus.wheel.WheelItem;
using Siri = com.zalrotor.zenmeria.siri.components.bonus.wheel.WheelItem;

namespace Zenmeria.Tests;

// The level-up wheel, the progressive jackpot and the time bonus, as a new player meets them (each on a device of its own).
[Collection("program")]
public class BonusTests
{
    const string SiriPlay = "click Rail3DHolder/SIRI ISLANDButton/gameinfo(Clone)/Canvas/accessGame/btPlay";
    const string FirstBonus = "NavigatorContainer/backCanvas/timebonusscreen(Clone)/TimeBonusList/ItensHolder/timebonusbigitem(Clone)/ButtonCollect";

    [Fact]
    public void Rounds_fill_the_level_bar_and_the_wheel_gives_its_prize()
    {
        var server = GameServerHost.Start();
        try
        {
            string coins;
            using (var program = new ProgramProcess(server, "bonus-wheel"))
            {
                program.Run("wait 5", SiriPlay, "wait 6");
                // two matched balls fill the first level: a round or two, and the crab calls
                var called = "";
                for (int round = 0; round < 3 && !called.Contains("sirialert(Clone) [click]"); round++)
                    called = PlayRound(program) + program.Run("wait 3", "tree MascotContainer");
                Assert.Contains("sirialert(Clone) [click]", called);

                var wheel = program.Run("click MascotContainer", "wait 10", "tree CanvasBonus/BonusWheelScreen/Wheel/WheelItems");
                Assert.Contains("< LevelUpTrigger[level=1]", wheel);
                Assert.Matches(@"> LevelUpSession\[(,\w+Item\[[^\]]*\]?\]){8}\]", wheel);
                Assert.Equal(8, Regex.Matches(wheel, @"\n  Child\d\n").Count);

                // up to level 3 the wheel stops on the next power: Siri's leaf
                var spin = program.Run("click CanvasBonus/BonusWheelScreen/Wheel/WheelButton", "wait 8", "tree WheelPrizeContainer");
                Assert.Contains("leaf(Clone) [click]", spin);
                var prize = program.Run("click WheelPrizeContainer/leaf(Clone)", "wait 1", "tree BonusLabel", "wait 10", "tree");
                Assert.Contains("Label \"NEW POWER-UP\"", prize);
                Assert.Contains("< StatsFlags[", prize);
                Assert.Contains("labelLevel \"LV 01\"", Tree(prize));
                Assert.DoesNotContain("Exception", prize);
                coins = Regex.Match(Tree(prize), "StatsText \"([^\"]*)\"").Groups[1].Value;
            }
            // the server kept what the Hud showed: the coins, the level and the power won
            using (var again = new ProgramProcess(server, "bonus-wheel"))
            {
                var back = again.Run("wait 5", SiriPlay, "wait 6", "tree");
                Assert.Contains("StatsText \"" + coins + "\"", Tree(back));
                Assert.Contains("labelLevel \"LV 01\"", Tree(back));
            }
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void The_stake_of_a_round_goes_into_the_jackpot_of_its_game()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, "bonus-jackpot");
            var welcome = program.Run("wait 5", SiriPlay, "wait 6");
            Assert.Contains("< JackpotRequest[", welcome);
            Assert.Contains("> Jackpots[Siri=25000,Monkey=25000,Bat=25000]", welcome);
            var round = PlayRound(program) + program.Run("wait 3");
            Assert.Contains("valueCoin \"10\"", round);
            Assert.Contains("> Jackpots[Siri=25010,Monkey=25000,Bat=25000]", round);
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void The_time_bonus_is_collected_when_its_countdown_is_over_and_not_again_before()
    {
        var server = GameServerHost.Start();
        try
        {
            using var program = new ProgramProcess(server, "bonus-time");
            var open = program.Run("wait 5", "click LobbyMenu/DailyButton", "wait 3", "tree NavigatorContainer/backCanvas", "tree hud(Clone)");
            Assert.Contains("> Bonus[0,<100c,3a> <100c,3a> <100c,3a> <100c,3a>,<1000c,10p,3a>,28]", open);
            Assert.Matches("Text \"100\"\n +TimeBonusDiamond\n +ButtonCollect \\[click\\]", open);
            Assert.Matches("TextTime \"00:59:5\\d\"", open); // the next one, an hour later
            Assert.Contains("StatsText \"5,000\"", open);

            var collect = program.Run("click " + FirstBonus, "wait 5", "tree NavigatorContainer/backCanvas", "tree hud(Clone)");
            Assert.Contains("< BonusCollect[]", collect);
            Assert.Contains("> BonusCollected[", collect);
            Assert.Contains("< SDB[1]", collect); // the server is told of the coins
            Assert.Contains("StatsText \"5,100\"", collect);
            Assert.Contains("CollectedTag", collect);

            // again at once: every bonus is counting down, nothing to collect, on the screen or after opening it anew
            var again = program.Run("click " + FirstBonus, "click hud(Clone)/ExitButton", "wait 3", "click LobbyMenu/DailyButton", "wait 3",
                "tree NavigatorContainer/backCanvas", "tree hud(Clone)");
            Assert.Contains("no active object at " + FirstBonus, again);
            Assert.Matches(@"> Bonus\[35\d\d,", again);
            Assert.DoesNotContain("ButtonCollect [click]", again);
            Assert.Equal(4, Regex.Matches(again, "TextTime \"0\\d:5\\d:\\d\\d\"").Count);
            Assert.DoesNotContain("< BonusCollect", again);
            Assert.Contains("StatsText \"5,100\"", again);
        }
        finally { GameServerHost.Stop(); }
    }

    // The rules under them, on the game's own objects as they come from the server's bytes.

    [Fact]
    public void Each_item_of_the_wheel_stops_on_its_segment_in_each_game()
    {
        var gift = Read<SpecialItem>(new Ext("luip", new Ext("w", 2, 5, 50)));
        var coins = Read<MoneyItem>(new Ext("luim", new Ext("w", 2, 0, 25)));
        var energy = Read<MoneyItem>(new Ext("luim", new Ext("w", 2, 15, 0)));
        // the gift is money too, but its segment is the gift's, which spins again
        Assert.Equal(Siri.WheelItemState.GIFT_SPECIAL, Siri.GetItemState(gift));
        Assert.Equal(Monkey.WheelItemState.GIFT_SPECIAL, Monkey.GetItemState(gift));
        Assert.Equal(Bat.WheelItemState.GIFT_SPECIAL, Bat.GetItemState(gift));
        Assert.Equal((Siri.WheelItemState.CHIP, Monkey.WheelItemState.CHIP, Bat.WheelItemState.CHIP), (Siri.GetItemState(coins), Monkey.GetItemState(coins), Bat.GetItemState(coins)));
        Assert.Equal((Siri.WheelItemState.ENERGY, Monkey.WheelItemState.ENERGY, Bat.WheelItemState.ENERGY), (Siri.GetItemState(energy), Monkey.GetItemState(energy), Bat.GetItemState(energy)));
        // each game's powers have their segments; another game's power has none
        Assert.Equal(Siri.WheelItemState.POWERUP_LEAF, Siri.GetItemState(new PowerItem { power = new CollectableFlag(3001) }));
        Assert.Equal(Siri.WheelItemState.POWERUP_SUN, Siri.GetItemState(new PowerItem { power = new CollectableFlag(3006) }));
        Assert.Equal(Monkey.WheelItemState.POWERUP_COIN, Monkey.GetItemState(new PowerItem { power = new CollectableFlag(3007) }));
        Assert.Equal(Bat.WheelItemState.POWERUP_FLASHLIGHT, Bat.GetItemState(new PowerItem { power = new CollectableFlag(3013) }));
        Assert.Throws<ZalrotorException>(() => Siri.GetItemState(new PowerItem { power = new CollectableFlag(3007) }));
        Assert.Equal(Siri.WheelItemState.DAUBER, Siri.GetItemState(new DauberItem { dauber = new CollectableFlag(2002) }));
        Assert.Equal(Monkey.WheelItemState.SKIN, Monkey.GetItemState(new SkinItem { skin = new CollectableFlag(1002) }));
        // a new game's key: Bat, the last game to open, has no key on its wheel
        Assert.Equal(Siri.WheelItemState.KEY, Siri.GetItemState(new NewGameKeyItem()));
        Assert.Equal(Monkey.WheelItemState.KEY, Monkey.GetItemState(new NewGameKeyItem()));
        Assert.Throws<ZalrotorException>(() => Bat.GetItemState(new NewGameKeyItem()));
    }

    [Fact]
    public void After_a_hit_the_jackpot_starts_again_and_names_its_winner()
    {
        var jackpots = Read<Jackpots>(new Ext("js", new List<object>
        {
            new Ext("j", 1, new Ext("sir"), 25000f, new Ext("jw", new Ext("u", "Player 7", "", "", 7, null), 31250.5f, 150)),
            new Ext("j", 2, new Ext("mon"), 25010f, null),
        }));
        var siri = jackpots.getJackpot(SiriVBB.ME);
        Assert.Equal(25000f, siri.value);
        Assert.Equal(("Player 7", 31250.5f, 2), (siri.lastWinner.uinfo.firstName, siri.lastWinner.value, siri.lastWinner.minutesAgo()));
        Assert.Null(jackpots.getJackpot(MonkeyVBB.ME).lastWinner);
        Assert.Equal(25010f, jackpots.getJackpot(MonkeyVBB.ME).value);
    }

    [Fact]
    public void The_time_bonus_counts_down_from_the_moment_it_came()
    {
        static Ext Money(int powers, int coins) => new Ext("w", 3, powers, coins);
        var moneys = new List<object> { Money(0, 100), Money(0, 100), Money(0, 100), Money(10, 1000) };
        var ready = Read<Bonus>(new Ext("b", moneys, 25, Money(10, 1000), new List<object> { 0, 3600, 7200, 10800 }));
        Assert.True(ready.collectable);
        Assert.InRange(ready.secondsToGo(1), 3599, 3600);
        Assert.Equal((false, true), (ready.isPot(0), ready.isPot(3))); // the big bonus is the one of 150 coins or more

        var soon = Read<Bonus>(new Ext("b", moneys, 25, Money(10, 1000), new List<object> { 1, 3601, 7201, 10801 }));
        Assert.False(soon.collectable);
        Thread.Sleep(1100);
        Assert.True(soon.collectable);
        Assert.InRange(soon.secondsToGo(1), 3599, 3600);
    }

    static readonly Dictionary<string, Func<IExternalizable>> aliases = new Dictionary<string, Func<IExternalizable>>
    {
        ["w"] = () => new StatsMoney(), ["luim"] = () => new MoneyItem(), ["luip"] = () => new SpecialItem(), ["b"] = () => new Bonus(),
        ["js"] = () => new Jackpots(), ["j"] = () => new Jackpot(), ["jw"] = () => new JackpotWinner(), ["u"] = () => new UserInfo(),
        ["sir"] = () => new SiriVBB(), ["mon"] = () => new MonkeyVBB(),
    };

    /// <summary>A Dto as the client reads it from the bytes the server sends of it.</summary>
    static T Read<T>(Ext dto)
    {
        var bytes = new MemoryStream();
        new Amf3Writer(bytes, o => ((Ext)o).alias).WriteObject(dto);
        bytes.Position = 0;
        return (T)new Amf3Reader(bytes, alias => aliases[alias]()).ReadObject();
    }

    /// <summary>A round of Siri as a player plays it: Play, a tap on each number of the card as its ball comes, and End when
    /// extra balls are offered, until Play is back. Gives what the program printed.</summary>
    internal static string PlayRound(ProgramProcess program)
    {
        var card = Regex.Matches(program.Run("tree CanvasGameMiddle/Card/Slots"), "(slot_\\d_\\d) \"[^\"]*\" \\[click\\]\n +Text \"(\\d+)\"")
            .ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
        var log = new StringBuilder(program.Run("tree CanvasGameMiddle/PlayButton", "click CanvasGameMiddle/PlayButton", "wait 1"));
        for (int i = 0; i < 60; i++)
        {
            var step = program.Run("wait 1", "tree CanvasGameMiddle/RegularBalls", "tree CanvasGameFront/ButtonEnd", "tree CanvasGameMiddle/PlayButton");
            log.Append(step);
            if (step.Contains("PlayButton [click]")) return log.ToString();
            if (step.Contains("ButtonEnd [click]")) log.Append(program.Run("click CanvasGameFront/ButtonEnd"));
            foreach (Match ball in Regex.Matches(step, "ball_(\\d+)\n"))
                if (card.Remove(ball.Groups[1].Value, out var slot)) log.Append(program.Run("click CanvasGameMiddle/Card/Slots/" + slot));
        }
        throw new TimeoutException("the round did not end");
    }
}
