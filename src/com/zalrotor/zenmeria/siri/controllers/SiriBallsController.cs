/*
 * Adapts the generic balls-controller interface to three Siri views. The ball path draws, holds
 * and resets the path and gives the extra-ball count. The ball panel switches between regular and
 * extra modes, sets buy-extra state, shows the coin value and shows alerts. The regular-balls
 * panel draws regular balls and gives their count. Every override forwards straight to one of
 * these objects, so loadBalls must have stored them before any other member is used.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.siri.components.balls;
using com.zalrotor.zenmeria.siri.components.balls.d2balls;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.stats;
using UnityEngine;
using BigBall = com.zalrotor.zenmeria.components.balls.BigBall;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.components.balls.ballsjumping;

namespace com.zalrotor.zenmeria.siri.controllers {
    public class SiriBallsController : BallsController {
        /// <summary>
        /// Created once when the class loads, through the private constructor, and shared by every
        /// caller.
        /// </summary>
        public static SiriBallsController ME = new SiriBallsController();
        public SiriBallPath ballPath;
        public SiriRegularBallsPanel regularBallsPanel;
        public SiriBallPanel ballPanel;
        
        private SiriBallsController() {
        }

        /// <summary>
        /// The base class receives the big ball, its image and the jumping balls first, and the
        /// three Siri views are stored afterwards.
        /// </summary>
        public void loadBalls (SiriBallPath bp, SiriBallPanel sbp, SiriRegularBallsPanel srbp, BigBall bb, ZalrotorImage bbb, BallsJumpingComp bj) {
            base.loadBalls(bb, bbb, bj);

            ballPath = bp;
            ballPanel = sbp;
            regularBallsPanel = srbp;
        }

        public override void InitiateBallPath () {
            ballPath.Initiate();
        }

        public override void OnDrawBallPath (Draw draw) {
            // The Draw passed in must really be a SiriDraw, or this cast throws
            // InvalidCastException. The other draw overrides below cast the same way.
            ballPath.OnDraw((SiriDraw) draw);
        }

        public override void OnDrawExtraBallPath (Draw draw) {
            ballPath.OnDrawExtra((SiriDraw) draw);
        }

        public override void ReleaseHoldingExtraBallPath (Draw draw) {
            ballPath.ReleaseHoldingExtra((SiriDraw) draw);
        }

        public override void ResetBallPath () {
            ballPath.Reset();
        }

        public override int extraBallsCount {
            get { return ballPath.extraballsCount; }
        }

        public override void OnRegularBalls () {
            ballPanel.OnRegularBalls();
        }

        public override void OnExtraBalls (bool enableButtonEnd) {
            ballPanel.OnExtraBalls(enableButtonEnd);
        }

        public override void DisableBuyExtra(bool hideEndButton = false) {
            ballPanel.DisableBuyExtra(hideEndButton);
        }

        public override void EnableBuyExtra (bool enableButtonEnd, bool onPowerup = false) {
            ballPanel.EnableBuyExtra(enableButtonEnd, onPowerup);
        }

        public override void UpdateValue (int coins) {
            ballPanel.UpdateValue(coins);
        }

        public override void ShineBallMatch () {
            ballPanel.ShineBallMatch();
        }

        public override void ShowExtraBallsInstructions () {
            ballPanel.ShowExtraBallsInstructions();
        }

        public void HideAlertFreeExtra () {
            ballPanel.HideAlertFreeExtra();   
        }

        public void ShowAlertFreeExtra () {
            ballPanel.ShowAlertFreeExtra();    
        }

        public override void OnDrawRegularBallsPanel (Draw draw) {
            regularBallsPanel.OnDraw((SiriDraw) draw);
        }
        
        public override void ResetRegularBallPanel () {
            regularBallsPanel.Reset();
        }

        /// <summary>
        /// SiriRoundController compares this count with engine.defaultBalls to decide whether a
        /// draw is handled as a regular ball or as an extra.
        /// </summary>
        public override int ballsCount {
            get { return regularBallsPanel.ballsCount; }
        }
    }
}
