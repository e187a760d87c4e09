/*
 * Tracks whether power-ups are switched on and whether any can be used, raising the static
 * ENABLE_STATE event on each real change of the enabled flag. init seeds the flag from the
 * player's powers without raising the event. switchEnableState toggles the flag only while an
 * engine exists and powers remain.
 */
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.stats;
using System;
using System.Collections.Generic;

namespace com.zalrotor.zenmeria.engine {
    public abstract class PowerUpServices {
        public delegate void PowerUpEnableState(bool active);

        public static event PowerUpEnableState ENABLE_STATE;

        public static PowerUpServices MEE;

        readonly com.zalrotor.airong.dp.Asserter<int> preferredFlag = new com.zalrotor.airong.dp.Asserter<int>();

        bool enabledd = false;

        public abstract List<Type> types();
        public abstract int availableCount();

        public virtual void init() => enabledd = ZENMERIAMainStats.ME.powers > 0;

        public bool enabled {
            get {
                return enabledd;
            }

            set {
                if (value == enabledd)
                    return;

                enabledd = value;
                ENABLE_STATE?.Invoke(enabledd);
            }
        }

        /// <summary>
        /// Returns the state after the attempt, which is unchanged when switching is not allowed.
        /// </summary>
        public bool switchEnableState() {
            if (canSwitchEnableState())
                enabled = !enabled;

            return enabled;
        }

        public virtual bool canSwitchEnableState() => GameEngine.MEE != null && ZENMERIAMainStats.ME.powers > 0;

        protected int consumePreferredFlag() => preferredFlag.tryConsume();
        public void producePreferredPower(int flag) => preferredFlag.tryProduce(flag);

        /// <summary>
        /// Both checks fail when power-ups are disabled, and availableCount is not called in that
        /// case.
        /// </summary>
        public bool available() => enabled && countTypesAvailable() > 0;

        protected int countTypesAvailable() => enabled ? availableCount() : 0;
    }
}
