/*
 * Turns the scroll view's rail into a paged carousel. Awake counts the rail's children as pages,
 * wires the LobbyMenu arrow buttons and works out one rail position per page. SetFocusOnGame then
 * jumps to a named page or to the saved one without animating, while the arrows and the end of a
 * drag tween the rail to a page and save its index. SelectedGameIndex is the shared state that
 * LobbyNavigator reads to pick the entry it acts on.
 */
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.lobby.controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using AssetController = com.zalrotor.domain.controllers.AssetController;

namespace com.zalrotor.zenmeria.lobby.components.access {
    public class LobbyNavigatorController : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
        private const int START_PAGE = 1;
        /// <summary>
        /// Indexes both the rail's children and LobbyNavigator's button list, which are created in
        /// the same order.
        /// </summary>
        public int SelectedGameIndex { get; private set; }

        /// <summary>
        /// The rail anchoredPosition that centres each page, filled once by SetPagePosition in
        /// child order.
        /// </summary>
        readonly List<Vector2> mPagePositions = new List<Vector2> ();
        
        private UnityEngine.UI.ScrollRect mScrollRect;
        private RectTransform mScrollRectTransform;
        private RectTransform mScrollRailTransform;

        private int mPageCount = 0;
        
        private bool mDragging;

        private ZalrotorButton leftArrowButton;
        private ZalrotorButton rightArrowButton;
        /// <summary>
        /// Expects a child named ScrollRail and a scene object named LobbyMenu with LeftArrowButton
        /// and RightArrowButton children; the arrows are hidden or shown only after the first page
        /// change.
        /// </summary>
        public void Awake () {
            mScrollRect = gameObject.GetComponent<UnityEngine.UI.ScrollRect> ();
            mScrollRectTransform = gameObject.GetComponent<RectTransform> ();
            mScrollRailTransform = mScrollRectTransform.FindChild ( "ScrollRail" ).gameObject.GetComponent<RectTransform> ();
            mPageCount = mScrollRailTransform.childCount;
			GameObject lobbyMenu = GameObject.Find( "LobbyMenu" );
			
			leftArrowButton = lobbyMenu.transform.FindChild( "LeftArrowButton" ).gameObject.AddComponent<ZalrotorButton>();
			leftArrowButton.SetSprites( new[] {
				LobbyAssetController.ME.GetSprite( "btselect" ),
				LobbyAssetController.ME.GetSprite( "btselect_hit" )
			} );
			leftArrowButton.AddClickEvent( PreviousScreen );
			leftArrowButton.Enable( true, .8f );
			
			rightArrowButton = lobbyMenu.transform.FindChild( "RightArrowButton" ).gameObject.AddComponent<ZalrotorButton>();
			rightArrowButton.SetSprites( new[] {
				LobbyAssetController.ME.GetSprite( "btselect" ),
				LobbyAssetController.ME.GetSprite( "btselect_hit" )
			} );
			rightArrowButton.AddClickEvent( NextScreen );
			rightArrowButton.Enable( true, .8f );
			
			SetPagePosition ();
        }
		/// <summary>
		/// An empty name restores the saved page. A name matching a rail child selects that child's
		/// index. Any other name starts no page change.
		/// </summary>
		public void SetFocusOnGame ( string gameName ) {
			if ( gameName.Length == 0 ) {
				StartCoroutine ( WaitAndSetPage () );
				return;
			}
			for ( int i = 0; i < mScrollRailTransform.childCount; i++ ) {
				Transform t = mScrollRailTransform.GetChild ( i );
				if ( t.name != gameName ) continue;
				StartCoroutine ( WaitAndSetPage ( i ) );
				return;
			}
		}
        /// <summary>
        /// An index of -1 means use the saved page; the jump itself is deferred until the end of
        /// the current frame.
        /// </summary>
        IEnumerator WaitAndSetPage ( int index = -1 ) {
	        yield return new WaitForEndOfFrame ();
	        SetPage ( index );
        }
        void SetPagePosition () {
			
			// Example with a 900-wide view and 8 pages: unit width 300, posAfterDelta 600 and
			// total 2400, so page i sits at 300i - 600. Page 0 is stored as 600, page 2 as 0 and
			// page 7 as -1500.
			float scrollUnitWidth = mScrollRectTransform.rect.width / 3f;
			float posAfterDelta = mScrollRectTransform.rect.width / 1.5f;
			float totalRailWidth = scrollUnitWidth * mPageCount;
			
			var sizeAreaRail = new Vector2 ( totalRailWidth * 3f, 0f );
			mScrollRailTransform.sizeDelta = sizeAreaRail;
			
			var offsetCenterOfScreen = new Vector2 ( totalRailWidth / 3f, 0f );
			mScrollRailTransform.anchoredPosition = offsetCenterOfScreen;
			
			for ( int i = 0; i < mPageCount; i++ ) {
				RectTransform scrollUnit = mScrollRailTransform.GetChild ( i ).GetComponent<RectTransform> ();
				var unitPageMiddlePosition = new Vector2 ( i * scrollUnitWidth - ( totalRailWidth / 2f ) + posAfterDelta, 0f );
				scrollUnit.anchoredPosition = unitPageMiddlePosition;
				// Negated, so moving the rail to this value brings page i to the rail's anchor
				// point.
				mPagePositions.Add ( -unitPageMiddlePosition );
			}
        }
        void SetPage ( int index ) {
			var page = index >= 0 ? index : ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt ( "PageIndex", 0 );
			// The clamp covers a saved index left over from when there were more pages.
			page = Mathf.Clamp ( page, 0, mPageCount - 1 );
			mScrollRailTransform.anchoredPosition = mPagePositions [ page ];
			
			// Unlike LerpToPage, this does not save the index.
			SelectedGameIndex = page;
			checkArrows ();
        }
        
