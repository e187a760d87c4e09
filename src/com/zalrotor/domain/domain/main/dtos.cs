/*
 * Defines the messages exchanged with the server over AMF, plus the Command classes that act on
 * received replies. Request DTOs write their fields and reply DTOs read theirs in a fixed order
 * that must match the server. DomainContext.initiate fills the shared singletons from a factory
 * once, then sends log output to RemoteLog, which batches it and sends it through LoginDataSource.
 * A PlayerInfo reply replaces PlayerInfo.ME and restarts SessionManager's round numbering. Reload
 * marks a pending reload that a later welcome consumes, and error, inbox and reverse-stats replies
 * are passed to the HUD services.
 */
using com.zalrotor.airong.threads;
using UnityEngine;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using DC = com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.games;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.domain.stats;
using System.Collections.Generic;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.navigation;

namespace com.zalrotor.domain.domain.main
{
	public class AppActivate : RequestDto
	{
	}

	public class RemoteLog : RequestDto, LogIgnore
	{
		public static readonly RemoteLog ME = new RemoteLog();

		/// <summary>
		/// Log text waiting to be sent; it is cleared each time it is serialized.
		/// </summary>
		private string log = "";

		private SimpleTimer timer;
		/// <summary>
		/// Appends each non-empty string and, if no send is scheduled, starts a one-shot timer of
		/// 1000. The timer sends this object and clears itself. Strings that arrive in the meantime
		/// join the same batch, and the first string after the send schedules a new one.
		/// </summary>
		public void listener(string str)
		{
			if (str.isEmpty())
				return;

			log += str;
			if (timer.isNull())
            {
				timer = SimpleTimer.once(1000, () => {
					LoginDataSource.ME.Send(this);
					timer = null;
				});
            }
		}

