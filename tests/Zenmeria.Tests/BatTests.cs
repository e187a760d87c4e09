/*
 * Drives the game client against a local test server and plays Bat the way a player would, reading
 * each screen as the text of its object tree. A Bat starts the server, grants the Bat flag and any
 * power flags, opens the Bat door from the lobby and reads the card off the slots. Play repeats a
 * cycle: act, wait half a second, read the tree, then queue the next clicks. It returns a Round
 * when the play button comes back. The tests then check the coin balance against stake, extras
 * paid and Prize. Dispose stops the program and then the server.
 */
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;

namespace Zenmeria.Tests;

// Bat as a player plays it: the lobby's Bat door (opened for the test's own device by the server's flags), a round
// with its daubs, extra balls and prize, a power-up, the power switch and too few coins. Cards and balls are random:
// the player reads the balls off the screen and daubs the card, as one does.
[Collection("program")]
public class BatTests
{
    /// <summary>
    /// BAT is the flag that opens the Bat door. CRYSTAL is one of the six power flags in POWERS,
    /// and the crystal test grants it alone.
    /// </summary>
    const int BAT = 3, CRYSTAL = 3017;
    static readonly int[] POWERS = { 3013, 3014, 3015, 3016, CRYSTAL, 3018 };
    /// <summary>
    /// Twelve lines of cell indices on the row-major 5×5 card: five rows, five columns (column 2 is
    /// 2, 7, 12, 17, 22) and the two diagonals; Prize counts how many of them the daubs fill.
    /// </summary>
    static readonly int[][] LINES = Enumerable.Range(0, 5).Select(r => Enumerable.Range(r * 5, 5).ToArray())
        .Concat(Enumerable.Range(0, 5).Select(c => Enumerable.Range(0, 5).Select(r => r * 5 + c).ToArray()))
        .Append(new[] { 0, 6, 12, 18, 24 }).Append(new[] { 4, 8, 12, 16, 20 }).ToArray();

    // The prize of a round's daubs: 30, 100, 300, 1000 for 1, 2, 3, 4 or more lines, 5000 for the whole card.
    static int Prize(ICollection<int> cells) =>
        cells.Count == 25 ? 5000 : new[] { 0, 30, 100, 300, 1000 }[Math.Min(4, LINES.Count(l => l.All(cells.Contains)))];

    /// <summary>
    /// Reads the first quoted number after a label, dropping thousands separators, so StatsText
    /// "5,100" gives 5100; int.Parse throws when the label is absent.
    /// </summary>
    static int Number(string tree, string text) => int.Parse(Regex.Match(tree, text + " \"([\\d,]+)\"").Groups[1].Value.Replace(",", ""));

    // The daubed slots: marked, or in a line made (a pattern's look).
    static IEnumerable<int> Marked(string tree) => Regex.Matches(tree, "slot_(\\d)_(\\d)(?: \"\")? \\[click\\]\\n\\s+Text \"\\d+\"\\n\\s+(Marked|Pattern)")
        .Select(m => int.Parse(m.Groups[1].Value) * 5 + int.Parse(m.Groups[2].Value));

    sealed class Round
    {
        /// <summary>
        /// Card cells from 0 to 24, in the order they were clicked.
        /// </summary>
        public readonly List<int> daubed = new List<int>();
        /// <summary>
        /// Extra balls bought, the coins paid for them, and the daubs made once a power-up icon has
        /// appeared.
        /// </summary>
        public int extras, paid, daubsAfterPower;
        /// <summary>
        /// power is the name before "power(Clone)" of the first icon that showed up after the
        /// round's first look.
        /// </summary>
        public string power, log, tree;
    }

    sealed class Bat : IDisposable
    {
        public readonly ProgramProcess program;
        public readonly string entered;
        public readonly int[] card;

        public Bat(string device, params int[] powers)
        {
            var server = GameServerHost.Start();
            GameServerHost.granted.Add(BAT);
            GameServerHost.granted.AddRange(powers);
            program = new ProgramProcess(server, device);
            entered = program.Run("wait 5", "click LobbyNavigator/ScrollView/GameAccessButton", "wait 8", // the door's key turns
                "click Rail3DHolder/BAT CAVEButton/gameinfo(Clone)/Canvas/accessGame/btPlay", "wait 10");
            // Orders the matches by their row and column digits, "00" to "44", so index r*5+c
            // holds the number of slot_r_c, the same indexing Slot and LINES use.
            card = Regex.Matches(Tree(), "slot_(\\d)_(\\d)(?: \"\")? \\[click\\]\\n\\s+Text \"(\\d+)\"")
                .OrderBy(m => m.Groups[1].Value + m.Groups[2].Value).Select(m => int.Parse(m.Groups[3].Value)).ToArray();
        }

