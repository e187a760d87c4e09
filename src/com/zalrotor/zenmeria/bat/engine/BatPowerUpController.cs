/*
 * The Bat power-up controller singleton over six power-up types. Besides the base spots, it can
 * add mushroom spots at the tail of spots and slotsBySpotMatrix, each placed where none of its
 * slots are matched or already under a spot. mushroomSpots counts them so that reset can cut them
 * off before the base reset. initiate and resetSpots just zero the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.engine {
	public class BatPowerUpController : PowerUpController<BatGameEngine, BatView, BatDraw, BatPowerUp> {

		public static readonly Type FLASHLIGHT = typeof(FlashlightPowerUp);
		public static readonly Type STALACTITE = typeof(StalactitePowerUp);
		public static readonly Type MUSHROOM = typeof(MushroomPowerUp);
		public static readonly Type SPIDER = typeof(SpiderPowerUp);
		public static readonly Type CRYSTAL = typeof(CrystalPowerUp);
		public static readonly Type SLOTBALL = typeof(SlotballPowerUp);

		public static readonly BatPowerUpController ME = new BatPowerUpController();

		// spots the mushrooms added at the end of spots: they last for the round
		private int mushroomSpots;

		/// <summary>
		/// The order in this list is the order passed to the base controller.
		/// </summary>
		private BatPowerUpController() : base(new List<Type> { FLASHLIGHT, STALACTITE, MUSHROOM, SPIDER, CRYSTAL, SLOTBALL }) { }

		protected override BatGameEngine engine { get { return BatGameEngine.ME; } }
		protected override BatView view { get { return BatView.ME; } }

		/// <summary>
		/// Spot ids arrive as text, are parsed to an int, and go to the base mapSpot.
		/// </summary>
		public BingoTuple mapSpot(string spot) {
			return mapSpot(int.Parse(spot));
		}

		public override void initiate() {
			mushroomSpots = 0;
			base.initiate();
		}

		public override void resetSpots() {
			mushroomSpots = 0;
			base.resetSpots();
		}

		public override void reset() {
			// This relies on mushroom spots being the last entries. Anything appended after
			// createMushroomSpots would be cut instead.
			spots.RemoveRange(spots.Count - mushroomSpots, mushroomSpots);
			slotsBySpotMatrix.RemoveRange(slotsBySpotMatrix.Count - mushroomSpots, mushroomSpots);
			mushroomSpots = 0;
			base.reset();
		}

		// slots already matched or still under a spot
		private List<int> busySlots() {
			// Matched slots plus every slot under any spot. Duplicates do no harm to the Intersect
			// checks.
			return Enumerable.Range(0, engine.slots).Except(engine.card.availableIndexes()).Concat(slotsBySpot.SelectMany(slots => slots)).ToList();
		}

		// free spots between two slots, none of them busy
		private List<int> mushroomCandidates(List<int> busy) {
			List<int> candidates = new List<int>();
			// Spot ids are i*11 + j and j*11 + i, with i even from 2 to 8 and j odd from 1 to 9.
			// For example, i=2, j=1 gives 23 and 13, for 40 ids checked in all.
			for (int i = 2; i <= 8; i += 2)
				for (int j = 1; j <= 9; j += 2)
					foreach (int spot in new[] { i * 11 + j, j * 11 + i })
						if (!spots.Contains(spot) && !affectedSlotsBySpot(spot).Intersect(busy).Any())
							candidates.Add(spot);
			return candidates;
		}

		public bool canCreateMushroomSpots() {
			return mushroomCandidates(busySlots()).Count > 0;
		}

		public List<int> createMushroomSpots(int count) {
			List<int> busy = busySlots();
			List<int> created = new List<int>();
			for (int n = 0; n < count; n++) {
				// Candidates are recomputed after each pick, because the new spot's slots become
				// busy. When none remain, fewer than count spots are returned.
				List<int> candidates = mushroomCandidates(busy);
				if (candidates.Count == 0)
					break;

				int spot = RandomUtils.getRandom(candidates);
				List<int> slots = affectedSlotsBySpot(spot);
				busy.AddRange(slots);

				spots.Add(spot);
				slotsBySpotMatrix.Add(slots);
				// slotsBySpot gets its own copy, while slotsBySpotMatrix keeps the list that was
				// added to busy.
				slotsBySpot.Add(new List<int>(slots));
				mushroomSpots++;
				created.Add(spot);
			}
			return created;
		}
	}
}
