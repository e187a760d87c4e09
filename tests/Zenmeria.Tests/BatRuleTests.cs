using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.skulls;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.zenmeria.stats;
using Xunit;

namespace Zenmeria.Tests;

// Bat's rules on its own engine in this process: the lines and their prizes, the extra balls and their price, and what
// each power-up does. A round starts as Play starts it (callNewRound) on a card the engine deals, with the headless Hud
// services of the skull harness and a purse that keeps what is paid and won; the statics are put back after each test.
[Collection("program")]
public class BatRuleTests : IDisposable
{
    /// <summary>
    /// A purse that always agrees to pay, so a stake or extra ball is never refused, and keeps the
    /// coins paid apart from those won.
    /// </summary>
    sealed class Purse : ZENMERIAMainStats
    {
        public int paid, won;
        /// <summary>
        /// A payment comes as negative coins and is added to paid as a positive amount.
        /// </summary>
        protected override void addCollectable(CollectableMoney money, bool animate) { if (money.coins < 0) paid -= money.coins; else won += money.coins; }
        public override bool tryCoins(int value) => true;
        public override bool tryPowers(int value) => true;
    }

    readonly Purse purse = new Purse();
    /// <summary>
    /// Read at construction, before the constructor replaces these statics, and put back in
    /// Dispose.
    /// </summary>
    readonly (GameEngine, BallsController, View, MainStats, ZENMERIAMainStats, MyHudServices, PowerUpServices, NavigatorServices) saved = (GameEngine.MEE,
        BallsController.MEE, View.MEE, MainStats.MEE, ZENMERIAMainStats.ME, ZENMERIAHudServices.ME, PowerUpServices.MEE, NavigatorServices.MEE);
    static BatGameEngine bat => BatGameEngine.ME;

    public BatRuleTests()
    {
        (View.MEE, NavigatorServices.MEE) = (null, null); // no screen: no view to show it, no game whose level the matches fill
        MainStats.MEE = ZENMERIAMainStats.ME = purse;
        ZENMERIAHudServices.ME = new ZENMERIASkullHudServices();
        PowerUpServices.MEE = BatPowerUpController.ME;
        Deal();
    }

    public void Dispose()
    {
        // The engine is reset before the statics go back, while this test's purse and services are
        // still in place.
        bat.reset();
        (GameEngine.MEE, BallsController.MEE, View.MEE, MainStats.MEE, ZENMERIAMainStats.ME, ZENMERIAHudServices.ME, PowerUpServices.MEE,
            NavigatorServices.MEE) = saved;
    }

    // A fresh card and a round on it, the stake paid.
    static void Deal()
    {
        bat.reset();
        GameEngine.MEE = null;
        bat.initiate();
        // With the purse always agreeing, the round starts; false would mean the engine refused.
        Assert.True(bat.callNewRound());
    }

    static int At(int cell) => bat.card.numberAt(cell);
    static bool Marked(int cell) => bat.card.matches[cell / 5, cell % 5];
    static IEnumerable<int> Cells(Pattern p) => Enumerable.Range(0, 25).Where(i => p.matchString[i] == 'X');
    static IEnumerable<int> Row(int r) => Enumerable.Range(r * 5, 5);
    static IEnumerable<int> Column(int c) => Enumerable.Range(0, 5).Select(r => r * 5 + c);
    /// <summary>
    /// The next n balls still in the bucket that miss the card; fewer if the bucket has fewer.
    /// </summary>
    static int[] Off(int n) => bat.round.balls.numbers.Skip(bat.round.draws).Where(b => !bat.card.numbers.Cast<int>().Contains(b)).Take(n).ToArray();

    // These card cells are matched and daubed (committed), whatever the balls: the card's own rules; the last draw.
    static BatDraw Mark(IEnumerable<int> cells)
    {
        BatDraw last = null;
        // The number is drawn directly, not from the bucket's order.
        foreach (var cell in cells) bat.commitDraw(last = (BatDraw)bat.round.draw(At(cell)));
        return last;
    }

