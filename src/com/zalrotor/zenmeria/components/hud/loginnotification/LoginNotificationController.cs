/*
 * Drives a HUD badge that either offers login buttons or shows who is signed in. The flag-based
 * state property is the single entry point. Each new value hides everything through reset, then
 * shows the attach panel with one button per FACEBOOK, EMAIL or SMS flag. It fills the connected
 * panel when CONNECTED is set and recentres the visible buttons with fixPositions. Initiate must
 * run before any state change, because getObjects fetches the children and buttons that the setter
 * and setActions use. Button clicks open the LOGIN screen for their method and narrow the state to
 * that single flag.
 */
using System;
using UnityEngine;
using DG.Tweening;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.controllers.login;
using com.zalrotor.domain.domain.valdedex;

namespace com.zalrotor.zenmeria.components.hud.loginnotification {
	public class LoginNotificationController : ZENMERIAComponent {

		/// <summary>
		/// The single live instance: set through Singleton.enforce in Awake and cleared in
		/// OnDestroy.
		/// </summary>
		public static LoginNotificationController ME;

		/// <summary>
		/// Values combine; for example, FACEBOOK | EMAIL shows two buttons at once.
		/// </summary>
		[Flags]
		public enum State {
			NONE = 0,
			FACEBOOK = 1 << 0,
			EMAIL = 1 << 1,
			SMS = 1 << 2,
			CONNECTED = 1 << 3
		};

		/// <summary>
		/// The last state whose connected info was built, so setConnectedState can skip rebuilding
		/// for the same state.
		/// </summary>
		private State showState = State.NONE;
		private State statee;

		/// <summary>
		/// Pending slide of the connected panel, kept so that a new slide or destruction can kill
		/// it first.
		/// </summary>
		private Tween connectedContainerTween;

		private GameObject connectedContainer;
		private ZalrotorText connectedInfo;
		private ZalrotorImage connectedIcon;

		private GameObject attachInfoContainer;
		private ZalrotorText title;
		private GameObject btnsContainer;
		private ZalrotorButton fbBtn;
		private ZalrotorButton emailBtn;
		private ZalrotorButton smsBtn;
		private RectTransform fbBtnRt;
		private RectTransform emailBtnRt;
		private RectTransform smsBtnRt;

		public override void OnDestroy() {
			// Killing the tween first stops it from driving the panel after the object is gone.
			connectedContainerTween?.Kill();

			base.OnDestroy();
			ME = null;
		}

		public void Awake() {
			ME = Singleton.enforce( ME, this );
		}

		public void Initiate() {
			getObjects();
			setActions();

			state = State.NONE;
		}

		public State state {

			get { return statee; }
			set {

				// Reassigning the current value does nothing, so the panels are not hidden and
				// rebuilt.
				if ( value == statee )
					return;

				reset();

				statee = value;

				// Each flag is tested on its own, so combined flags activate several buttons; the
				// attach panel shows if any login flag is set.
				if ( (statee & State.FACEBOOK) == State.FACEBOOK ) {
					attachInfoContainer.SetActive( true );
                    fbBtn.gameObject.SetActive( true );
				}

				if ( (statee & State.EMAIL) == State.EMAIL ) {
					attachInfoContainer.SetActive( true );
					emailBtn.gameObject.SetActive( true );
				}

				if ( (statee & State.SMS) == State.SMS ) {
					attachInfoContainer.SetActive( true );
					smsBtn.gameObject.SetActive( true );
				}

				if ( (statee & State.CONNECTED) == State.CONNECTED )
					setConnectedState();

				fixPositions();
			}
		}

		private void reset() {

			connectedContainer.SetActive( false );

			attachInfoContainer.SetActive( false );
			fbBtn.gameObject.SetActive( false );
			emailBtn.gameObject.SetActive( false );
			smsBtn.gameObject.SetActive( false );
		}

