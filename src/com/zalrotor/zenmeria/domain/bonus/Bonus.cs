/*
 * Deserializes a bonus reply that holds money entries, a pot and per-bonus countdowns. It turns
 * those countdowns into live remaining seconds by subtracting the time elapsed since the object
 * was constructed.
 */
using System.Collections.Generic;

using AMF;

using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.bonus {
	public class Bonus : ReplyDto {
		public const int POT_MINIMAL_COINS = 150;

		public List<StatsMoney> moneys;
		public int moneysBeforePot;
		public StatsMoney pot; 
		
		private List<int> secondsToGoList;

		/// <summary>
		/// Set at construction and used as the moment the countdowns were valid. For example,
		/// secondsToGoList[0] = 60 read 25 seconds after construction gives secondsToGo(0) = 35.
		/// </summary>
		private readonly System.DateTime timestamp = System.DateTime.Now;

		/// <summary>
		/// Fields are read in a fixed stream order, so reordering these reads breaks decoding.
		/// </summary>
		public override void ReadExternal(IDataInput input) {
			moneys = input.ReadList<StatsMoney>();
			moneysBeforePot = input.ReadInt();
			pot = (StatsMoney)input.ReadObject();

			secondsToGoList = input.ReadListInt();
		}

		public bool isPot(int bonusIndex) {
			// An entry counts as a pot when its coins reach 150 or more. bonusIndex must be a
			// valid index into moneys.
			return moneys[bonusIndex].coins >= POT_MINIMAL_COINS;
		}

		public int secondsToGo(int bonusIndex) {
			return (int)(secondsToGoList[bonusIndex] - 
				(System.DateTime.Now - timestamp).TotalSeconds);
		}

		public bool collectable {
			// True once the first countdown has reached zero or gone negative.
			get { return secondsToGo(0) <= 0; }
		}

		public override string ToString() {
			return "Bonus["+secondsToGo(0)+","+Printer.print<StatsMoney>(moneys)+","+pot+","+moneysBeforePot+"]";
		}
	}

}
