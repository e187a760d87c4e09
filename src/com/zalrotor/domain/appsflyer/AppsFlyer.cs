using System;
using UnityEngine;

namespace com.zalrotor.domain.appsflyer
{
	// Stand-in for the AppsFlyer attribution service (no network): activating it gives the device its attribution id.
	public class AppsFlyer
	{
		public static readonly AppsFlyer ME = new AppsFlyer();

		public string uid { get; private set; }

		private AppsFlyer() { }

		public void Activate(RuntimePlatform platform)
		{
			// Later calls keep the first id, so it stays the same for the rest of the run.
			if (uid == null)
				uid = Guid.NewGuid().ToString();
		}
	}
}