		/// <summary>
		/// Writes everything gathered so far and empties the buffer, so each send carries only what
		/// arrived since the previous serialization.
		/// </summary>
		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteObject(log);
			log = "";
		}

	}

	public class RemotePropsWrite : RequestDto
	{
		private readonly Dictionary<string, string> props = new Dictionary<string, string>();

		/// <summary>
		/// Chainable; setting the same key twice keeps the last value.
		/// </summary>
		public RemotePropsWrite with(string key, string value)
		{
			props[key] = value;
			return this;
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteDictionary(props);
		}
	}


	public class Ack : ReplyDto
	{
		public static readonly Command COMMAND = new Command();

		public string acked;

		public class Command : RemoteCommand
		{
			public delegate void AckHandler(Ack ack);
			public event AckHandler ACK;

			internal Command() { }

			/// <summary>
			/// The dto is cast with as, so handlers receive null for a reply that is not an Ack;
			/// with no subscribers nothing runs.
			/// </summary>
			public void Execute(Dto dto)
			{
				ACK?.Invoke(dto as Ack);
			}
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			acked = input.ReadObject().ToString();
		}
	}

	public class ControlInfo : ReplyDto
	{
		public static ControlInfo MEE = new ControlInfo();
		public float felasticity;
		public float elasticity;
		public int seed;
		/// <summary>
		/// Every constructed instance, including one created to read a reply, replaces MEE. MEE
		/// therefore points at the newest ControlInfo, whose elasticity PlayerInfo writes out.
		/// </summary>
		protected ControlInfo()
		{
			MEE = this;
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			felasticity = input.ReadFloat();
			elasticity = input.ReadFloat();
			seed = input.ReadInt();
		}

	}



	public sealed class DomainContext
	{
		public static readonly DomainContext ME = new DomainContext();

		private DomainFactory factory;
		public DC.HudServices hudServices;
		public domain.games.Gamee validationGame;

		private DomainContext() { }

		public bool validationMode => validationGame.notNull();

		/// <summary>
		/// May run only once: a second call throws because factory is already set. Every factory
		/// product is stored in its global slot before the log listener is attached, so RemoteLog's
		/// delayed send finds LoginDataSource.ME already assigned.
		/// </summary>
		public void initiate(DomainFactory factory)
		{
			if (this.factory.notNull())
				throw new ZalrotorException();
			this.factory = factory;

			Utils.dumper = factory.createDumper();
			NavigatorServices.MEE = factory.createNavigationServices();
			LocaleManager.MEE = factory.createLocaleManager();
			MainStats.MEE = factory.createMainStats();
			hudServices = factory.createHudServices();
			PlatformCom.MEE = factory.createPlatformCom();
			DeliverProblemHandler.MEE = factory.createDeliverProblemHandler();
			DC.Pinger.ME.start();
			LoginDataSource.ME = factory.createLoginDataSource();

#pragma warning disable 
            Utils.listenLog(RemoteLog.ME.listener);
#pragma warning restore 
        }

	}

	public class ErrorDto : ReplyDto
	{
		public const string UNKNOWN = "UNKNOWN";
		public const string NOT_VALIDATED = "NOT_VALIDATED";
		public const string MAINTENANCE = "MAINTENANCE";
		public const string FB_ACCESS_TOKEN = "FB_ACCESS_TOKEN";
		public const string ZAZARUN = "ZAZARUN";//zazaRun

		public string message;

		public class Command : RemoteCommand
		{
			public void Execute(Dto dto)
			{
				ErrorDto d = dto as ErrorDto;
				// A FB_ACCESS_TOKEN error makes FBController connect first. hudServices?. skips
				// the notice when initiate has not yet created the HUD services.
				if (d.message == FB_ACCESS_TOKEN)
					FBController.ME.connect();

				DomainContext.ME.hudServices?.notifyError(d);
			}
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			message = input.ReadObject().ToString();
		}
	}

	public class InboxxMessage : ReplyDto
	{
		public int id;
		public int deliver;
		public string title;
		public string message;
		public string buttonText;
		public string buttonUrl;
		public string imgUrl;

		/// <summary>
		/// Read in wire order: two ints, then five strings.
		/// </summary>
		public override void ReadExternal(AMF.IDataInput input)
		{
			id = input.ReadInt();
			deliver = input.ReadInt();
			title = (string)input.ReadObject();
			message = (string)input.ReadObject();
			buttonText = (string)input.ReadObject();
			buttonUrl = (string)input.ReadObject();
			imgUrl = (string)input.ReadObject();
		}

		public void hitUrl()
		{
			Application.OpenURL(buttonUrl);
		}
	}

	public class InboxxMessages : ListReplyDto<InboxxMessage>
	{
		public class Command : RemoteCommand
		{
			public void Execute(Dto dto)
			{
				DomainContext.ME.hudServices.notifyInboxxMessages(dto as InboxxMessages);
			}
		}
	}

	public class Pingo : RequestDto
	{
		private readonly int pings;
		public Pingo(int pings = 0)
		{
			this.pings = pings;
		}

		/// <summary>
		/// Writes the primary navigator's id, or "LOBBY" when there is none, then a null slot, then
		/// the ping count, which defaults to 0.
		/// </summary>
		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteObject(NavigatorServices.MEE.Primary != null ? NavigatorServices.MEE.Primary.id : "LOBBY");
			output.WriteObject(null);
			output.WriteInt(pings);
		}
	}

	public class PlayerInfo : RequestReplyDto
	{
		public static PlayerInfo ME;

		public UserInfo uinfo;
		public string sessionIdString;
		/// <summary>
		/// Parsed on every access; long.Parse throws when sessionIdString is null or not numeric.
		/// </summary>
		public long sessionId => long.Parse(sessionIdString);
		public int loginCount;

		public bool verified;
		public bool overage;
		public bool bonusEnabled;
		public bool blocked;
		public int paymentsCount;
		public string groupLocaleCode;
		public Locale groupLocale => Locale.get(groupLocaleCode);


		private Locale translationLocalee;
		private string translationLocaleCode;
		public Locale translationLocale {
			get
			{
				// Resolves the code on first read and caches the Locale; a set value replaces both
				// the cache and the code.
				return translationLocalee ?? (translationLocalee = Locale.get(translationLocaleCode));
			}
			set
			{
				// Null is rejected. Only a value that differs from the cached Locale is stored and
				// reported to the server as the TranslationLocale property. If the getter has not
				// run yet the cache is null, so that first set sends.
				if (value.isNull())
					throw new ZalrotorException();
				if (translationLocalee != value)
				{
					translationLocalee = value;
					translationLocaleCode = value.code;
					LoginDataSource.ME.Send(new RemotePropsWrite().with("TranslationLocale", value.code));
				}
			}
		}

		public string currency;
		public int timezone;
		public string cid;
		public bool logActions;
		public bool paymentsDisabled;

		private string ip => Utils.asStringOrNull("ip");
		private string hid => Utils.asStringOrNull("hid");
		private string networkType => Utils.asStringOrNull("nettype");
		private string mid => "";
		private string qid => Utils.asStringOrNull("qid");
		/// <summary>
		/// Empty when there is no navigator, no primary or no primary game.
		/// </summary>
		private string game => NavigatorServices.MEE != null && NavigatorServices.MEE.Primary != null && NavigatorServices.MEE.Primary.Gamee != null ? NavigatorServices.MEE.Primary.Gamee.id : "";
		public long gameSessionId;

		public class Command : RemoteCommand
		{
			public void Execute(Dto dto)
			{
				// Replaces the shared player and restarts round numbering, so the next
				// produceRoundId returns 1.
				PlayerInfo.ME = dto as PlayerInfo;
				SessionManager.ME.resetSession();
			}
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteObject(uinfo);
			output.WriteObject(sessionIdString);
			// Null parts become empty in the concatenation, and mid is always empty. With
			// gameSessionId 5 and nothing else known, the string is "5&&&&&&": seven fields joined
			// by six ampersands.
			output.WriteObject(gameSessionId + "&" + ip + "&" + hid + "&" + game + "&" + networkType + "&" + mid + "&" + qid);//variables extra que se usan en otros lados
			output.WriteFloat(ControlInfo.MEE.elasticity);
		}


		/// <summary>
		/// The reply layout differs from what WriteExternal sends; each read must stay in the order
		/// the server writes.
		/// </summary>
		public override void ReadExternal(AMF.IDataInput input)
		{
			uinfo = (UserInfo)input.ReadObject();
			sessionIdString = (string)input.ReadObject();
			loginCount = input.ReadInt();

			verified = input.ReadBoolean();
			overage = input.ReadBoolean();
			bonusEnabled = input.ReadBoolean();
			blocked = input.ReadBoolean();
			paymentsCount = input.ReadInt();
			groupLocaleCode = (string)input.ReadObject();
			currency = (string)input.ReadObject();
			timezone = input.ReadInt();
			logActions = input.ReadBoolean();
			paymentsDisabled = input.ReadBoolean();
			translationLocaleCode = (string)input.ReadObject();
			cid = (string)input.ReadObject();
		}
	}

	public class PreLoadPlayerStats : RequestDto
	{
		public readonly string cpuArchitecture;
		public readonly string manufacturer;
		public readonly string osVersion;
		public readonly string browserVersion;
		public readonly string unityVersion;
		/// <summary>
		/// The fields are filled from ZalrotorInfo's platform, system language, genuine flag,
		/// version and Unity version at construction, and are written in that same order.
		/// </summary>
		public PreLoadPlayerStats()
		{
			cpuArchitecture = ZalrotorInfo.ME.platform.ToString();
			manufacturer = ZalrotorInfo.ME.systemLanguage.ToString();
			osVersion = ZalrotorInfo.ME.genuine.ToString();
			browserVersion = ZalrotorInfo.ME.version;
			unityVersion = ZalrotorInfo.ME.unityVersion;
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteObject(cpuArchitecture);
			output.WriteObject(manufacturer);
			output.WriteObject(osVersion);
			output.WriteObject(browserVersion);
			output.WriteObject(unityVersion);
		}
	}

	public class Reload : ReplyDto
	{
		private static readonly BoolAsserter pendingReload = new BoolAsserter();

		public class Command : RemoteCommand
		{
			public void Execute(Dto dto)
			{
				reload();
			}

		}

		/// <summary>
		/// Marks a reload as pending, ignoring tryProduce's result, so that the next MWelcome can
		/// count it through tryConsume. It then calls hello if the network has ever succeeded, and
		/// otherwise asks NetworkHealthController to retrieve.
		/// </summary>
		public static void reload()
		{
			tryProduce();
			if (NetworkHealthController.ME.everSucceeded)
				CredentialsServices.ME.hello();
			else
				NetworkHealthController.ME.retrieve();
			Utils.log("everSucceeded=" + NetworkHealthController.ME.everSucceeded.ToString());
			Utils.logStackTrace();
		}

		public static bool tryProduce() => pendingReload.tryProduce();
		public static bool tryConsume() => pendingReload.tryConsume();

	}

	public class ReverseStats : ReplyDto
	{
		public string message;
		public CollectableMoney money;

		public override void ReadExternal(AMF.IDataInput input)
		{
			message = (string)input.ReadObject();
			var moneyX = input.Read<StatsMoney>();
			// A missing money object leaves money null, which makes isTextOnly true.
			money = moneyX == null ? null : new CollectableMoney(moneyX);
		}

		public bool isTextOnly => money.isNull();
	}

	public class ReverseStatsList : ListReplyDto<ReverseStats>
	{
		public class Command : RemoteCommand
		{
			public void Execute(Dto dto)
			{
				DomainContext.ME.hudServices.notifyReverseStatsList(dto as ReverseStatsList);
			}
		}
	}

	public class SessionManager
	{
		public static readonly SessionManager ME = new SessionManager();

		private int roundId;
		private SessionManager() { }

		public void resetSession()
		{
			roundId = 0;
		}

		/// <summary>
		/// Pre-increments, so after resetSession the calls return 1, 2, 3 and so on.
		/// </summary>
		public int produceRoundId() => ++roundId;

	}

	public abstract class UserAnnex : RequestReplyDto
	{

		/// <summary>
		/// The base read and write do nothing, so a subclass adds no wire data unless it overrides
		/// them.
		/// </summary>
		public override void WriteExternal(AMF.IDataOutput output) { }
		public override void ReadExternal(AMF.IDataInput input) { }
	}

	public sealed class UserInfo : RequestReplyDto
	{
		public string firstName;
		public string lastName;
		public string sex;
		public int pid;
		public UserAnnex annex;

		/// <summary>
		/// Written and read in the same order; annex travels as a nested object and is cast back to
		/// UserAnnex on read.
		/// </summary>
		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteObject(firstName);
			output.WriteObject(lastName);
			output.WriteObject(sex);
			output.WriteInt(pid);
			output.WriteObject(annex);
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			firstName = (string)input.ReadObject();
			lastName = (string)input.ReadObject();
			sex = (string)input.ReadObject();
			pid = input.ReadInt();
			annex = (UserAnnex)input.ReadObject();
		}
	}

	public abstract class VersionTag
	{
		/// <summary>
		/// Can be changed at run time; it starts at 18, the same value as VERSION_18.
		/// </summary>
		public static int VERSION { get; set; } = 18;
		public const int VERSION_17 = 17;
		public const int VERSION_18 = 18;
		protected VersionTag() { }
	}
}