		/// <summary>
		/// Lays out only the active children, 80 units apart, and shifts the container so their
		/// centre lands at X 130. With three active buttons they sit at 0, 80 and 160, and the
		/// container moves to 130 - 80 = 50, putting the middle one at 130. With two, they sit at 0
		/// and 80 with the container at 90. Inactive children keep their old positions.
		/// </summary>
		private void fixPositions() {
			ushort i = 0;
			foreach (Transform children in btnsContainer.transform) {
				var rt = children.GetComponent<RectTransform>();
				if (children.gameObject.activeSelf) {
					rt.anchoredPosition = new Vector2(80 * i++, 0);
				}
			}

			// i is promoted to int before the subtraction, so with no active button the result is
			// 170 rather than a wrapped ushort value.
			btnsContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(130 -  80 * (i - 1) * 0.5f, -190);
		}

		private void setConnectedState() {
			// Skips rebuilding when this exact state combination was already shown.
			if (showState != State.NONE && statee == showState)
				return;

			showState = statee;

			// Stays hidden until a branch below fills it, so an identity with no name, email or
			// phone leaves it hidden.
			connectedContainer.SetActive( false );

			var identity = CredentialsServices.ME.identity;

			if ( identity == null )
				throw new ZalrotorException( "welcome is null" );

			var connectedInfoResult = "";

			var firstName = identity.firstName;
			var lastName = identity.lastName;
			var email = identity.email;
			var phone = identity.phone;

			// A name takes priority over email, and email over phone. Only the name path schedules
			// the slide-away tween.
			if ( firstName != null ) {

				if ( CredentialsServices.ME.identity != null && CredentialsServices.ME.identity.hasFacebook )
						FBController.ME.retrievePicture( ( texture, id, type ) => {
							connectedIcon.SetSprite( texture != null ? Sprite.Create( texture, new Rect( 0, 0, 66, 66 ), Statics.VECTOR2_ZERO ) : CommonAssetController.ME.GetSprite( "iconfacebook" ), true );
							connectedInfoResult += firstName + "\n";
							if (lastName != null) connectedInfoResult += lastName + "\n";
                            BasicDisplayObjectProps props = new BasicDisplayObjectProps(connectedContainer) { position = new Vector2(0,0) };
							connectedContainerTween?.Kill();
							// After a 5 second delay, the wrapper's position tweens from (0, 0) to
							// (-280, 0) over 0.8 seconds. The previous tween is killed first so
							// two slides never fight over the panel.
							connectedContainerTween = DOTween.To(() => props.position, temp => props.position = temp, new Vector3(-280, 0, 0), .8f).SetDelay(5f).SetAutoKill();

							connectedInfo.text = connectedInfoResult;
							connectedContainer.SetActive( true );
						}, CredentialsServices.ME.identity.uid, "small", 66 );

				else {
					connectedInfoResult += firstName + "\n";
					if (lastName != null) connectedInfoResult += lastName + "\n";
					connectedIcon.SetSprite( CommonAssetController.ME.GetSprite( "iconfacebook" ), true );
                    BasicDisplayObjectProps props = new BasicDisplayObjectProps(connectedContainer) { position = new Vector2(0, 0) };
					connectedContainerTween?.Kill();
					connectedContainerTween = DOTween.To(() => props.position, temp => props.position = temp, new Vector3(-280, 0, 0), .8f).SetDelay(5f).SetAutoKill();
					connectedInfo.text = connectedInfoResult;
					connectedContainer.SetActive( true );
				}

			} else if ( email != null ) {
				connectedInfoResult += email;
				connectedIcon.SetSprite( CommonAssetController.ME.GetSprite( "iconemail" ), true );
				connectedInfo.text = connectedInfoResult;
				connectedContainer.SetActive( true );
			} else if ( phone != null ) {
				connectedInfoResult += phone;
				connectedIcon.SetSprite( CommonAssetController.ME.GetSprite( "iconsms" ), true );
				connectedInfo.text = connectedInfoResult;
				connectedContainer.SetActive( true );
			}
		}

