using System.Text.RegularExpressions;
using GameServer;
using Xunit;
using static Zenmeria.Tests.LoginTests;

namespace Zenmeria.Tests;

// Siri and Monkey as a player plays them: a round (the stake, the balls, the daubs, an extra ball, the balance the server
// keeps), a power-up that the energy buys, the game's settings, and too few coins for the stake. Each test has a device of
// its own; Monkey is opened for its player by the game's flag (2), which the lobby shows behind a door with its key.
[Collection("program")]
public class RoundTests
{
    const string Middle = "CanvasGameMiddle/", Slots = Middle + "Card/Slots/";

    /// <summary>
    /// Monkey and the bat game are reached through the lobby's access button, Siri straight from
    /// the rail.
    /// </summary>
    internal static string[] Enter(string game) => game == "siri"
        ? new[] { "wait 5", "click Rail3DHolder/SIRI ISLANDButton/gameinfo(Clone)/Canvas/accessGame/btPlay", "wait 6" }
        : new[] { "wait 5", "click LobbyNavigator/ScrollView/GameAccessButton", "wait 9",
            "click Rail3DHolder/" + (game == "bat" ? "BAT CAVE" : "MONKEY SPRING") + "Button/gameinfo(Clone)/Canvas/accessGame/btPlay", "wait 6" };

    static string Start(string game, params int[] flags)
    {
        var server = GameServerHost.Start();
        // Flag 2 opens Monkey for the player; the others are what the test grants.
        if (game == "monkey") GameServerHost.granted.Add(2);
        GameServerHost.granted.AddRange(flags);
        return server;
    }

    [Theory, InlineData("siri", 10), InlineData("monkey", 20)]
    public void A_round_takes_the_stake_daubs_the_drawn_numbers_and_the_server_keeps_the_balance(string game, int stake)
    {
        var server = Start(game);
        try
        {
            int coins;
            using (var program = new ProgramProcess(server, "round-" + game))
            {
                var table = Look(program, Enter(game));
                Assert.Contains("valueCoin \"" + stake + "\"", table.text);
                // rounds until one offers an extra ball: the player buys one at the price shown
                for (int round = 0; ; round++)
                {
                    var played = PlayRound(program, extras: 1);
                    // The first table is just after Play, so it already shows the stake taken.
                    Assert.Equal(table.coins - stake, played[0].coins);
                    table = played[^1];
                    // A round draws at least 22 balls.
                    Assert.True(table.balls.Count >= 22);
                    // The daubed slots are exactly the card's drawn numbers, plus Monkey's free
                    // centre.
                    Assert.Equal(table.slots.Keys.Where(n => n == 0 || table.balls.Contains(n)).Order(), table.daubed.Order()); // 0: Monkey's free centre
                    // The first second in which coins fell, or -1. Within a round only a bought
                    // extra ball costs.
                    int bought = Enumerable.Range(0, played.Count - 1).FirstOrDefault(i => played[i + 1].coins < played[i].coins, -1);
                    if (bought < 0) { Assert.True(round < 8, "no extra ball offered in 8 rounds"); continue; }
                    Assert.Contains("BigBallExtra [click]", played[bought].text);
                    // The price the offer shows, read from the table in which it was offered.
                    int price = int.Parse(Regex.Match(played[bought].text, "LabelValue \"(\\d+)\"").Groups[1].Value);
                    Assert.Equal(played[bought].coins - price, played[bought + 1].coins);
                    Assert.True(played[bought + 1].balls.Count > played[bought].balls.Count);
                    break;
                }
                // The balance after the round has settled, compared below with a new start on the
                // same device.
                coins = Look(program, "wait 2").coins;
            }
            using (var again = new ProgramProcess(server, "round-" + game))
                Assert.Equal(coins, Look(again, Enter(game)).coins);
        }
        finally { GameServerHost.Stop(); }
    }