        /// <summary>
        /// Clamping makes Next on the last page tween back to the same page. The rail keeps the
        /// default centred anchors and pivot, so its local X matches the stored anchored X.
        /// </summary>
        void LerpToPage(int page) {
			page = Mathf.Clamp(page, 0, mPageCount - 1);
            
            SelectedGameIndex = page;
			ZalrotorSingleton<ZalrotorLocalStorage>.ME.SetInt("PageIndex", page);
            
			// Stops any tween still running so it cannot fight the new one.
			DOTween.Kill(mScrollRailTransform.transform);
			mScrollRailTransform.transform.DOLocalMoveX(mPagePositions[page].x, 0.5f);
            
            checkArrows();
        }

        public void NextScreen()
		{
			ZalrotorSingleton<SoundController>.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
			LerpToPage( SelectedGameIndex + 1 );
		}

		public void PreviousScreen()
		{
			ZalrotorSingleton<SoundController>.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
			LerpToPage( SelectedGameIndex - 1 );
		}

		void checkArrows () {
			// The left arrow hides on the first page and the right arrow on the last.
			leftArrowButton.gameObject.SetActive( SelectedGameIndex > 0 );
			rightArrowButton.gameObject.SetActive( SelectedGameIndex < mPageCount - 1 );
		}
		
		int GetNearestPage()
		{
			// Based on the current scroll position, find and return the nearest page.
			Vector2 currentPosition = mScrollRailTransform.anchoredPosition;

			float distance = float.MaxValue;
			int nearestPage = SelectedGameIndex;

			for ( int i = 0; i < mPagePositions.Count; ++i )
			{
				// Squared distance is enough for comparing; strict < makes ties go to the lower
				// index.
				float testDist = Vector2.SqrMagnitude( currentPosition - mPagePositions[i] );
				if ( testDist < distance )
				{
					distance = testDist;
					nearestPage = i;
				}
			}

			return nearestPage;
		}
		
		public void OnBeginDrag ( PointerEventData eventData ) {
			mDragging = false;
			// Stops a running page tween so the finger takes over the rail.
			DOTween.Kill ( mScrollRailTransform.transform );
		}
		
		public void OnEndDrag ( PointerEventData eventData ) {
			// Zeroing velocity stops ScrollRect inertia from moving the rail while the snap tween
			// runs. Example with pages at 600, 300, 0 and -300: a release at -100 snaps to page 2.
			mScrollRect.velocity = Statics.VECTOR2_ZERO;

			// Find the nearest page and animate to it
			LerpToPage (GetNearestPage ());
		}
		
		public void OnDrag ( PointerEventData eventData ) {
			if ( !mDragging )
				mDragging = true;
		}
    }
}