        public string Tree(params string[] before) => LoginTests.Tree(program.Run(before.Append("tree").ToArray()));

        /// <summary>
        /// Cell 13 maps to slot_2_3.
        /// </summary>
        static string Slot(int cell) => $"CanvasGameMiddle/Card/Slots/slot_{cell / 5}_{cell % 5}";

        /// <summary>Plays a round: daubs each ball of the card as it comes, chooses for the power-ups that ask, buys up to
        /// <paramref name="extras"/> extra balls while they are offered, then ends.</summary>
        public Round Play(int extras)
        {
            var round = new Round();
            var log = new StringBuilder(program.Run("wait 5", "click CanvasGameMiddle/PlayButton"));
            var next = new List<string>(); // what the player does, then sees half a second later
            // Icons already present on the first look are counted here, so only icons added later
            // are taken as a fired power-up.
            int before = 0;
            // At most 300 half-second looks; if the play button never comes back, the method
            // throws instead of hanging.
            for (int step = 0; step < 300; step++)
            {
                var output = program.Run(next.Append("wait 0.5").Append("tree").ToArray());
                var tree = LoginTests.Tree(output);
                log.Append(output);
                next.Clear();
                var icons = Regex.Matches(tree, "\\n  (\\w+)power\\(Clone\\) \\[click\\]").Select(m => m.Groups[1].Value).ToList(); // each power-up that fired
                if (step == 0) before = icons.Count;
                else if (icons.Count > before) round.power ??= icons[before];
                // One match per ball, whether in the row, an extra ball or the big ball; only one
                // alternative's group captures, so joining the three groups gives the number, and
                // a name like bola07 reads as 7.
                var drawn = Regex.Matches(tree, "\\n\\s+ball_(\\d+)\\n|extra_ball_(\\d+)|BigBall3D\\n\\s+bola0?(\\d+)")
                    .Select(m => int.Parse(m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value)).ToHashSet();
                // A cell is daubed once, in the look after its ball appears; daubs queued in the
                // same look that shows the icon already count as after the power.
                foreach (var cell in Enumerable.Range(0, 25).Where(c => drawn.Contains(card[c]) && !round.daubed.Contains(c)))
                {
                    next.Add("click " + Slot(cell));
                    round.daubed.Add(cell);
                    if (round.power != null) round.daubsAfterPower++;
                }
                if (Regex.Match(tree, "(Flashlight\\d) \\[click\\]") is { Success: true } light)
                    next.Add("click PowerupComp/flashlightpower(Clone)/Flashlights/" + light.Groups[1].Value);
                // The first unmarked cell answers a power-up that asks for a number.
                if (tree.Contains("\"CHOOSE ONE NUMBER\""))
                    next.Add("click " + Slot(Enumerable.Range(0, 25).Except(Marked(tree)).First()));
                // Extra balls are offered only while both the extra ball and the end button are
                // clickable; each look either buys one or ends the round.
                if (tree.Contains("BigBallExtra [click]") && tree.Contains("ButtonEnd [click]"))
                {
                    if (round.extras < extras)
                    {
                        round.extras++;
                        round.paid += tree.Contains("LabelValue") ? Number(tree, "LabelValue") : 0; // or FREE
                        next.Add("click CanvasGameMiddle/BallPanel/BigBallExtra");
                    }
                    else next.Add("click CanvasGameFront/ButtonEnd");
                }
                // Not checked on the first look; afterwards a clickable top-level play button
                // means the round is over.
                if (step > 0 && tree.Contains("\n  PlayButton [click]"))
                {
                    round.tree = tree;
                    round.log = log.ToString();
                    return round;
                }
            }
            throw new TimeoutException("the round did not end");
        }

        public void Dispose()
        {
            program.Dispose();
            GameServerHost.Stop();
        }
    }