    // Siri: the leaf, the cloud and the rocket; Monkey: the dice and the snowball. Each daubs numbers that no ball brought.
    [Theory, InlineData("siri", new[] { 3001, 3003, 3004 }), InlineData("monkey", new[] { 3010, 3011 })]
    public void Energy_buys_power_ups_that_daub_numbers_no_ball_brought(string game, int[] powers)
    {
        var server = Start(game, powers);
        try
        {
            using var program = new ProgramProcess(server, "power-" + game);
            var table = Look(program, Enter(game));
            Assert.Contains("valueEnergy \"1\"", table.text);
            // The card shows at most three power-up spots.
            Assert.Equal(Math.Min(3, powers.Length), Regex.Matches(table.text, "powerupicon\\(Clone\\)").Count); // a spot on the card for each
            for (int round = 1; ; round++)
            {
                var played = PlayRound(program, extras: 10);
                // Each round takes one energy at Play.
                Assert.Equal(table.energy - 1, played[0].energy);
                table = played[^1];
                // PowerupComp with a child node means a power-up is in play.
                var used = played.FindIndex(s => Regex.IsMatch(s.text, "\nPowerupComp\n  \\S"));
                if (used < 0) { Assert.True(round < 12, "no power-up in 12 rounds"); continue; }
                Assert.Contains(table.daubed, n => n > 0 && !table.balls.Contains(n));
                break;
            }
        }
        finally { GameServerHost.Stop(); }
    }

    // Monkey's katana: each sword on the card is cut with a swipe, which daubs its number (no ball brought it), and the round goes on.
    // The katana comes when the card's power-up spot is daubed and it can strike; some sessions never give it: then another device.
    [Fact]
    public void Monkey_katana_swords_are_cut_with_a_swipe_and_the_round_goes_on()
    {
        var server = Start("monkey", 3012);
        try
        {
            for (int device = 1; ; device++)
            {
                using var program = new ProgramProcess(server, "katana-" + device);
                program.Run(Enter("monkey"));
                // Select is lazy: rounds stop at the first that showed a sword, up to six rounds.
                var played = Enumerable.Range(0, 6).Select(_ => PlayRound(program, extras: 10)) // it swipes each sword shown; it throws if a round does not end
                    .FirstOrDefault(r => r.Any(t => t.Shows("swordpower(Clone)")));
                if (played == null) { Assert.True(device < 5, "no katana on 5 devices"); continue; }
                Assert.Contains(played[^1].daubed, n => n > 0 && !played[^1].balls.Contains(n));
                break;
            }
        }
        finally { GameServerHost.Stop(); }
    }

    // A sword's cut that fills another power-up's spot: that power-up (the dice or the snowball) comes when the last sword
    // is cut, and the round goes on to its end.
    [Fact]
    public void Monkey_power_up_whose_spot_a_katana_cut_fills_comes_after_the_swords_and_the_round_ends()
    {
        var server = Start("monkey", 3010, 3011, 3012);
        // Each of the eight rounds may buy up to ten extra balls, so the coins must last.
        GameServerHost.coins = 100000; // eight rounds of ten extra balls
        try
        {
            for (int device = 1; ; device++)
            {
                using var program = new ProgramProcess(server, "katana-spot-" + device);
                program.Run(Enter("monkey"));
                bool filled(List<Table> r) // no ball between the swords and the power-up
                {
                    int sword = r.FindIndex(t => t.Shows("swordpower(Clone)"));
                    // After the first sword, skip the tables that still show swords; then, while
                    // no new ball has come, look for the dice or the snowball.
                    return sword >= 0 && r.Skip(sword).SkipWhile(t => t.Shows("swordpower(Clone)")).TakeWhile(t => t.balls.Count == r[sword].balls.Count)
                        .Any(t => t.Shows("dicepower(Clone) [click]") || t.Shows("target_snowball_start"));
                }
                if (Enumerable.Range(0, 8).Select(_ => PlayRound(program, extras: 10)).Any(filled)) break; // it throws if a round does not end
                Assert.True(device < 8, "no katana filled another spot on 8 devices");
            }
        }
        finally { GameServerHost.Stop(); }
    }

