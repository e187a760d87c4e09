/*
 * Defines the abstract game engine: board sizes, ball counts, patterns, the current card and
 * round, and the operations a concrete engine supplies. Only one engine is current at a time, held
 * in MEE, which cards, rounds and power-ups read. initiate disposes the previous engine before
 * registering itself. The draw-state properties derive from round.draws and the ball counts to
 * tell whether another ball, an extra call or nothing remains.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.engine.stats;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.airong.control;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.controllers.servers;

namespace com.zalrotor.zenmeria.engine {
    public abstract class GameEngine {
        public static GameEngine MEE;

        public abstract int defaultBalls { get; }
        public abstract int extraBalls { get; }
        public abstract int lines { get; }
        public abstract int columns { get; }
        public abstract int slots { get; }
        public abstract bool holed { get; }

        public abstract List<Pattern> startingPatterns { get; }
        public abstract List<Pattern> allPatterns { get; }

        public Card card { get; protected set; }
        public Round round { get; protected set; }
        public NewRound newRound { get; protected set; }
        public NewExtra newExtra { get; protected set; }

        protected bool extraDrawPending = false;
        protected bool extraEnabled = false;

        /// <summary>
        /// Counts the draws past defaultBalls; for example, defaultBalls 30 and round.draws 33 give
        /// 3, so extraDrawsAvailable is extraBalls minus 3. Both properties need a non-null round.
        /// </summary>
        public int extraDraws => round.draws - defaultBalls > 0 ? round.draws - defaultBalls : 0;
        public int extraDrawsAvailable => extraBalls - extraDraws;
        public int remainingDefaultDraws => Math.Max(0, defaultBalls - round.draws);

        /// <summary>
        /// An extra can be called only once no normal draw remains and an extra offer exists; the
        /// game is over when neither holds.
        /// </summary>
        public bool over => !canDraw && !canCallExtra;
        public bool canCallExtra => !canDraw && newExtra != null;
        /// <summary>
        /// A pending extra draw allows drawing even when round is null or every default ball has
        /// been used.
        /// </summary>
        public bool canDraw => extraDrawPending || (round != null && defaultBalls > round.draws);

        public abstract ZENMERIAGamee game { get; }

        public virtual void initiate() {
            if (MEE != null)
                MEE.dispose();

            MEE = this;
        }

        protected virtual void dispose() {
            MEE = null;
        }

        public abstract bool callNewRound();

        public abstract void commitDraw(Draw d);

        public abstract bool callExtra();

        public abstract void shuffleCard();

        public abstract void rerunCard();

        public abstract void NotifyXp(int xp);

        public abstract void NotifyLevelUpSession(com.zalrotor.zenmeria.domain.level.LevelUpSession session);

        public abstract void NotifyGameInsufficientStats(string currentStats);

        public abstract void NotifyEnergyChange();

        public abstract void closeSkinScreen();

        public abstract bool hasRound { get; }

        public abstract void finishRound();

        public abstract NumberBucket createBalls();

        public abstract Draw draw();

        public abstract Draw createDraw(int index, Round round, int number, BingoTuple tuple, List<PatternProduce> produces = null);

        public abstract NumberProvider createCardNumberProvider();

    }
}
