/*
 * A round stake chosen from a fixed list of unit stakes. It is stored as an index into that list
 * and reported as a negative amount. Collecting records whether power-ups are enabled, then
 * collects money that carries the powers only when a power-up service exists and is available.
 */
using System;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.airong.error;

namespace com.zalrotor.zenmeria.engine
{
	public class NewRound : Stake
	{

		private readonly int[] unitaryStakes;
		private int unitaryStakeIndex;
        public int powers;

		public NewRound (int[] unitaryStakes, int powers)
		{
			this.unitaryStakes = unitaryStakes;
			this.powers = powers;
		}

		public bool powerupEnabled
		{
			get; private set;
		}

		public void collect()
		{
            powerupEnabled = PowerUpServices.MEE.available() && powers != 0;
            money.collect ();
		}

        public CollectableMoney money
        {
            get { return new CollectableMoney(PowerUpServices.MEE != null && PowerUpServices.MEE.available() ? powers : 0, stake, GameEngine.MEE.game.newRoundStatsAction); }
        }


        public int stake
		{
			// Returns the selected unit stake negated: with unit stakes {1, 2, 5} and index 2,
			// stake is -5.
			get { return -unitaryStakes [unitaryStakeIndex]; }

			set { 
				// The setter expects a positive value from the list, not the negative value the
				// getter returns; setting -5 finds no index and throws.
				unitaryStakeIndex = Array.IndexOf (unitaryStakes, value);
				if (unitaryStakeIndex<0)
					throw new ZalrotorException ("value:" + value);
			}
		}

		public int walkStake ()
		{
			// Cycles through the list: with three stakes, index 2 wraps back to 0.
			unitaryStakeIndex = (unitaryStakeIndex + 1) % unitaryStakes.Length;
			return stake;
		}

	}
}