    // Two power-up spots that one power-up's balls complete at once, the round's chance set through ArrangedPlayer: the
    // katana comes with the 21st ball, at the corner whose line and column each wait on one number, and the other two
    // spots wait on those numbers. Its two cuts complete both: one draws the dice, the other the snowball, or nothing (the
    // energy needs three balls left). The first power-up shown is the first that fires, the other comes after it, a wild dice
    // takes the number chosen, and the round ends. Rounds until the dice has come up wild.
    [Theory, InlineData(3011), InlineData(3008)]
    public void Monkey_two_spots_completed_at_once_fire_in_turn_each_as_shown_and_the_round_ends(int third)
    {
        var server = Start("monkey", 3010, 3012, third);
        try
        {
            using var program = new ProgramProcess(server, "two-spots-" + third, arranged: true);
            program.Run(Enter("monkey"));
            for (int round = 1; ; round++)
            {
                var played = PlayRound(program, arrange: () =>
                {
                    // Polls up to 50 times, 0.1 s apart, for a drawn list of at most five balls.
                    // First throws if none comes.
                    var drawn = Enumerable.Range(0, 50).Select(_ => Regex.Match(program.Run("wait 0.1", "balls"), "drawn:(.*)").Groups[1].Value) // once the round has begun
                        .Select(d => d.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()).First(d => d.Count <= 5);
                    var card = Look(program);
                    // Slot indices of a line and a column, index = line * 5 + column. The crossing
                    // slot appears twice.
                    int[] Cross(int line, int column) => Enumerable.Range(0, 5).SelectMany(i => new[] { line * 5 + i, i * 5 + column }).ToArray();
                    int At(int index) => card.slots.First(s => s.Value == "slot_" + index / 5 + "_" + index % 5).Key;
                    var (line, column) = new[] { (0, 0), (0, 4), (4, 0), (4, 4) } // a corner whose line and column no ball has come to yet
                        .First(c => !Cross(c.Item1, c.Item2).Select(At).Intersect(drawn).Any());
                    // For the corner (0,4): corner 4, lineEnd 0, columnEnd 24, the far ends of its
                    // line and column.
                    int corner = line * 5 + column, lineEnd = line * 5 + 4 - column, columnEnd = (4 - line) * 5 + column;
                    // 14 - drawn off-card balls, then the cross's six other slots, then the
                    // corner. With the drawn ones that makes 21, so the corner is the 21st ball.
                    var balls = Enumerable.Range(1, 75).Where(n => !card.slots.ContainsKey(n) && !drawn.Contains(n)).Take(14 - drawn.Count)
                        .Concat(Cross(line, column).Except(new[] { corner, lineEnd, columnEnd }).Append(corner).Select(At));
                    program.Run("prefer 3012", "spots " + corner + " " + lineEnd + " " + columnEnd, "balls " + string.Join(" ", balls));
                }); // it throws if the round does not end
                int cut = played.FindLastIndex(t => t.Shows("swordpower(Clone)"));
                Assert.True(cut > 0, "no katana");
                var after = played.Skip(cut + 1).ToList();
                int Count(Table t, string part) => Regex.Matches(t.text, Regex.Escape(part)).Count;
                // A part counts as come when its count grows from one second to the next.
                // Counting, not presence, is needed because an icon stays on.
                string First(params string[] shown) => Enumerable.Range(cut + 1, after.Count) // the first of these to come (an icon stays on)
                    .Select(i => shown.FirstOrDefault(p => Count(played[i], p) > Count(played[i - 1], p))).FirstOrDefault(p => p != null);
                string[] icons = { "dice(Clone)", "snowball(Clone)" }, fired = { "dicepower(Clone)", "snowball_power(Clone)" };
                // The icon shown first belongs to the power-up that fires first.
                Assert.Equal(Array.IndexOf(icons, First(icons)), Array.IndexOf(fired, First(fired)));
                Assert.Contains(after, t => t.Shows("dicepower(Clone)"));
                // With 3008 the other spot fails: per the header, its energy needs three balls
                // left.
                Assert.Contains(played, t => t.Shows(third == 3011 ? "snowball_power(Clone)" : "POWERUP FAILED")); // the other spot's
                var wild = after.FirstOrDefault(t => t.Shows("\"CHOOSE ONE NUMBER\""));
                if (wild == null) { Assert.True(round < 40, "no wild dice in 40 rounds"); continue; }
                // The same first undaubed slot that PlayRound clicks, from the same dictionary
                // order.
                int chosen = wild.slots.Keys.First(n => !wild.daubed.Contains(n)); // the one PlayRound clicks
                Assert.Contains(chosen, played[^1].daubed);
                Assert.DoesNotContain(chosen, played[^1].balls);
                break;
            }
        }
        finally { GameServerHost.Stop(); }
    }

