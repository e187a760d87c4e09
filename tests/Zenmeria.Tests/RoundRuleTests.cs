using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.skulls;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;
using com.zalrotor.zenmeria.stats;
using Xunit;

namespace Zenmeria.Tests;

// The rules the rounds of Siri and Monkey rest on, on the games' own engines in this process: the patterns and what they
// pay, the extra balls and their price, each power-up's effect, the control processor's choice. A round starts as Play
// starts it (callNewRound), with the game's headless Hud services (its skull harness) and a purse that keeps what is paid
// and won; the engines, stats and services are put back as they were after each test.
[Collection("program")]
public class RoundRuleTests : IDisposable
{
    /// <summary>
    /// Keeps each money instead of showing it. Every stake and extra ball is accepted whatever the
    /// balance, so no round stops for lack of coins.
    /// </summary>
    sealed class Purse : ZENMERIAMainStats
    {
        public readonly List<CollectableMoney> moneys = new List<CollectableMoney>();
        /// <summary>
        /// Only gains count: a stake or a price is a negative money. For example, -10 and 30 give
        /// 30.
        /// </summary>
        public int won => moneys.Where(m => m.coins > 0).Sum(m => m.coins);
        protected override void addCollectable(CollectableMoney money, bool animate) => moneys.Add(money);
        public override bool tryCoins(int value) => true;
        public override bool tryPowers(int value) => true;
    }

    readonly Purse purse = new Purse();
    /// <summary>
    /// Field initializers run before the constructor body, so this holds the statics as they were
    /// before the constructor replaces them. Dispose puts them back.
    /// </summary>
    readonly (GameEngine, MainStats, ZENMERIAMainStats, MyHudServices, PowerUpServices, NavigatorServices, float) saved = (GameEngine.MEE,
        MainStats.MEE, ZENMERIAMainStats.ME, ZENMERIAHudServices.ME, PowerUpServices.MEE, NavigatorServices.MEE, ZENMERIAControlInfo.ME.elasticity);

    public RoundRuleTests()
    {
        // With elasticity 0 the control processor deals one round and swaps no extra ball (see the
        // last test), so the rounds are not steered.
        ZENMERIAControlInfo.ME.elasticity = 0;
        NavigatorServices.MEE = null; // no screen: no game whose level the matches fill
        MainStats.MEE = ZENMERIAMainStats.ME = purse;
        ZENMERIAHudServices.ME = new ZENMERIASkullHudServices();
    }

    public void Dispose()
    {
        // The engines are shared singletons, so the next test must not find this test's round on
        // them.
        SiriGameEngine.ME.reset();
        MonkeyGameEngine.ME.reset();
        (GameEngine.MEE, MainStats.MEE, ZENMERIAMainStats.ME, ZENMERIAHudServices.ME, PowerUpServices.MEE, NavigatorServices.MEE,
            ZENMERIAControlInfo.ME.elasticity) = saved;
    }

    /// <summary>
    /// GetProperty finds only public properties. A missing or renamed one gives null here, and
    /// SetValue then throws.
    /// </summary>
    static void Set(object o, string property, object value) => typeof(GameEngine).GetProperty(property).SetValue(o, value);

    // A round on a fresh card, as Play starts it: the stake paid, the balls in the bucket, no power-up spots.
    static E Round<E>(E engine, Func<Card> card, int stake, PowerUpServices powers) where E : GameEngine
    {
        (engine as SiriGameEngine)?.reset();
        (engine as MonkeyGameEngine)?.reset();
        GameEngine.MEE = engine;
        PowerUpServices.MEE = powers;
        (powers as SiriPowerUpController)?.initiate();
        (powers as MonkeyPowerUpController)?.initiate();
        Set(engine, "card", card());
        engine.card.shuffle();
        // A single stake, which callNewRound takes from the purse as the round's one money so far.
        Set(engine, "newRound", new NewRound(new[] { stake }, -1));
        Assert.True(engine.callNewRound());
        return engine;
    }

