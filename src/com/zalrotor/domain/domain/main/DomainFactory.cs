/*
 * The factory a game implements to hand the domain layer its dumper, navigation, locale manager,
 * stats, HUD, platform link, delivery-problem handler and login data source.
 */
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.main
{
	// Gives the domain layer the services of the game that runs it (DomainContext.initiate).
	public interface DomainFactory
	{
		/// <summary>
		/// DefaultDumper is one such Dumper, queueing each exception on the login data source.
		/// </summary>
		Dumper createDumper();
		NavigatorServices createNavigationServices();
		LocaleManager createLocaleManager();
		MainStats createMainStats();
		HudServices createHudServices();
		PlatformCom createPlatformCom();
		DeliverProblemHandler createDeliverProblemHandler();
		LoginDataSource createLoginDataSource();
	}
}