    // The dauber chosen is kept on the device (its PlayerPrefs), not on the server: the device's next start daubs with it.
    [Fact]
    public void The_dauber_chosen_is_kept_on_the_device_across_starts()
    {
        var server = Start("siri", 2002);
        // A fresh PlayerPrefs folder, shared by both starts and deleted at the end.
        var prefs = Directory.CreateTempSubdirectory().FullName;
        try
        {
            using (var program = new ProgramProcess(server, "dauber-siri", prefs: prefs))
                program.Run(Enter("siri").Concat(new[] { "click " + Middle + "GameSettingsPanel/BtDauber", "wait 2", "click " + Middle + "DauberPanel/2", "wait 1" }).ToArray());
            using (var again = new ProgramProcess(server, "dauber-siri", prefs: prefs))
                Assert.Contains("siri_mark_2(Clone)", again.Run(Enter("siri").Append("tree " + Middle + "Card/CardPattern").ToArray()));
        }
        finally { GameServerHost.Stop(); Directory.Delete(prefs, true); }
    }

    // The card shuffle, the dauber (the second one, which the player owns) and the mascot's second outfit, which goes to the
    // server in the flags: the next session wears it.
    [Theory, InlineData("siri", 2002, 1002, "siri_mark_2", "crabchavomodel"), InlineData("monkey", 2012, 1014, "monkey_mark_ice", "rice")]
    public void Shuffle_dauber_and_outfit_change_the_game_and_the_outfit_is_kept(string game, int dauber, int skin, string mark, string outfit)
    {
        var server = Start(game, dauber, skin);
        try
        {
            using (var program = new ProgramProcess(server, "settings-" + game))
            {
                var card = Look(program, Enter(game)).slots.Keys.ToHashSet();
                var shuffled = Look(program, "click " + Middle + "GameSettingsPanel/BtShuffle", "wait 1").slots.Keys;
                // Monkey's free centre is a key too (0), so both games show 25.
                Assert.Equal(25, shuffled.Count);
                Assert.False(card.SetEquals(shuffled));

                var panel = program.Run("click " + Middle + "GameSettingsPanel/BtDauber", "wait 2", "tree " + Middle + "DauberPanel");
                Assert.Contains("2 [click]", panel);
                var marks = program.Run("click " + Middle + "DauberPanel/2", "click " + Middle + "DauberPanel/Hit", "wait 1", "tree " + Middle + "Card/CardPattern");
                Assert.Contains(mark + "(Clone)", marks);

                var skins = program.Run("click MascotContainer", "wait 3", "tree CanvasMascotSkin");
                Assert.Equal(12, Regex.Matches(skins, "skinslot\\(Clone\\)").Count);
                var worn = program.Run("click CanvasMascotSkin/SkinComp/skinslot(Clone)[2]/bg", "wait 2", "click hud(Clone)/ExitButton", "wait 4", "tree MascotContainer");
                // The outfit goes to the server in the flags on leaving the game.
                Assert.Contains("< IFlagWrites[", worn);
                Assert.Contains(outfit + "(Clone)", worn);
            }
            using (var again = new ProgramProcess(server, "settings-" + game))
                Assert.Contains(outfit + "(Clone)", again.Run(Enter(game).Append("tree MascotContainer").ToArray()));
        }
        finally { GameServerHost.Stop(); }
    }

