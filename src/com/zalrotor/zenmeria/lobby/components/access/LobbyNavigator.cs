/*
 * Builds the lobby's horizontally scrolling game selector at runtime and handles taps on it.
 * Initiate creates a full-screen scroll view under the LobbyNavigator canvas, a transparent tap
 * button and a rail holding one scroll unit per entry of mListButtons, while each entry's
 * AccessButton goes under a separate 3D holder. A single list index ties together a scroll unit,
 * its button info and the page index that LobbyNavigatorController tracks. Once the rail is
 * filled, the controller is attached and focused on the recently unlocked game or, failing that,
 * on the saved page. The tap and play handlers then read the controller's SelectedGameIndex to
 * pick the entry they act on.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.lobby.asset;
using com.zalrotor.zenmeria.lobby.controllers;
using UnityEngine;
using AssetController = com.zalrotor.domain.controllers.AssetController;

namespace com.zalrotor.zenmeria.lobby.components.access {
	public class LobbyNavigator : MonoBehaviour {
		/// <summary>
		/// Entry order sets the left-to-right page order and must stay in step with the
		/// controller's page indexes. Entries with empty names, null screens and null mascot types
		/// still get a scroll unit and an access button, so they count as pages too.
		/// </summary>
		readonly List<AccessButtonInfo> mListButtons = new List<AccessButtonInfo> {
			new AccessButtonInfo ( // SIRI
				Screens.SIRI,
				"SIRI ISLAND",
				typeof( SiriMascot ),
				"siri_lobby",
				"play_siri_v3",
				new Vector3 ( .6f, 2.7f, -5.6f ),
				new Vector3 ( -.9f, 0f, 0f ),
				new Vector3 ( 2f, 2f, 2f ),
				new Vector3 ( 340f, -10f, 3f )
			),
			new AccessButtonInfo ( // MONKEY
				Screens.MONKEY,
				"MONKEY SPRING",
				typeof( MonkeyMascot ),
				"monkey_lobby",
				"play_siri_v3",
				new Vector3 ( .5f, -1.5f, -20f ),
				new Vector3 ( .76f, 4.49f, -20f ),
				new Vector3 ( 1.2f, 1.2f, 1.2f ),
				new Vector3 ( 14f, -180f, 0f )
			),
			new AccessButtonInfo ( // BAT
				Screens.BAT,
				"BAT CAVE",
				typeof( BatMascot ),
				"bat_lobby",
				"play_siri_v3",
				new Vector3 ( 1.91f, 2.24f, -19f ),
				new Vector3 ( .7f, 9.6f, 0f ),
				new Vector3 ( 1.2f, 1.2f, 1.2f ),
				new Vector3 ( 14f, -180f, 0f )
			),
			new AccessButtonInfo ( // PLACEHOLDER
				null,
				"",
				null,
				"",
				"",
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 )
			),
			new AccessButtonInfo ( // PLACEHOLDER
				null,
				"",
				null,
				"",
				"",
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 )
			),
			new AccessButtonInfo ( // PLACEHOLDER
				null,
				"",
				null,
				"",
				"",
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 )
			),
			new AccessButtonInfo ( // PLACEHOLDER
				null,
				"",
				null,
				"",
				"",
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 )
			),
			new AccessButtonInfo ( // PLACEHOLDER
				null,
				"",
				null,
				"",
				"",
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 ),
				default ( Vector3 )
			)
		};
		
		
		private LobbyNavigatorController mLobbyNavigatorController;
		private GameObject scrollView;
		private GameObject scrollRail;
		private RectTransform scrollRailRectTransform;
		private GameObject rail3DHolder;
		private GameObject lobbyCanvas;
		/// <summary>
		/// Set by the first greeting tap and cleared two seconds after the latest tap; while it is
		/// set, further taps play the angry song instead of the hello song.
		/// </summary>
		private bool onAngry;
		
		/// <summary>
		/// Must run before any handler in this class. It needs an existing GameObject named
		/// LobbyNavigator and creates every other object itself, so a second call builds a second
		/// selector.
		/// </summary>
		public void Initiate () {
			lobbyCanvas = GameObject.Find ( "LobbyNavigator" );

			//> ScrollView
			scrollView = new GameObject { name = "ScrollView" };
			scrollView.transform.SetParent ( lobbyCanvas.transform );
			
			// Stretched anchors with zero offsets make the scroll view fill the whole canvas.
			RectTransform scrollViewRectTransform = scrollView.AddComponent<RectTransform> ();
			scrollViewRectTransform.localScale = Statics.VECTOR3_ONE;
			scrollViewRectTransform.anchorMin = Statics.VECTOR2_ZERO;
			scrollViewRectTransform.anchorMax = Statics.VECTOR2_ONE;
			scrollViewRectTransform.pivot = new Vector2 ( .5f, .5f );
			scrollViewRectTransform.offsetMin = Statics.VECTOR2_ZERO;
			scrollViewRectTransform.offsetMax = Statics.VECTOR2_ZERO;
			scrollViewRectTransform.localPosition = Statics.VECTOR3_ZERO;
			
			UnityEngine.UI.ScrollRect scrollRect = scrollView.AddComponent<UnityEngine.UI.ScrollRect> ();
			// Scrolling is horizontal only, and zero sensitivity turns off mouse-wheel scrolling,
			// so pages move only by dragging or by the arrows.
			scrollRect.vertical = false;
			scrollRect.scrollSensitivity = 0f;
			// The fully transparent Image gives the view a graphic that can receive pointer events
			// for dragging while drawing nothing.
			scrollView.AddComponent<UnityEngine.UI.Image> ().color = new Color ( 1f, 1f, 1f, 0f );
			
			GameObject ga = new GameObject { name = "GameAccessButton" };
			ga.transform.SetParent ( scrollView.transform );
			
			ZalrotorButton gameAccessButton = ga.AddComponent<ZalrotorButton> ();
			
			RectTransform gameAccessRect = ga.AddComponent<RectTransform> ();
			gameAccessRect.localScale = Statics.VECTOR3_ONE;
			gameAccessRect.anchorMin = Statics.VECTOR2_ZERO;
			gameAccessRect.anchorMax = Statics.VECTOR2_ONE;
			gameAccessRect.pivot = new Vector2 ( .5f, .5f );
			// The tap area is inset 100 units from the left and right edges and 300 from the top
			// and bottom of the scroll view.
			gameAccessRect.offsetMin = new Vector2 ( 100f, 300f );
			gameAccessRect.offsetMax = new Vector2 ( -100f, -300f );
			gameAccessRect.localPosition = Statics.VECTOR3_ZERO;
			ga.AddComponent<UnityEngine.UI.Image> ().color = new Color ( 1f, 1f, 1f, 0f );
			
			gameAccessButton.AddClickEvent ( InteractionButtonHandler );
			gameAccessButton.Enable ( true, .8f );
			
			//> ScrollRail
			scrollRail = new GameObject { name = "ScrollRail" };
			scrollRail.transform.SetParent ( scrollView.transform );

			scrollRailRectTransform = scrollRail.AddComponent<RectTransform> ();
			scrollRailRectTransform.localScale = Statics.VECTOR3_ONE;
			scrollRailRectTransform.anchoredPosition3D = Statics.VECTOR3_ZERO;

			// With the rail as ScrollRect content, dragging moves the rail, and
			// LobbyNavigatorController positions the pages on it.
			scrollRect.content = scrollRailRectTransform;

			//3D Holder
			rail3DHolder = new GameObject() { name = "Rail3DHolder" };
			// Left empty when no entry is recently unlocked; SetFocusOnGame then restores the
			// saved page instead.
			string recentlyUnlockedGame = "";

			//> Access Buttons
			for ( int counter = 0; counter < mListButtons.Count; counter++ ) {
				AccessButtonInfo button = mListButtons [ counter ];

				//> Scroll Unit Game Object
				GameObject scrollUnit = new GameObject { name = "ScrollUnit" };
				// SetFocusOnGame finds a page by comparing rail child names, so a unit must carry
				// its game's name to be focusable; unnamed entries stay "ScrollUnit".
				if ( button.GameName.Length > 0 ) scrollUnit.name = button.GameName;
				scrollUnit.transform.SetParent ( lobbyCanvas.transform );

				RectTransform scrollUnitRectTransform = scrollUnit.AddComponent<RectTransform> ();
				scrollUnitRectTransform.localScale = Statics.VECTOR3_ONE;
				scrollUnitRectTransform.localPosition = Statics.VECTOR3_ZERO;

				scrollUnit.transform.SetParent ( scrollRail.transform );

				// >Button Game Object
				GameObject buttonGameObject = new GameObject { name = button.GameName + "Button" };

				buttonGameObject.transform.SetParent ( rail3DHolder.transform );

				AccessButton accessButton = buttonGameObject.AddComponent<AccessButton> ();
				// The first entry receives null as its previous entry; every later one receives
				// the entry just before it in the list.
				accessButton.Initiate ( button, counter > 0 ? mListButtons [ counter - 1 ] : null, scrollUnit, this );
				
				buttonGameObject.transform.localPosition = new Vector3 ( 0f, 0f, 70f );
				
				// Stored back on the info so handlers can reach the button through
				// SelectedGameIndex.
				button.AccessButtonGameObject = accessButton;

				// If several entries are recently unlocked, the last one in list order wins.
				if ( button.RecentlyUnlocked ) recentlyUnlockedGame = button.GameName;
			}

			//> base Lobby Navigator Controller

			mLobbyNavigatorController = scrollView.AddComponent<LobbyNavigatorController> ();
			mLobbyNavigatorController.SetFocusOnGame ( recentlyUnlockedGame );
		}
		/// <summary>
		/// Does nothing until Initiate has attached the controller, or when the selected entry is
		/// locked; otherwise it plays the entry's sound and loads its screen.
		/// </summary>
		public void GameButtonHandler () {
			if ( null == mLobbyNavigatorController ) return;

			AccessButtonInfo aib = mListButtons [ mLobbyNavigatorController.SelectedGameIndex ];
			if ( aib.Locked ) return;

			ZalrotorSingleton<SoundController>.ME.PlayFx ( CommonAssetController.ME.GetAsset<AudioClip> ( aib.SoundId ) );
			NavigatorServices.MEE.load ( aib.GameScreen );
		}

		/// <summary>
		/// Three cases: a recently unlocked entry opens its door, a locked one only logs, and any
		/// other entry makes its mascot sing.
		/// </summary>
		void InteractionButtonHandler () {
			AccessButtonInfo aib = mListButtons [ mLobbyNavigatorController.SelectedGameIndex ];
			if ( aib.RecentlyUnlocked ) {
				aib.AccessButtonGameObject.OpenDoor ();
			} else if ( aib.Locked ) {
				Utils.print ( "HOOOOOLLLDDDDDOOOORRRRRR" );
			} else {
				// The mascot may be null, which the ?. calls allow; placeholder entries are built
				// with no mascot type.
				Mascot mascot = aib.AccessButtonGameObject.GetComponent<AccessButton> ().mascot;

				// Example: tap at 0 s plays hello; tap at 1.5 s plays angry and pushes the reset
				// to 3.5 s; a tap at 4 s plays hello again.
				if ( !onAngry ) {
					onAngry = true;
					mascot?.PlayDefaultHelloSong ();
				} else {
					mascot?.PlayDefaultAngrySong ();
				}
				// Invoke looks the method up by its string name, so renaming DeactivateAngry means
				// updating both strings.
				CancelInvoke ( "DeactivateAngry" );
				Invoke ( "DeactivateAngry", 2f );	
			}
		}
		void DeactivateAngry () {
			onAngry = false;
		}
	}
}
