/*
 * Abstract base for the round controller. Awake publishes the instance through the static MEE
 * field, and subclasses supply the timing and volume values and the round actions.
 */
using com.zalrotor.domain.ui.d2;
using UnityEngine;

namespace com.zalrotor.zenmeria.controllers {
    
    public abstract class RoundController : ZalrotorComponent {

		public static RoundController MEE;

		protected abstract int roundCoolingInterval { get; }

		protected abstract float musicFadeTime { get; }

		protected abstract float idleMusicVolume { get; }

		protected abstract float gameMusicVolume { get; }

		#region Lifecycle

		public virtual void Awake() {
			// Each Awake overwrites MEE, so the most recently awakened instance wins.
			MEE = this;
		}

		#endregion
		
		public abstract void StartRound();

        public abstract void ChangeDauber(int dauberIndex, int textColor, int textMarkedColor);

        public abstract void ChangeCards();
    }
}
