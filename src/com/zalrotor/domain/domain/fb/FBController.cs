using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.valdedex;
using UnityEngine;

namespace com.zalrotor.domain.domain.fb
{
	// Facebook sign-in: its FBEngine logs the player in, the uid and access token go to Utils.PROPS and the login
	// server verifies them as a UID credential.
	public class FBController
	{
		public static readonly FBController ME = new FBController();

		public delegate void OnChangeFbStatus(bool connected);
		public delegate void PictureCallback(Texture2D texture, string id, string type);

		public OnChangeFbStatus onChangeFBStatus;
		private FBEngine engine = new FBEngine();

		private FBController() { }

		/// <summary>
		/// Call before connect, or login goes through the engine made with the controller.
		/// </summary>
		public void initiate(FBEngine engine)
		{
			this.engine = engine;
		}

		public void connect()
		{
			engine.login((uid, accessToken) => {
				// On a failed login nothing is stored or verified, but listeners still hear false.
				if (uid != null)
				{
					Utils.PROPS["uid"] = uid;
					Utils.PROPS["accessToken"] = accessToken;
					CredentialsServices.ME.verify(CredentialsServices.UID, uid, accessToken);
				}
				onChangeFBStatus?.Invoke(uid != null);
			});
		}

		public void checkLoggedInStatus()
		{
			// Only the access token is removed once the engine reports a logout; the uid stays in
			// Utils.PROPS.
			if (!engine.loggedIn)
				ClearLocalAccessToken();
		}

		public void ClearLocalAccessToken()
		{
			Utils.PROPS.Remove("accessToken");
		}

		public void retrievePicture(PictureCallback callback, string id, string type, int size = 0)
		{
			// The callback gets back the id and type it asked for, to tell several pending
			// requests apart.
			engine.retrievePicture(id, type, size, texture => callback(texture, id, type));
		}
	}
}
