/*
 * A singleton that adapts the shared BallsController calls to three Bat components: the ball path,
 * the ball panel and the regular balls panel. Initiate must run before any forwarding member is
 * used, because each member forwards to a field that Initiate sets. The counts are read live from
 * the components on each access, not stored here.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.balls;
using com.zalrotor.zenmeria.bat.components.balls.d2balls;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.balls.ballsjumping;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.controllers {
	public class BatBallsController : BallsController {
		/// <summary>
		/// Created when the class loads. The private constructor keeps this the only instance.
		/// </summary>
		public static BatBallsController ME = new BatBallsController();

		public BatBallPath ballPath;
		public BatBallPanel ballPanel;
		public BatRegularBallsPanel regularBallsPanel;

		private BatBallsController() {
		}

		/// <summary>
		/// The big ball, its image and the jumping component go to the base loadBalls before the
		/// three Bat components are stored.
		/// </summary>
		public void Initiate(BatBallPath bp, BatBallPanel sbp, BatRegularBallsPanel srbp, BigBall bb, ZalrotorImage bbb, BallsJumpingComp bj) {
			loadBalls(bb, bbb, bj);

			ballPath = bp;
			ballPanel = sbp;
			regularBallsPanel = srbp;
		}

		public override void InitiateBallPath() => ballPath.Initiate();
		/// <summary>
		/// Draws are cast to BatDraw, so passing any other Draw type throws InvalidCastException.
		/// The same holds for the other casting members.
		/// </summary>
		public override void OnDrawBallPath(Draw draw) => ballPath.OnDraw((BatDraw) draw);
		public override void OnDrawExtraBallPath(Draw draw) => ballPath.OnDrawExtra((BatDraw) draw);
		public override void ReleaseHoldingExtraBallPath(Draw draw) => ballPath.ReleaseHoldingExtra((BatDraw) draw);
		public override void ResetBallPath() => ballPath.Reset();
		/// <summary>
		/// Read from the ball path each time, so the value follows the path's current state.
		/// </summary>
		public override int extraBallsCount => ballPath.extraballsCount;

		public override void OnRegularBalls() => ballPanel.OnRegularBalls();
		public override void OnExtraBalls(bool enableButtonEnd) => ballPanel.OnExtraBalls(enableButtonEnd);
		public override void DisableBuyExtra(bool hideEndButton = false) => ballPanel.DisableBuyExtra(hideEndButton);
		public override void EnableBuyExtra(bool enableButtonEnd, bool onPowerup = false) => ballPanel.EnableBuyExtra(enableButtonEnd, onPowerup);
		public override void UpdateValue(int coins) => ballPanel.UpdateValue(coins);
		public override void ShineBallMatch() => ballPanel.ShineBallMatch();
		public override void ShowExtraBallsInstructions() => ballPanel.ShowExtraBallsInstructions();

		public override void OnDrawRegularBallsPanel(Draw draw) => regularBallsPanel.OnDraw((BatDraw) draw);
		public override void ResetRegularBallPanel() => regularBallsPanel.Reset();
		/// <summary>
		/// Taken from the regular balls panel, not from the engine's constants.
		/// </summary>
		public override int ballsCount => regularBallsPanel.ballsCount;
	}
}
