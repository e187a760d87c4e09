/*
 * Turns a press and release on this object into a swipe callback. Awake makes sure a Button is
 * present and interactable so the object receives pointer events. AddSwipeEvent sets the callback
 * and the minimum distance; without a callback both pointer handlers return at once. On release
 * the press and release positions are compared to choose a single direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace com.zalrotor.domain.ui.d2 {
    public class ZalrotorSwipe : ZalrotorComponent, IPointerDownHandler, IPointerUpHandler {

        public enum SwipeType {
            RIGHT_TO_LEFT,
            LEFT_TO_RIGHT,
            DOWN_TOP,
            TOP_DOWN
        }

        public delegate void OnSwipeEvent(SwipeType type, Vector3 initialPos, Vector3 finalPos);
        private OnSwipeEvent onSwipe;

		private bool oncollider;
		private Button current;
		private float swipeSpace;

		private Vector3 initialPosition;
		private Vector3 finalPosition;

		private void Awake() {
			
			this.current = GetComponent<Button> ();
			
			if (this.current == null)
				this.current = this.gameObject.AddComponent <Button>();

			this.current.interactable = true;
			this.current.transition = Selectable.Transition.None;
		}

		public void AddSwipeEvent(OnSwipeEvent type, float swipeSpace = 200) {
			
			this.swipeSpace = swipeSpace;
			this.onSwipe = type;
		}

		void Update() {
		}

		public void OnPointerDown (PointerEventData eventData)
		{
			if (this.onSwipe == null) return;
			
			oncollider = true;
			
			// In the Windows editor the mouse position is used; elsewhere the first touch's screen
			// position, with z set to 0.
			this.initialPosition = Application.platform == RuntimePlatform.WindowsEditor ? Input.mousePosition : new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0);
		}

		public void OnPointerUp (PointerEventData eventData)
		{
			
			if (this.onSwipe == null) return;
			
			oncollider = false;
			
			finalPosition = Application.platform == RuntimePlatform.WindowsEditor ? Input.mousePosition : new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0);
			
			// Horizontal wins: the x tests run first, so a move of 250 left and 300 up with
			// swipeSpace 200 reports RIGHT_TO_LEFT. If neither axis reaches swipeSpace, no
			// callback is made.
			if (initialPosition.x > finalPosition.x && initialPosition.x - finalPosition.x >= swipeSpace) {
				onSwipe(SwipeType.RIGHT_TO_LEFT, initialPosition, finalPosition);
			} else if ( initialPosition.x < finalPosition.x && finalPosition.x - initialPosition.x >= swipeSpace) {
				onSwipe(SwipeType.LEFT_TO_RIGHT, initialPosition, finalPosition);
			} else if ( initialPosition.y < finalPosition.y && finalPosition.y - initialPosition.y >= swipeSpace ) {
				onSwipe(SwipeType.DOWN_TOP, initialPosition, finalPosition);
			} else if ( initialPosition.y > finalPosition.y && initialPosition.y - finalPosition.y >= swipeSpace ) {
				onSwipe(SwipeType.TOP_DOWN, initialPosition, finalPosition);
			}
		}
    }
}
