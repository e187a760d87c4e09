/*
 * Two-dimensional ball view: Awake attaches an image to child "bg" and text to child "label",
 * which SetNumber fills.
 */
using com.zalrotor.domain.ui.d2;

namespace com.zalrotor.zenmeria.components.balls.d2balls {
	public class Ball2D: ZENMERIAComponent {
		public ZalrotorImage bg;
		private ZalrotorText label;

		private void Awake() {
			bg = TransformChildAddComponent<ZalrotorImage>(this, "bg");
			label = TransformChildAddComponent<ZalrotorText>(this, "label");
		}

		public void SetNumber(int number) {
			label.text = number.ToString();
		}
	}
}
