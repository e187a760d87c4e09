/*
 * Abstract component whose subclasses implement a fill check and a progress-driven bar update.
 */
namespace com.zalrotor.zenmeria.components.level {
	using com.zalrotor.zenmeria.components.general;

	public abstract class LevelBar : ZENMERIAComponent {
		public abstract void CheckFilled();
		public abstract void UpdateBar(float progress);
	}
}