    // The next balls of the bucket are these, each drawn as the game draws it (an extra ball bought when the regular ones
    // are out) and, when on the card, daubed; the last draw.
    static BatDraw Draw(params int[] balls)
    {
        var bucket = bat.round.balls.numbers;
        // Moved to just after the balls already drawn, so they come next in this order.
        bucket.RemoveAll(balls.Contains);
        bucket.InsertRange(bat.round.draws, balls);
        BatDraw last = null;
        foreach (var _ in balls)
        {
            // The regular balls are out, so this one is bought; the purse always pays.
            if (!bat.canDraw) Assert.True(bat.callExtra());
            last = (BatDraw)bat.draw();
            // Only a ball on the card is daubed.
            if (last.matched) bat.commitDraw(last);
        }
        return last;
    }

    [Theory]
    [InlineData("LINE_1")] [InlineData("LINE_5")] [InlineData("COLUMN_2")] [InlineData("COLUMN_5")] [InlineData("DIAGONAL_1")] [InlineData("DIAGONAL_2")]
    public void A_row_a_column_or_a_diagonal_is_a_bingo_of_30(string id)
    {
        var line = BatPatterns.LINES.Single(p => p.id == id);
        // Four cells of a line pay nothing.
        Assert.Equal(0, Mark(Cells(line).Take(4)).payout);
        var bingo = Mark(Cells(line).Skip(4));
        Assert.Equal(30, bingo.payout);
        Assert.Equal(id, bingo.produces.Single(p => p.freshFull).pattern.id);
        Assert.Equal(30, purse.won);
    }

    [Fact]
    public void Each_further_line_raises_the_prize_to_its_count_of_lines_and_the_full_card_is_the_jackpot()
    {
        Assert.Equal(30, Mark(Row(0)).payout);
        var second = Mark(Column(4)); // crosses the first line: the two pay 100 in all, not 30 + 30
        Assert.Equal(100, second.payout);
        Assert.Equal("LINE_1+COLUMN_5", second.produces.Single(p => p.freshFull).pattern.id);
        // A third line raises the prize to 300 and a fourth to 1000.
        Assert.Equal(300, Mark(Cells(BatPatterns.DIAGONAL_2)).payout);
        Assert.Equal(1000, Mark(Row(4)).payout);
        Assert.Equal(1000, Mark(Column(0)).payout); // a fifth line pays nothing more
        Assert.Equal(1000, purse.won);
        var rest = Enumerable.Range(0, 25).Where(i => !Marked(i)).ToList();
        Mark(rest.SkipLast(1));
        var full = (BatDraw)bat.round.draw(At(rest.Last())); // not committed: that would tell the server of a jackpot
        Assert.Equal(5000, full.payout);
        // The jackpot pays 5000, of which the 1000 of the lines is already won: 4000 more.
        Assert.Equal(4000, full.money.coins);
        Assert.Equal("JACKPOT", full.produces.Single(p => p.freshFull).pattern.id);
    }

    [Fact]
    public void One_number_short_the_card_shows_what_that_number_would_add()
    {
        Assert.Equal(30, Mark(Row(1).Take(4)).payoutExpectations[1, 4]);
        Mark(Row(1).Skip(4));
        var d = Mark(new[] { 0, 10, 15 }); // column 1 but its last cell, 20
        Assert.Equal(70, d.payoutExpectations[4, 0]); // the double pays 100, of which the bingo's 30 is paid
        // Cell 0,4 finishes no line.
        Assert.Equal(0, d.payoutExpectations[0, 4]);
    }

    [Fact]
    public void Extra_balls_come_one_number_short_of_a_prize_priced_by_it_and_after_a_miss_the_next_is_free()
    {
        // Every ball misses, so nothing is one number short and the round ends without an extra.
        Draw(Off(BatGameEngine.DEFAULT_BALLS));
        Assert.True(bat.over); // nothing one number short: no extra ball

        Deal();
        Draw(Row(0).Take(4).Select(At).Concat(Off(18)).ToArray());
        // The stake is negative, a price to pay.
        int line = -bat.newExtra.stake;
        Assert.True(line >= 1);
        int paid = purse.paid;
        Draw(Off(3));
        Assert.Equal(line, purse.paid - paid); // one bought, the two after its misses free
        Assert.Equal(30, Draw(At(4)).money.coins);
        Assert.True(bat.newExtra.stake < 0); // after a hit the next one costs again

        Deal();
        Draw(Row(1).Concat(new[] { 0, 10, 15 }).Select(At).Concat(Off(14)).ToArray());
        Assert.True(-bat.newExtra.stake > line); // one number short of the double: dearer
    }

