using System;
using com.zalrotor.airong.threads;
using UnityEngine;

namespace com.zalrotor.domain.domain.fb
{
	// Stand-in for the Facebook SDK (sign-in is not rebuilt): the player is never logged in and has no picture.
	public class FBEngine
	{
		/// <summary>
		/// Members are virtual so that FBController.initiate can take an engine that overrides
		/// them.
		/// </summary>
		public virtual bool loggedIn => false;

		// Answers (on a later frame, as the SDK does) the uid and access token of the logged-in player, or nulls.
		public virtual void login(Action<string, string> callback)
		{
			SimpleTimer.once(0, () => callback(null, null));
		}

		public virtual void retrievePicture(string uid, string type, int size, Action<Texture2D> callback)
		{
			// Answers at once, unlike login: the callback runs before retrievePicture returns.
			callback(null);
		}
	}
}