    static SiriGameEngine Siri() => Round(SiriGameEngine.ME, () => new SiriCard(), 10, SiriPowerUpController.ME);
    static MonkeyGameEngine Monkey() => Round(MonkeyGameEngine.ME, () => new MonkeyCard(), 20, MonkeyPowerUpController.ME);

    static int At(GameEngine e, int line, int column) => e.card.numbers[line, column];
    /// <summary>
    /// The next n balls of the bucket that are not on the card, in bucket order. There are fewer if
    /// the bucket runs out.
    /// </summary>
    static int[] Off(GameEngine e, int n) => e.round.balls.numbers.Skip(e.round.draws).Where(b => e.card.numbers.Cast<int>().All(c => c != b)).Take(n).ToArray();

    // The next balls of the bucket are these, each drawn as the game draws it and, when on the card, daubed (committed).
    static List<Draw> Draw(GameEngine e, params int[] balls)
    {
        // The balls must not be drawn yet: each is taken out of the bucket and put back at the
        // draw position, so it comes next.
        var bucket = e.round.balls.numbers;
        bucket.RemoveAll(balls.Contains);
        bucket.InsertRange(e.round.draws, balls);
        // Select is lazy; ToList makes the draws happen before returning, in order.
        return balls.Select(_ =>
        {
            // Once the round's balls are out, an extra ball (paid or free) brings the next one.
            // The test fails if none is offered.
            if (!e.canDraw) Assert.True(e.callExtra());
            var d = e.draw();
            // Only a number on the card is committed; an off-card draw pays nothing.
            if (d.matched) e.commitDraw(d);
            return d;
        }).ToList();
    }

    [Fact]
    public void Siri_a_line_pays_when_full_and_a_cross_pays_in_place_of_its_line_and_column()
    {
        var e = Siri();
        Assert.Equal(-10, purse.moneys.Single().coins);
        var line = Draw(e, At(e, 0, 0), At(e, 0, 1), At(e, 0, 2), At(e, 0, 3));
        Assert.All(line, d => Assert.True(d.matched));
        Assert.Equal(0, purse.won);
        // Before the fifth ball the line waits on (0,4), and its expected payout there is the
        // line's 30.
        Assert.Equal(30, line[3].payoutExpectations[0, 4]); // the one ball that the line waits for
        var off = Draw(e, Off(e, 1))[0];
        Assert.False(off.matched);
        Assert.Equal(0, off.money.coins);
        Assert.Equal(30, Draw(e, At(e, 0, 4))[0].money.coins);

        e = Siri();
        Draw(e, Enumerable.Range(0, 5).Select(c => At(e, 2, c)).ToArray());
        Assert.Equal(30, e.round.payout);
        var cross = Draw(e, At(e, 0, 2), At(e, 1, 2), At(e, 3, 2), At(e, 4, 2));
        // The cross pays 200 in place of its line's 30, so its last ball adds 170: 30 + 170 = 200.
        Assert.Equal(170, cross[3].money.coins);
        Assert.Equal(200, e.round.payout);
        Assert.Equal(30 + 200, purse.won);
    }

    [Fact]
    public void Monkey_the_free_centre_counts_and_fuji_pays_in_place_of_its_line()
    {
        var e = Monkey();
        Assert.Equal(-20, purse.moneys.Single().coins);
        // Four balls fill the middle line: the free centre counts as the fifth.
        Assert.Equal(50, Draw(e, At(e, 2, 0), At(e, 2, 1), At(e, 2, 3), At(e, 2, 4))[3].money.coins);
        Draw(e, At(e, 0, 2), At(e, 1, 1), At(e, 1, 2));
        // Fuji pays 200 in place of its line's 50: 50 + 150 = 200.
        Assert.Equal(150, Draw(e, At(e, 1, 3))[0].money.coins);
        Assert.Equal(200, e.round.payout);
        Assert.Equal(200, purse.won);

        e = Monkey();
        Assert.Equal(50, Draw(e, At(e, 0, 0), At(e, 0, 4), At(e, 4, 0), At(e, 4, 4))[3].money.coins); // the corners
    }

