/*
 * Adapts the shared balls controller to this game's components by forwarding each overridden call
 * to one of three parts: the ball path, the ball panel or the regular balls panel. Initiate must
 * run before any forwarded call, because all three references start null.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.balls.ballsjumping;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.monkey.components.balls;
using com.zalrotor.zenmeria.monkey.components.balls.d2balls;
using com.zalrotor.zenmeria.monkey.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.monkey.controllers
{
    public class MonkeyBallsController : BallsController
    {
        /// <summary>
        /// The private constructor also assigns ME, so ME refers to the most recently constructed
        /// instance, starting with this one.
        /// </summary>
        public static MonkeyBallsController ME = new MonkeyBallsController();

        public MonkeyBallPath ballPath;
        public MonkeyBallPanel ballPanel;
        public MonkeyRegularBallsPanel regularBallsPanel;

        MonkeyBallsController()
        {
            ME = this;
        }

        /// <summary>
        /// Hands the BigBall, its image and the jumping component to the base loadBalls, then
        /// stores the three parts that the overrides below use.
        /// </summary>
        public void Initiate(MonkeyBallPath bp, MonkeyBallPanel sbp, MonkeyRegularBallsPanel srbp, BigBall bb, ZalrotorImage bbb, BallsJumpingComp bj)
        {
            loadBalls(bb, bbb, bj);

            ballPath = bp;
            ballPanel = sbp;
            regularBallsPanel = srbp;
        }

        /// <summary>
        /// Draw arguments are cast to MonkeyDraw, so passing any other Draw type throws
        /// InvalidCastException.
        /// </summary>
        public override void InitiateBallPath()                   => ballPath.Initiate();
        public override void OnDrawBallPath(Draw draw)            => ballPath.OnDraw((MonkeyDraw)draw);
        public override void OnDrawExtraBallPath(Draw draw)       => ballPath.OnDrawExtra((MonkeyDraw)draw);
        public override void ReleaseHoldingExtraBallPath(Draw draw) => ballPath.ReleaseHoldingExtra((MonkeyDraw)draw);
        public override void ResetBallPath()                      => ballPath.Reset();
        /// <summary>
        /// Both counts are read from the components on each access and are not cached here.
        /// </summary>
        public override int extraBallsCount => ballPath.extraballsCount;

        // ballPanel Extension
        public override void OnRegularBalls()                         => ballPanel.OnRegularBalls();
        /// <summary>
        /// enableButtonEnd, hideEndButton and onPowerup are passed to the ball panel unchanged.
        /// </summary>
        public override void OnExtraBalls(bool enableButtonEnd)       => ballPanel.OnExtraBalls(enableButtonEnd);
        public override void DisableBuyExtra(bool hideEndButton = false) => ballPanel.DisableBuyExtra(hideEndButton);
        public override void EnableBuyExtra(
            bool enableButtonEnd, bool onPowerup = false) => ballPanel.EnableBuyExtra(enableButtonEnd, onPowerup);
        public override void UpdateValue(int coins)                  => ballPanel.UpdateValue(coins);
        public override void ShineBallMatch()                        => ballPanel.ShineBallMatch();
        public override void ShowExtraBallsInstructions()            => ballPanel.ShowExtraBallsInstructions();

        // regularBalls Extension
        public override void OnDrawRegularBallsPanel(Draw draw)      => regularBallsPanel.OnDraw((MonkeyDraw)draw);
        public override void ResetRegularBallPanel()                 => regularBallsPanel.Reset();
        public override int ballsCount => regularBallsPanel.ballsCount;
    }
}