    [Fact]
    public void A_round_draws_22_balls_takes_the_daubs_sells_an_extra_ball_and_pays_the_lines_made()
    {
        using var bat = new Bat("bat-round");
        Assert.Contains("< BatHello[", bat.entered);
        Assert.Contains("> GameWelcome[gameSessionId=", bat.entered);
        Assert.Equal(25, bat.card.Distinct().Count());
        // Column c % 5 holds 15 numbers: column 0 takes 1 to 15, column 4 takes 61 to 75.
        Assert.All(Enumerable.Range(0, 25), c => Assert.InRange(bat.card[c], 1 + c % 5 * 15, 15 + c % 5 * 15)); // B I N G O columns
        for (int n = 0; ; n++)
        {
            int coins = Number(bat.Tree(), "StatsText");
            var round = bat.Play(extras: 1);
            // Only ball_ nodes are counted, so the 22 excludes extra balls.
            Assert.Equal(22, Regex.Matches(round.tree, "\\n\\s+ball_\\d+\\n").Count);
            Assert.Equal(round.daubed.Order(), Marked(round.tree).Order());
            // For example, 5,000 coins, a 10 stake, 20 paid for an extra ball and one line give
            // 5000 − 10 − 20 + 30 = 5000; the 6-second wait lets the balance settle.
            Assert.Equal(coins - 10 - round.paid + Prize(round.daubed), Number(bat.Tree("wait 6"), "StatsText"));
            if (round.extras > 0) break;
            // Rounds go on until an extra ball is bought, with at most six tries.
            Assert.True(n < 5, "no extra ball was offered in 6 rounds");
        }
    }

    [Fact]
    public void The_crystal_fires_when_its_spot_is_daubed_and_pays_10_coins_for_each_number_daubed_after()
    {
        using var bat = new Bat("bat-crystal", CRYSTAL);
        for (int n = 0; ; n++)
        {
            var before = bat.Tree();
            int coins = Number(before, "StatsText"), powers = Number(before, "PowerText");
            var round = bat.Play(extras: 10);
            var after = bat.Tree("wait 6");
            // Each round with the power on uses one power.
            Assert.Equal(powers - 1, Number(after, "PowerText"));
            int crystals = Regex.Matches(round.log, "COLLECT CRYSTAL CALLED").Count;
            Assert.Equal(coins - 10 - round.paid + Prize(round.daubed) + 10 * crystals, Number(after, "StatsText"));
            // Each "COLLECT CRYSTAL CALLED" in the log adds 10 coins, and there is one for each
            // daub made after the crystal fired.
            Assert.Equal(round.daubsAfterPower, crystals);
            if (round.daubsAfterPower > 0) { Assert.Equal("crystal", round.power); break; } // it fired, and numbers were daubed after
            Assert.True(n < 19, "the crystal did not fire in 20 rounds");
        }
    }

    [Fact]
    public void The_power_switch_takes_the_power_off_the_stake_and_the_spots_off_the_card()
    {
        using var bat = new Bat("bat-switch", POWERS);
        var on = bat.Tree();
        Assert.Contains("valueEnergy \"1\"", on);
        // With the power on, the stake shows an energy of 1 and three power-up icons.
        Assert.Equal(3, Regex.Matches(on, "powerupicon\\(Clone\\)").Count);
        int powers = Number(on, "PowerText");

        var off = bat.Tree("click hud(Clone)/PowerDisplay", "wait 1");
        Assert.Contains("PowerLabel \"OFF\"", off);
        Assert.DoesNotContain("valueEnergy", off);
        Assert.DoesNotContain("powerupicon", off);
        int coins = Number(off, "StatsText");
        var round = bat.Play(extras: 0);
        Assert.Null(round.power);
        var after = bat.Tree("wait 6");
        // With the power off, the round uses no power and buys no extras, so only the stake and
        // the prize change the coins.
        Assert.Equal(powers, Number(after, "PowerText"));
        Assert.Equal(coins - 10 + Prize(round.daubed), Number(after, "StatsText"));

        on = bat.Tree("click hud(Clone)/PowerDisplay", "wait 1");
        Assert.Contains("valueEnergy \"1\"", on);
        Assert.Equal(3, Regex.Matches(on, "powerupicon\\(Clone\\)").Count);
        bat.Play(extras: 0);
        // Switched back on, the next round uses one power again.
        Assert.Equal(powers - 1, Number(bat.Tree("wait 6"), "PowerText"));
    }

    [Fact]
    public void With_fewer_coins_than_the_stake_no_round_starts_and_the_bat_points_to_the_coin_store()
    {
        // Set before the Bat starts, so the player enters with 5 coins, below the 10-coin stake.
        GameServerHost.coins = 5;
        using var bat = new Bat("bat-broke");
        var tree = bat.Tree("click CanvasGameMiddle/PlayButton", "wait 3");
        Assert.DoesNotMatch("\\n\\s+ball_\\d+\\n", tree);
        Assert.Contains("\n  PlayButton [click]", tree);
        Assert.Equal(5, Number(tree, "StatsText"));
        Assert.Contains("batalert(Clone) [click]", tree);

        // Clicking the mascot while the alert shows opens the coin store and closes the alert.
        var store = bat.Tree("click MascotContainer", "wait 3");
        Assert.Contains("storescreen(Clone)", store);
        Assert.Contains("storechipbutton(Clone) [click]", store);
        Assert.DoesNotContain("batalert", store);
    }
}
