/*
 * Base for typed power-ups that record their results as Payout draws. engine and view are cast
 * from the global GameEngine.MEE and View.MEE. collect registers a draw's money with the HUD and
 * main stats under this power-up's action. additionalPayout sums the coins of every draw for
 * AbstractPowerUp.commit.
 */
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.stats;
using System.Collections.Generic;
using System.Linq;

namespace com.zalrotor.zenmeria.engine {
    public abstract class PowerUp<T, V, D> : AbstractPowerUp where T : GameEngine where V : View where D : Payout {
        protected T engine => (T) GameEngine.MEE;
        protected V view => (V)View.MEE;
        public List<D> draws { get; } = new List<D>();

        protected void collect(CollectableMoney money) {
            money.withAction(action);
            ZENMERIAHudServices.ME.addHolder(money);

            ZENMERIAMainStats.ME.add(money);
        }

        /// <summary>
        /// Holds at most one draw. get returns default when draws is empty and throws when more
        /// than one was added. set works only while the list is empty.
        /// </summary>
        public D draw {
            get {
                switch (draws.Count) {
                    case 0:
                        return default(D);
                    case 1:
                        return draws[0];
                    default:
                        throw new ZalrotorException("should contain a single draw " + draws.Count);
                }
            }

            protected set {
                if (draws.Count == 0)
                    draws.Add(value);
                else
                    throw new ZalrotorException("should contain a single draw");
            }
        }

        public abstract void process (object[] inputs);

        public override int additionalPayout => draws.Aggregate(0, (sum, draw) => sum + draw.money.coins);

        public abstract StatsAction action { get; }

        public abstract int flag { get; }

        public virtual bool canTrigger(int previousTriggers) => true;

    }
}
