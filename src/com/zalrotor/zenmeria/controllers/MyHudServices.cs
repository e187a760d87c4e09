/*
 * Extends HudServices with notifications for jackpots, level-up sessions and XP, skin-screen
 * closing, default and custom exit handlers, power-button state changes, and flags for
 * notifiability, store availability and lock.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.domain.level;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.controllers {
	public interface MyHudServices: HudServices {
		void notifyJackpots(Jackpots jackpot);

		void notifyLevelUpSession(LevelUpSession session);

		void notifyXp(int xp);

		void closeSkinScreen();

		void setExitHandler(UnityAction handler);

		bool IsNotifiable { get; set; }

		bool storeAvailable { get; set; }

		void changePowerStats(bool forceEnable = false, bool forceDisable = false);

		bool locked { get; set; }

		void SetCustomExitHandler(UnityAction handler, string customText = "");

		void removeCustomExitHandler();
	}
}
