/*
 * Registers the base remote classes first. It then maps short string aliases on the UCSS
 * singleton, each to a newly built instance of a game-domain class. A wire message tagged with one
 * of these aliases can then be turned into the matching externalizable type.
 */
using Ucss;

using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.products.mobile;
using com.zalrotor.zenmeria.domain.products.facebook;

using AMF;

namespace com.zalrotor.zenmeria.domain 
{
	public class ZENMERIARemoteClassRegistry 
	{
		/// <summary>
		/// Static entry point with no state of its own, so all of its effects land in
		/// RemoteClassRegistry and UCSS.Instance.
		/// </summary>
		public static void Register()
		{
			// Base registrations run before any of the game-specific aliases below are added.
			RemoteClassRegistry.Register();
			
			// RegisterAlias returns an object that accepts the next RegisterAlias call, which lets
			// the calls chain. Each alias is given a freshly constructed instance cast to
			// IExternalizable. LevelUpTrigger is the only class built with an argument, which is
			// 0.
			UCSS.Instance.RegisterAlias("bat",(IExternalizable)new BatVBB())
			.RegisterAlias("b",(IExternalizable)new Bonus())
			.RegisterAlias("bc",(IExternalizable)new BonusCollect())
			.RegisterAlias("bd",(IExternalizable)new BonusCollected())
			.RegisterAlias("br",(IExternalizable)new BonusRequest())
			.RegisterAlias("ci",(IExternalizable)new ZENMERIAControlInfo())
			.RegisterAlias("ep",(IExternalizable)new EnginePing())
			.RegisterAlias("gw",(IExternalizable)new GameWelcome())
			.RegisterAlias("j",(IExternalizable)new Jackpot())
			.RegisterAlias("jj",(IExternalizable)new JackpotJuice())
			.RegisterAlias("jn",(IExternalizable)new JackpotNotification())
			.RegisterAlias("jr",(IExternalizable)new JackpotRequest())
			.RegisterAlias("jw",(IExternalizable)new JackpotWinner())
			.RegisterAlias("js",(IExternalizable)new Jackpots())
			.RegisterAlias("luid",(IExternalizable)new DauberItem())
			.RegisterAlias("lus",(IExternalizable)new LevelUpSession())
			.RegisterAlias("lut",(IExternalizable)new LevelUpTrigger(0))
			.RegisterAlias("luim",(IExternalizable)new MoneyItem())
			.RegisterAlias("luis",(IExternalizable)new SkinItem())
			.RegisterAlias("luip",(IExternalizable)new SpecialItem())
			.RegisterAlias("luiw",(IExternalizable)new PowerItem())
			.RegisterAlias("luiy",(IExternalizable)new NewGameKeyItem())
			.RegisterAlias("mon",(IExternalizable)new MonkeyVBB())
			.RegisterAlias("mpi",(IExternalizable)new ZENMERIAMobProduct())
			.RegisterAlias("pi",(IExternalizable)new PVBFBProduct())
			.RegisterAlias("sir",(IExternalizable)new SiriVBB())
			;
		}
	}

}