    [Fact]
    public void An_extra_ball_the_spider_catches_leaves_the_next_one_free()
    {
        var spider = new SpiderPowerUp();
        spider.process(null);
        var off = bat.round.balls.numbers.Where(n => !bat.card.numbers.Cast<int>().Contains(n)).ToList();
        // (n - 1) / 15 is a ball's column: 1–15 is 0, 16–30 is 1. The misses avoid the spider's
        // column, so it catches nothing before the extra.
        Draw(Row(0).Take(4).Select(At).Concat(off.Where(n => (n - 1) / 15 != spider.column).Take(18)).ToArray());
        int price = -bat.newExtra.stake, paid = purse.paid;
        Draw(off.First(n => (n - 1) / 15 == spider.column)); // bought, missed, caught
        Assert.Single(spider.draws);
        Assert.True(bat.callExtra()); // as the round goes on after a missed extra ball
        Assert.Equal(price, purse.paid - paid);
    }

    [Fact]
    public void A_spot_filled_with_no_power_up_left_fires_nothing_and_the_next_rounds_spot_fires_again()
    {
        var spots = BatPowerUpController.ME;
        Assert.True(Profile.ME.production); // its spots, as the game ships
        purse.flags.produce(new CrystalPowerUp().flag); // one power-up held: one spot
        spots.enabled = true;
        Deal();
        // Daubing the slots a spot waits on fills it and fires its power-up.
        Mark(spots.affectedSlotsBySpot(spots.spots[0]));
        Assert.True(spots.callPowerUp());
        // Mushrooms grow spots, giving the card a second spot to fill.
        new MushroomPowerUp().process(null);
        Mark(spots.affectedSlotsBySpot(spots.spots[1])); // the crystal is out: POWERUP FAILED
        Assert.False(spots.canCallPowerUp);
        bat.finishRound();
        Assert.True(bat.callNewRound());
        // The round after, a spot fires the crystal again.
        Mark(spots.affectedSlotsBySpot(spots.spots[0]));
        Assert.IsType<CrystalPowerUp>(spots.powerup);
        // BatPowerUpController.ME is not among the statics Dispose puts back, so its switch is
        // turned off here.
        spots.enabled = false;
    }

    [Fact]
    public void The_flashlight_marks_a_number_in_the_quarter_it_lights()
    {
        // The card's four 3×3 quarters, overlapping on the middle line and column.
        var quarters = new[] { new[] { 0, 1, 2, 5, 6, 7, 10, 11, 12 }, new[] { 2, 3, 4, 7, 8, 9, 12, 13, 14 },
            new[] { 10, 11, 12, 15, 16, 17, 20, 21, 22 }, new[] { 12, 13, 14, 17, 18, 19, 22, 23, 24 } };
        Mark(quarters[0]);
        // Quarter 0 is all marked, so only quarters 1 to 3 can be lit.
        Assert.Equal(new List<int> { 1, 2, 3 }, new FlashlightPowerUp().retrieveAvailableFlashlights()); // the first is all marked
        for (int q = 1; q < 4; q++)
        {
            var flashlight = new FlashlightPowerUp();
            int marked = bat.card.matchCount;
            flashlight.process(new object[] { q });
            Assert.Contains(flashlight.draw.tuple.index, quarters[q]);
            Assert.Equal(marked + 1, bat.card.matchCount);
            // The marked number is taken out of the bucket.
            Assert.DoesNotContain(flashlight.draw.number, bat.round.balls.numbers);
        }
    }