		private void setActions() {
			fbBtn.AddDownEvent(() => {
				// Press and release nudge the button 2 units down and back up, so each down must
				// be paired with an up or the button drifts.
				fbBtnRt.anchoredPosition = new Vector2(fbBtnRt.anchoredPosition.x, fbBtnRt.anchoredPosition.y - 2);
			});
			fbBtn.AddUpEvent(() => {
				fbBtnRt.anchoredPosition = new Vector2(fbBtnRt.anchoredPosition.x, fbBtnRt.anchoredPosition.y + 2);
			});
			fbBtn.AddClickEvent(() => {
				// Opens the login screen in facebook mode with "LOBBY" passed along, narrows the
				// badge to the facebook button, then starts the facebook connection.
				Screens.LOGIN.trigger(new Carry(LoginScreenStates.State.FACEBOOK, null, "LOBBY"));
				state = State.FACEBOOK;
				FBController.ME.connect();
			});

			emailBtn.AddDownEvent(() => {
                emailBtnRt.anchoredPosition = new Vector2(emailBtnRt.anchoredPosition.x, emailBtnRt.anchoredPosition.y - 2);
			});
			emailBtn.AddUpEvent(() => {
				emailBtnRt.anchoredPosition = new Vector2(emailBtnRt.anchoredPosition.x, emailBtnRt.anchoredPosition.y + 2);
			});
			emailBtn.AddClickEvent(() => {
				Screens.LOGIN.trigger(new Carry(LoginScreenStates.State.EMAIL, null, "LOBBY"));
				state = State.EMAIL;
			});

			smsBtn.AddDownEvent(() => {
				smsBtnRt.anchoredPosition = new Vector2(smsBtnRt.anchoredPosition.x, smsBtnRt.anchoredPosition.y - 2);
			});
			smsBtn.AddUpEvent(() => {
				smsBtnRt.anchoredPosition = new Vector2(smsBtnRt.anchoredPosition.x, smsBtnRt.anchoredPosition.y + 2);
			});
			smsBtn.AddClickEvent(() => {
				Screens.LOGIN.trigger(new Carry(LoginScreenStates.State.SMS, null, "LOBBY"));
				state = State.SMS;
			});
		}

		/// <summary>
		/// Looks up children by fixed names, so the prefab must contain connectedContainer,
		/// attachInfoContainer, btnsContainer and the three button objects. It also caches each
		/// button's RectTransform for the press nudges.
		/// </summary>
		private void getObjects() {
			connectedContainer = transform.FindChild( "connectedContainer" ).gameObject;
			connectedContainer.transform.FindChild( "bg" ).gameObject.AddComponent<ZalrotorImage>().SetSprite( CommonAssetController.ME.GetSprite( "connect02" ), true );
			connectedInfo = connectedContainer.transform.FindChild( "info" ).gameObject.AddComponent<ZalrotorText>();
			connectedIcon = connectedContainer.transform.FindChild( "icon" ).gameObject.AddComponent<ZalrotorImage>();

			attachInfoContainer = transform.FindChild( "attachInfoContainer" ).gameObject;
			attachInfoContainer.transform.FindChild( "bg" ).gameObject.AddComponent<ZalrotorImage>().SetSprite( CommonAssetController.ME.GetSprite( "connect03" ), true );
			title = attachInfoContainer.transform.FindChild( "title" ).gameObject.AddComponent<ZalrotorText>();
			title.text = Dictio.ME.Get( "loginnottitle" ).ToUpper();
			btnsContainer = attachInfoContainer.transform.FindChild( "btnsContainer" ).gameObject;

			fbBtn = btnsContainer.transform.FindChild( "fbBtn" ).gameObject.AddComponent<ZalrotorButton>();
			fbBtn.SetSprites( new Sprite[] { CommonAssetController.ME.GetSprite( "iconfacebook" ) } );
			fbBtn.Enable( true, 0.8f );

			emailBtn = btnsContainer.transform.FindChild( "emailBtn" ).gameObject.AddComponent<ZalrotorButton>();
			emailBtn.SetSprites( new Sprite[] { CommonAssetController.ME.GetSprite( "iconemail" ) } );
			emailBtn.Enable( true, 0.8f );

			smsBtn = btnsContainer.transform.FindChild( "smsBtn" ).gameObject.AddComponent<ZalrotorButton>();
			smsBtn.SetSprites( new Sprite[] { CommonAssetController.ME.GetSprite( "iconsms" ) } );
			smsBtn.Enable( true, 0.8f );

			fbBtnRt = fbBtn.GetComponent<RectTransform>();
			emailBtnRt = emailBtn.GetComponent<RectTransform>();
			smsBtnRt = smsBtn.GetComponent<RectTransform>();
		}

		public void Reload() {
			// Re-reads the localized title from Dictio so it follows the current dictionary.
			title.text = Dictio.ME.Get( "loginnottitle" ).ToUpper();
		}
	}
}
