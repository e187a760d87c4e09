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
    const string FirstBonus = "NavigatorContainer/backCanvas/timebonusscreen(Clone)/TimeBonusList/ItensHolder/timebonusbigitem(Clone)/ButtonCollect";

    // Each game has its wheel. Monkey opens with its flag (2); Bat with its own (3) and Monkey's, as for a player who opened them in turn.
    // Monkey again with its first four powers held, so that the power on its wheel is the snowball, which has a segment of its own.
    [Theory]
    [InlineData("siri", new int[0], "WheelPrizeContainer/leaf(Clone)", "ItemPowerupLeaf")]
    [InlineData("monkey", new[] { 2 }, "MascotContainer/coin(Clone)", "ItemPowerup0")]
    [InlineData("monkey", new[] { 2, 3007, 3008, 3009, 3010 }, "MascotContainer/snowball(Clone)", "ItemPowerup4")]
    [InlineData("bat", new[] { 2, 3 }, "CanvasBonus/BonusWheelScreen/Wheel/flashlightpower(Clone)", "ItemPowerup1")]
    public void Rounds_fill_the_level_bar_and_the_wheel_gives_its_prize(string game, int[] flags, string power, string segment)
    {
        var server = GameServerHost.Start();
        GameServerHost.granted.AddRange(flags);
        var enter = RoundTests.Enter(game);
        try
        {
            int coins;
            using (var program = new ProgramProcess(server, "wheel-" + segment))
            {
                program.Run(enter);
                // two matched balls fill the first level: a round or two, and the mascot calls
                var called = "";
                for (int round = 0; round < 3 && !called.Contains(game + "alert(Clone) [click]"); round++)
                {
                    RoundTests.PlayRound(program);
                    called = program.Run("wait 3", "tree MascotContainer");
                }
                Assert.Contains(game + "alert(Clone) [click]", called);

                var wheel = program.Run("click MascotContainer", "wait 10", "tree CanvasBonus/BonusWheelScreen/Wheel/WheelItems");
                Assert.Contains("< LevelUpTrigger[level=1]", wheel);
                Assert.Matches(@"> LevelUpSession\[(,\w+Item\[[^\]]*\]?\]){8}\]", wheel);
                Assert.Equal(8, Regex.Matches(wheel, @"\n  Child\d\n  +Item").Count);
                Assert.Contains("\n    " + segment + "\n", wheel); // the segment of the game's next power

                // up to level 3 the wheel stops on the game's next power, which the player takes
                var prize = program.Run("click CanvasBonus/BonusWheelScreen/Wheel/WheelButton", "wait 8", "click " + power, "wait 1", "tree BonusLabel", "wait 10", "tree");
                Assert.Contains("Label \"NEW POWER-UP\"", prize);
                Assert.Contains("< StatsFlags[", prize);
                Assert.Contains("labelLevel \"LV 01\"", Tree(prize));
                Assert.Contains("PlayButton [click]", Tree(prize));
                coins = RoundTests.Look(program).coins;
            }
            // the server kept what the Hud showed: the coins and the level
            using (var again = new ProgramProcess(server, "wheel-" + segment))
            {
                var back = RoundTests.Look(again, enter.Append("tree CanvasGameBack/UserLevel").ToArray());
                Assert.Equal(coins, back.coins);
                Assert.Contains("labelLevel \"LV 01\"", back.text);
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
            var welcome = RoundTests.Look(program, RoundTests.Enter("siri")).text;
            Assert.Contains("< JackpotRequest[", welcome);
            var pools = Regex.Match(welcome, @"> Jackpots\[Siri=(\d+),(Monkey=\d+,Bat=\d+)\]"); // as other players left them
            Assert.True(pools.Success, "no jackpots at the welcome");
            Assert.Contains("valueCoin \"10\"", welcome);
            var round = string.Concat(RoundTests.PlayRound(program).Select(t => t.text)) + program.Run("wait 3");
            int siri = int.Parse(pools.Groups[1].Value);
            Assert.Contains("> Jackpots[Siri=" + (siri + 10) + "," + pools.Groups[2].Value + "]", round);
            Assert.DoesNotContain("Siri=" + (siri + 20), round); // once: the next pings bring nothing more
        }
        finally { GameServerHost.Stop(); }
    }

    [Fact]
    public void The_time_bonus_is_collected_when_its_countdown_is_over_and_not_again_before()
    {
        var server = GameServerHost.Start();
        try
        {
            using (var program = new ProgramProcess(server, "bonus-time"))
            {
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
                Assert.Contains("no active object at " + FirstBonus, program.Run("click " + FirstBonus)); // and nothing left to collect
            }
            // back later on the same device: the server kept the coins and the countdown, and every bonus is still to come
            using (var again = new ProgramProcess(server, "bonus-time"))
            {
                var reopen = again.Run("wait 5", "tree LobbyMenu/DailyButton", "click LobbyMenu/DailyButton", "wait 3", "tree NavigatorContainer/backCanvas", "tree hud(Clone)");
                Assert.Matches("Time \"00:5\\d:\\d\\d\"", reopen);
                Assert.Matches(@"> Bonus\[35\d\d,", reopen);
                Assert.Equal(4, Regex.Matches(reopen, "TextTime \"0\\d:5\\d:\\d\\d\"").Count);
                Assert.DoesNotContain("ButtonCollect [click]", reopen);
                Assert.Contains("StatsText \"5,100\"", reopen);
            }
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
        var key = new NewGameKeyItem();
        Assert.Equal((Siri.WheelItemState.KEY, Monkey.WheelItemState.KEY, Bat.WheelItemState.KEY), (Siri.GetItemState(key), Monkey.GetItemState(key), Bat.GetItemState(key)));
    }

    [Fact]
    public void A_jackpot_names_the_winner_of_its_last_hit_and_how_long_ago()
    {
        var jackpots = Read<Jackpots>(new Ext("js", new List<object>
        {
            new Ext("j", 1, new Ext("sir"), 25000f, new Ext("jw", new Ext("u", "Player 7", "", "", 7, null), 31250.5f, 150)),
            new Ext("j", 2, new Ext("mon"), 25010f, null),
        }));
        var winner = jackpots.getJackpot(SiriVBB.ME).lastWinner;
        Assert.Equal(("Player 7", 31250.5f, 2), (winner.uinfo.firstName, winner.value, winner.minutesAgo()));
        Assert.Null(jackpots.getJackpot(MonkeyVBB.ME).lastWinner); // Monkey's was never hit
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

        var soon = Read<Bonus>(new Ext("b", moneys, 25, Money(10, 1000), new List<object> { 2, 3602, 7202, 10802 }));
        Assert.False(soon.collectable);
        Thread.Sleep(1100);
        Assert.True(soon.collectable);
        Assert.InRange(soon.secondsToGo(1), 3598, 3600);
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
}