    [Fact]
    public void The_stalactite_marks_a_number_of_the_card_that_had_yet_to_come_out()
    {
        // Five marked; the stalactite makes a sixth elsewhere.
        Mark(Row(2));
        var stalactite = new StalactitePowerUp();
        Assert.True(stalactite.canTrigger(0));
        stalactite.process(null);
        Assert.True(stalactite.draw.matched);
        Assert.DoesNotContain(stalactite.draw.tuple.index, Row(2));
        Assert.Equal(6, bat.card.matchCount);
        Assert.DoesNotContain(stalactite.draw.number, bat.round.balls.numbers); // it will not come out again
    }

    [Fact]
    public void The_spider_takes_a_ball_of_its_column_that_misses_and_marks_a_number_of_that_column()
    {
        var spider = new SpiderPowerUp();
        spider.process(null);
        Assert.Contains(spider, bat.spiderPowers);
        var off = bat.round.balls.numbers.Where(n => !bat.card.numbers.Cast<int>().Contains(n)).ToList();
        Draw(off.First(n => (n - 1) / 15 != spider.column)); // a miss of another column: the spider waits
        Assert.Empty(spider.draws);
        Draw(off.First(n => (n - 1) / 15 == spider.column));
        var caught = Assert.Single(spider.draws);
        Assert.Equal(spider.column, caught.tuple.column);
        Assert.True(Marked(caught.tuple.index));
        Assert.DoesNotContain(spider, bat.spiderPowers);
    }

    [Fact]
    public void Mushrooms_grow_new_spots_over_free_slots_for_the_rest_of_the_round()
    {
        var spots = BatPowerUpController.ME;
        Mark(Row(0));
        var mushroom = new MushroomPowerUp();
        Assert.True(mushroom.canTrigger(0));
        mushroom.process(null);
        Assert.Equal(MushroomPowerUp.MUSHROOMS, spots.spots.Count);
        var slots = spots.spots.SelectMany(spots.affectedSlotsBySpot).ToList();
        Assert.Equal(2 * MushroomPowerUp.MUSHROOMS, slots.Distinct().Count()); // each between two slots, none shared
        Assert.DoesNotContain(slots, Marked);
        Assert.Equal(MushroomPowerUp.MUSHROOMS, spots.availableBlows);
        spots.reset(); // the round is over
        Assert.Empty(spots.spots);
    }

    [Fact]
    public void The_crystal_pays_10_coins_for_each_number_matched_after_it_one_crystal_a_round()
    {
        // Numbers matched before the crystal pay nothing.
        Mark(Row(0).Take(2));
        var crystal = new CrystalPowerUp();
        Assert.True(crystal.canTrigger(0));
        crystal.process(null);
        // A second crystal cannot trigger in the same round.
        Assert.False(new CrystalPowerUp().canTrigger(0));
        Mark(Row(1).Take(3));
        // Three matched after the crystal pay 3 × 10 = 30; these two misses add nothing.
        Draw(Off(2));
        Assert.Equal(30, purse.won);
        Assert.Equal(30, crystal.additionalPayout);
        Deal();
        // A new round allows a crystal again.
        Assert.True(new CrystalPowerUp().canTrigger(0));
    }

    [Fact]
    public void The_slotball_spins_three_balls_out_of_the_bucket_and_a_wild_spin_lets_the_player_pick()
    {
        var slotball = new SlotballPowerUp();
        slotball.process(null);
        var before = bat.round.balls.numbers.ToList();
        int wilds = 0;
        for (int spin = 0; spin < SlotballPowerUp.SPINS; spin++)
        {
            var d = slotball.spin();
            // A null spin is a wild: nothing drawn.
            if (d == null) { wilds++; continue; }
            Assert.Contains(d.number, before);
            Assert.DoesNotContain(d.number, bat.round.balls.numbers);
            Assert.Equal(d.matched, bat.card.numbers.Cast<int>().Contains(d.number));
        }
        Assert.False(slotball.pendingSpin());
        // A spin beyond SPINS throws.
        Assert.ThrowsAny<Exception>(() => slotball.spin());
        Assert.Equal(SlotballPowerUp.SPINS - wilds, slotball.draws.Count);

        int free = Enumerable.Range(0, 25).First(i => !Marked(i));
        Assert.True(slotball.pickupNumber(At(free)).matched);
        Assert.True(Marked(free));
    }
}
