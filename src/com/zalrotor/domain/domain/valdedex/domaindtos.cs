/*
 * Reply messages of the sign-in flow: sign-up offers, timeouts, version checks, welcomes and the
 * player identities they carry. Commands record what they received in CredentialsServices where
 * relevant, then notify the HUD services that DomainContext created. Each ReadExternal follows the
 * server's field order. SignUp, Timeout, MWelcome and Identity also read one trailing string and
 * discard it.
 */
using com.zalrotor.airong.threads;
using UnityEngine;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using DC = com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.games;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.domain.stats;
using System.Collections.Generic;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.navigation;
using System;

namespace com.zalrotor.domain.domain.valdedex
{
	public class SignUp : ReplyDto
	{
		public class Command : XRemoteCommand<SignUp>
		{
			protected override void execute(SignUp signUp)
			{
				CredentialsServices.ME.signedup = true;
				domain.main.DomainContext.ME.hudServices.notifySignUp(signUp);
			}
		}

		private bool newPlayerEnabledd;
		public List<Identity> goodIdentities;

		/// <summary>
		/// True only when the server allows a new player and there are no good identities.
		/// </summary>
		public bool newPlayerEnabled => newPlayerEnabledd && goodIdentities.Count == 0;

		public override void ReadExternal(AMF.IDataInput input)
		{
			newPlayerEnabledd = input.ReadBoolean();
			goodIdentities = input.ReadList<Identity>();
			input.Read<string>();
		}
	}

	public class Timeout : ReplyDto
	{
		public class Command : XRemoteCommand<Timeout>
		{
			protected override void execute(Timeout timeout)
			{
				CredentialsServices.ME.identity = timeout.identity;
				main.DomainContext.ME.hudServices.notifyTimeout(timeout);
			}
		}

		public Identity identity;
		private int secondsToGoo;
		/// <summary>
		/// Counts down from the received value using the local clock since the reply was read; e.g.
		/// 60 read 15 seconds ago gives 45. The int cast truncates, so expired turns true only once
		/// 61 whole seconds have passed.
		/// </summary>
		public int secondsToGo => secondsToGoo - (int)(DateTime.Now - timestamp).TotalSeconds;
		private DateTime timestamp;
		public List<Identity> goodIdentities;
		public bool expired => secondsToGo < 0;

		public override void ReadExternal(AMF.IDataInput input)
		{
			identity = input.Read<Identity>();
			secondsToGoo = input.ReadInt();
			// The read time anchors the countdown, so secondsToGo leaves out any time before this
			// reply was parsed.
			timestamp = DateTime.Now;
			goodIdentities = input.ReadList<Identity>();
			input.Read<string>();
		}
	}

	public class VersionInfo : ReplyDto
	{
		public class Command : XRemoteCommand<VersionInfo>
		{
			protected override void execute(VersionInfo vinfo)
			{
				main.DomainContext.ME.hudServices.notifyVersionInfo(vinfo);
		}
		}

		public bool supported;
		public bool latest;

		public override void ReadExternal(AMF.IDataInput input)
		{
			supported = input.ReadBoolean();
			latest = input.ReadBoolean();
		}

	}

	public class MWelcome : ReplyDto
	{
		public class Command : XRemoteCommand<MWelcome>
		{
			protected override void execute(MWelcome welcome)
			{
				CredentialsServices.ME.identity = welcome.identity;

				// A replacing welcome for a pid different from the stored welcome's counts as a
				// change. Because |= always evaluates tryConsume, a pending reload is consumed
				// even when change is already true, and a consumed reload also counts as a change.
				bool change = welcome.isReplace && 
                    CredentialsServices.ME.welcome != null &&
                    CredentialsServices.ME.welcome.identity.pid != welcome.identity.pid;
				change |= main.Reload.tryConsume();

				// The new welcome is stored before the HUD is notified, and an AppsflyerAssociate
				// request is sent afterwards.
				CredentialsServices.ME.welcome = welcome;
				main.DomainContext.ME.hudServices.notifyWelcome(welcome, change);

                LoginDataSource.ME.Send(new com.zalrotor.domain.appsflyer.AppsflyerAssociate());
            }
		}

		internal Identity identity;
		public bool canReplace;
		public bool isReplace;
		public override void ReadExternal(AMF.IDataInput input)
		{
			identity = input.Read<Identity>();
			canReplace = input.ReadBoolean();
			isReplace = input.ReadBoolean();
			input.Read<string>();
		}

	}

	public class Identity : ReplyDto
	{
		public int pid;
		public string uid;
		public string firstName;
		public string lastName;
		public string sex;
		public string email;
		public string phone;
		public bool test;

		public override void ReadExternal(AMF.IDataInput input)
		{
			pid = input.ReadInt();
			uid = input.Read<string>();
			firstName = input.Read<string>();
			lastName = input.Read<string>();
			sex = input.Read<string>();
			email = input.Read<string>();
			phone = input.Read<string>();
			test = input.ReadBoolean();
			input.Read<string>();
		}

		/// <summary>
		/// True when any of uid, email or phone is present; having a uid is what counts as
		/// Facebook.
		/// </summary>
		public bool recoverable => hasFacebook || hasEmail || hasPhone;

		public bool hasFacebook => uid != null;
		public bool hasEmail => email != null;
		public bool hasPhone => phone != null;
	}
}
