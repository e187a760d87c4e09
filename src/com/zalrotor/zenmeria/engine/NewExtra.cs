/*
 * Wraps the stake in a new Coins object, tied to the current game's extra stats action, on every
 * read of money, so each collect acts on a fresh object.
 */
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.engine
{
	public class NewExtra : Stake
	{ 

        public CollectableMoney money
        {
            get { return new Coins(stake, ((ExtraVBB)GameEngine.MEE.game).extraStatsAction); }
        }


        public int stake{ get; set;}


        public void collect(){
			money.collect ();
		}


		public override string ToString()
		{
			return "NewExtra[" + stake + "]";
		}

	}
}