    [Fact]
    public void Extra_balls_come_near_a_pattern_priced_by_its_payout_and_after_a_miss_the_next_is_free()
    {
        var e = Siri();
        // 22 balls off the card leave no pattern one ball away, so no extra ball is offered.
        Draw(e, Off(e, 22));
        Assert.True(e.over); // nothing one ball away: no extra ball

        e = Siri();
        Draw(e, new[] { At(e, 0, 0), At(e, 0, 1), At(e, 0, 2), At(e, 0, 3) }.Concat(Off(e, 18)).ToArray());
        // The next extra ball's stake is negative (a cost), so its price is the negation.
        int line = -e.newExtra.stake;
        Assert.True(line >= 1);
        var paid = purse.moneys.Count;
        Draw(e, Off(e, 7));
        // The bought ball and six free ones after its misses together cost the one price.
        Assert.Equal(-line, purse.moneys.Skip(paid).Sum(m => m.coins)); // one bought, the six after its misses free
        Assert.Equal(30, Draw(e, At(e, 0, 4))[0].money.coins);
        Assert.True(e.newExtra.stake < 0); // after a hit the next one costs again

        e = Siri();
        var cross = Enumerable.Range(0, 5).Select(c => At(e, 2, c)).Concat(new[] { At(e, 0, 2), At(e, 1, 2), At(e, 3, 2) });
        Draw(e, cross.Concat(Off(e, 14)).ToArray());
        // A cross one ball away pays more than a line, so its extra ball is priced higher.
        Assert.True(-e.newExtra.stake > line);
        Draw(e, At(e, 4, 2));
        Assert.Equal(200, e.round.payout);
    }

    [Fact]
    public void Siri_power_ups_daub_the_card_each_its_own_way_and_the_shell_pays_the_extra_ball()
    {
        var e = Siri();
        var leaf = new LeafPowerUp();
        leaf.process(null);
        Assert.True(leaf.draw.matched); // a number of the card that no ball brought
        Assert.DoesNotContain(leaf.draw.number, e.round.balls.numbers);
        var cloud = new CloudPowerUp();
        cloud.process(null);
        Assert.Equal(3, cloud.draws.Count(d => d.matched));
        Assert.Equal(4, cloud.draws.Select(d => d.number).Append(leaf.draw.number).Distinct().Count()); // three more
        var rocket = new RocketPowerUp();
        rocket.process(new object[] { 4 });
        Assert.Equal(4, rocket.draw.tuple.second); // in the column the arrow chose
        int chosen = e.card.availableNumbersList().First();
        var claw = new ClawPowerUp();
        claw.process(new object[] { chosen });
        Assert.Equal(chosen, claw.draw.number);
        // Six daubed by power-ups: leaf 1 + cloud 3 + rocket 1 + claw 1, out of Siri's 25.
        Assert.Equal(25 - 6, e.card.availableNumbers);

        e = Siri();
        Draw(e, Off(e, 22));
        Assert.True(e.over);
        new ShellPowerUp().process(null);
        Assert.True(e.canCallExtra); // an extra ball after all, which the shell pays
        var paid = purse.moneys.Count;
        Assert.True(e.callExtra());
        // The two moneys cancel: the price is paid and the shell gives it back.
        Assert.Equal(new[] { -e.newExtra.stake, e.newExtra.stake }, purse.moneys.Skip(paid).Select(m => m.coins));
    }