    // Siri asks the second time with the popup; Monkey's mascot warns each time (its Play tries the energy first, which
    // clears the warning given) and its balloon leads to the store.
    [Theory, InlineData("siri", 10, "sirialert"), InlineData("monkey", 20, "monkeyalert")]
    public void Too_few_coins_the_mascot_warns_then_the_store_is_offered(string game, int stake, string alert)
    {
        var server = Start(game);
        // Five coins short of the stake.
        GameServerHost.coins = stake - 5;
        try
        {
            using var program = new ProgramProcess(server, "purse-" + game);
            Assert.Equal(stake - 5, Look(program, Enter(game)).coins);
            var warned = program.Run("click " + Middle + "PlayButton", "wait 2", "tree MascotContainer", "tree NavigatorContainer");
            Assert.Contains(alert + "(Clone) [click]", warned);
            // The first Play only warns, with no popup.
            Assert.DoesNotContain("InsufficientStatsPopup [click]", warned);
            var again = program.Run("click " + Middle + "PlayButton", "wait 2", "tree MascotContainer", "tree NavigatorContainer");
            Assert.Equal(game == "siri", again.Contains("Title \"You are out of coins\""));
            if (game == "siri") Assert.Contains("Text \"STORE\"", again);
            else Assert.Contains(alert + "(Clone) [click]", again);
            // The popup's second button leads to the store, and Monkey's mascot balloon does too.
            var store = program.Run(game == "siri" ? "click NavigatorContainer/frontCanvas/InsufficientStatsPopup/GenericButton[2]" : "click MascotContainer",
                "wait 3", "tree NavigatorContainer");
            Assert.Contains("storescreen(Clone)", store);
            Assert.DoesNotContain("InsufficientStatsPopup [click]", store);
        }
        finally { GameServerHost.Stop(); }
    }

    // What the player reads on the game screen: the card (number → slot, the daubed ones), the balls drawn, coins and energy.
    internal sealed class Table
    {
        public readonly string text;
        public readonly Dictionary<int, string> slots = new Dictionary<int, string>();
        public readonly HashSet<int> daubed = new HashSet<int>();
        public readonly List<int> balls;
        public readonly int coins, energy;

        public Table(string text)
        {
            this.text = text;
            // A slot node and its subtree: each following line indented at least two more spaces
            // than the slot.
            foreach (Match slot in Regex.Matches(text, "^( +)(slot_\\d_\\d)(?: \"[^\"]*\")? \\[click\\]\n((?:\\1  .*\n)*)", RegexOptions.Multiline))
            {
                // A slot with no number is read as 0; several such slots share that key.
                int n = int.TryParse(Regex.Match(slot.Groups[3].Value, "Text \"(\\d+)\"").Groups[1].Value, out var v) ? v : 0; // 0: Monkey's free centre
                slots[n] = slot.Groups[2].Value;
                // Daubed when a direct child is Marked or Pattern.
                if (Regex.IsMatch(slot.Groups[3].Value, "^" + slot.Groups[1].Value + "  (Marked|Pattern)$", RegexOptions.Multiline)) daubed.Add(n);
            }
            // Drawn balls by node name, with leading zeros dropped and repeats removed.
            balls = Regex.Matches(text, "\n +(?:ball_|extra_ball_|bola)0*(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToList();
            // Coins show thousands separators. Parse throws if the hud is not in the tree.
            coins = int.Parse(Regex.Match(text, "StatsText \"([\\d,]+)\"").Groups[1].Value.Replace(",", ""));
            energy = int.Parse(Regex.Match(text, "PowerText \"(\\d+)\"").Groups[1].Value);
        }

        public bool Shows(string part) => text.Contains(part);
    }

