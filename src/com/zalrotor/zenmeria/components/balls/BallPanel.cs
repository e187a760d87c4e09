/*
 * Ball panel contract: switch between regular and extra-ball modes, toggle the buy-extra and end
 * buttons, show a coin value, and show match shine, instructions and free-extra alerts.
 */
namespace com.zalrotor.zenmeria.components.balls {
	public interface BallPanel {
		void Awake();
		void OnRegularBalls();
		void OnExtraBalls(bool enableButtonEnd);
		void DisableBuyExtra(bool hideEndButton = false);
		void EnableBuyExtra(bool enableButtonEnd, bool onPowerup = false);
		void EnableButtonEnd();
		void UpdateValue(int coins);
		void ShineBallMatch();
		void ShowExtraBallsInstructions();
		void HideAlertFreeExtra();
		void ShowAlertFreeExtra();
	}
}