    [Fact]
    public void Monkey_power_ups_daub_pay_and_give_energy_each_its_own_way()
    {
        var e = Monkey();
        var dice = new DicePowerUp();
        dice.process(null);
        if (dice.draws.Count == 0) dice.pickupNumber(e.card.availableNumbersList().First()); // the wild face: the player's pick
        Assert.InRange(dice.draws.Count, 1, 3);
        Assert.All(dice.draws, d => Assert.True(d.matched));
        var snowball = new SnowballPowerUp();
        snowball.process(new object[] { 0 });
        Assert.InRange(snowball.draws.Count, 1, 2);
        Assert.All(snowball.draws, d => Assert.True(d.tuple.first <= 2 && d.tuple.second <= 2)); // in the quarter hit

        e = Monkey();
        Draw(e, At(e, 0, 0), At(e, 0, 1), At(e, 0, 2), At(e, 0, 3));
        var katana = new KatanaPowerUp();
        katana.process(null);
        Assert.Equal(At(e, 0, 4), katana.draws.Single().number); // what the line waited for
        Assert.Equal(50, e.round.payout);
        var energy = new EnergyPowerUp();
        energy.process(null);
        // Drawing the numbers of the energy spots gives three power points, the only powers the
        // purse has taken.
        Draw(e, energy.indexes.Select(e.card.numberAt).ToArray());
        Assert.Equal(3, purse.moneys.Sum(m => m.powers));
        var daruma = new DarumaPowerUp();
        daruma.process(null);
        Assert.DoesNotContain(daruma.ball, e.card.numbers.Cast<int>());
        var won = purse.won;
        Draw(e, daruma.ball);
        // The daruma's ball is not on the card, yet it pays 10.
        Assert.Equal(10, purse.won - won);

        e = Monkey();
        Draw(e, new[] { At(e, 0, 0), At(e, 0, 1), At(e, 0, 2), At(e, 0, 3) }.Concat(Off(e, 18)).ToArray());
        int price = -e.newExtra.stake;
        var coin = new CoinPowerUp();
        coin.process(null);
        var paid = purse.moneys.Count;
        e.removeCoinAndCallExtra();
        Assert.Equal(0, purse.moneys.Skip(paid).Sum(m => m.coins)); // the coin pays the extra ball
        // The coin's payout equals the price the extra ball would have cost, so the purse sees no
        // coins move.
        Assert.Equal(price, coin.additionalPayout);
    }

    sealed class Deal : Control<Deal>
    {
        public int hits;
        public bool betterThan(Deal other) => hits > other.hits;
    }

    [Fact]
    public void The_control_processor_deals_one_round_or_the_better_or_worse_of_two_and_may_swap_the_next_extra_ball()
    {
        int made = 0;
        // The first deal made has 5 hits and every later one 9, so the count of deals made shows
        // whether a second was dealt.
        Deal Make() => new Deal { hits = ++made == 1 ? 5 : 9 };
        // At 0 a single deal is made.
        Assert.Equal((5, 1), (ControlProcessor.ME.process(0f, Make).hits, made));
        made = 0;
        Assert.Equal((9, 2), (ControlProcessor.ME.process(1f, Make).hits, made)); // the game's float for the player: the better
        made = 0;
        // A negative value for the player keeps the worse of two.
        Assert.Equal(5, ControlProcessor.ME.process(-1f, Make).hits);
        made = 0;
        ZENMERIAControlInfo.ME.elasticity = 1; // the server's elasticity adds to it
        Assert.Equal(9, ControlProcessor.ME.process(0f, Make).hits);

        var card = new int[5, 5];
        card[0, 0] = 7;
        var balls = new NumberBucket(new List<int> { 1, 2, 7, 7, 7 });
        // Elasticity is still 1 here. Index 1 is the next extra ball: 2, not on the card, is
        // swapped for a later 7.
        ControlProcessor.ME.processExtra(1, balls, card);
        Assert.Equal(7, balls[1]); // for the player: a later ball of the card comes next
        ZENMERIAControlInfo.ME.elasticity = -1;
        balls = new NumberBucket(new List<int> { 1, 7, 2, 2, 2 });
        // At -1 the reverse happens: 7, on the card, gives way to a later 2.
        ControlProcessor.ME.processExtra(1, balls, card);
        Assert.Equal(2, balls[1]);
        ZENMERIAControlInfo.ME.elasticity = 0;
        var before = balls.numbers.ToList();
        ControlProcessor.ME.processExtra(1, balls, card);
        Assert.Equal(before, balls.numbers); // none swapped
    }
}