    /// <summary>
    /// The trees are printed after the commands, so the table shows their outcome.
    /// </summary>
    internal static Table Look(ProgramProcess program, params string[] commands) => new Table(program.Run(commands.Concat(new[]
        { "tree hud(Clone)", "tree CanvasGameMiddle", "tree CanvasGameFront/InstructionsContainer", "tree CanvasGameFront/ButtonEnd",
          "tree BigBall3D", "tree ExtraBallContainer", "tree PowerupComp" }).ToArray()));

    // One round as a player plays it: Play, then each second the drawn numbers of the card are daubed, the power-up that
    // waits on the player is used (an arrow, the dice, a snowball target, a number to choose, a sword to cut with a swipe), up
    // to `extras` extra balls are bought when offered (not until the power-up in play has ended), else the round is ended.
    // Gives each second's table, the first one just after Play (and after `arrange`, which may set the round's chance).
    internal static List<Table> PlayRound(ProgramProcess program, int extras = 0, Action arrange = null)
    {
        // Play is clicked after a wait, since the button pops up first.
        program.Run("wait 1", "click " + Middle + "PlayButton"); // the button pops up first
        arrange?.Invoke();
        var tables = new List<Table> { Look(program, "wait 1") };
        // At most three asks per ball; the count restarts when a new ball arrives.
        int tries = 0; // extra balls asked for since the last ball: a full card offers one that never comes
        // The round must end within about 120 seconds or the method throws.
        for (int i = 0; i < 120; i++)
        {
            var t = Look(program, "wait 1");
            if (t.balls.Count != tables[^1].balls.Count) tries = 0;
            tables.Add(t);
            // Play can be clicked again: the round is over.
            if (t.Shows("PlayButton [click]")) return tables;
            var acts = t.balls.Where(n => t.slots.ContainsKey(n) && !t.daubed.Contains(n)).Select(n => "click " + Slots + t.slots[n]).ToList();
            if (t.Shows("arrowanimation(Clone) [click]")) acts.Add("click " + Middle + "Card/Powerup/arrowanimation(Clone)");
            if (t.Shows("dicepower(Clone) [click]")) acts.Add("click PowerupComp/dicepower(Clone)");
            var target = Regex.Matches(t.text, "\n +(target_snowball\\d) \\[click\\]").Select(m => m.Groups[1].Value) // one still shown a second on: the others shrink away
                .FirstOrDefault(n => tables[^2].Shows(n + " [click]"));
            if (target != null) acts.Add("click PowerupComp/snowball_power(Clone)/target_snowball_start/" + target);
            if (t.Shows("swordpower(Clone) [click]")) acts.Add("drag PowerupComp/swordpower(Clone) -300 0");
            if (t.Shows("\"CHOOSE ONE NUMBER\"")) acts.Add("click " + Slots + t.slots.First(s => !t.daubed.Contains(s.Key)).Value);
            // Seconds in which coins fell count the extra balls bought so far.
            bool buy = tables.Zip(tables.Skip(1)).Count(p => p.Second.coins < p.First.coins) < extras; // only a bought extra ball costs in a round
            // No extra ball or ending while a sword, the dice or a snowball was shown in the last
            // three seconds.
            bool settled = !tables.TakeLast(3).Any(u => u.Shows("swordpower(Clone)") || u.Shows("dicepower(Clone)") || u.Shows("target_snowball_start")); // a power-up's end first
            // tries grows only when buying. After three asks without a ball, the round is ended
            // instead.
            if (t.Shows("BigBallExtra [click]") && settled) acts.Add(buy && tries++ < 3 ? "click " + Middle + "BallPanel/BigBallExtra" : "click CanvasGameFront/ButtonEnd");
            if (acts.Count > 0) program.Run(acts.ToArray());
        }
        throw new TimeoutException("the round did not end:\n" + tables[^1].text);
    }
}
