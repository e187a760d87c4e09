/*
 * Wraps a Unity Button with separate gating for each event. Down, up and click each have one
 * callback and one enable bit, and a bit is cleared right after its callback runs, so that event
 * fires at most once until it is re-enabled. Nothing fires until Enable is called, because all
 * bits start off. Enable(true, delay) makes every fired event schedule ReEnableButton, which
 * restores the bits cleared since the last Enable. Other methods swap sprites and toggle raycast
 * targets on the object and its children.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.domain.ui.d2 {
	public class ZalrotorButton : ZalrotorComponent, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerClickHandler {
		
		/// <summary>
		/// Bit flags, where ALL is 7, the union of DOWN, UP and CLICK.
		/// </summary>
		[Flags]
		private enum ButtonTypeState {
			NONE = 0,
			DOWN = 1 << 0,
			UP = 1 << 1,
			CLICK = 1 << 2,
			ALL = (1 << 3) - 1
		}

		Color lockeColor = ColorUtils.ColorHEX(0xFFFFFF), unlockedColor = ColorUtils.ColorHEX(0xFFFFFF);
		Button current;
		Image[] images;
		UnityAction callbackDown, callbackUp, callbackClick;
		/// <summary>
		/// buttonEnabled holds the event types that may fire. disabledTypes collects the types
		/// turned off since the last Enable, for ReEnableButton to restore.
		/// </summary>
		ButtonTypeState buttonEnabled = ButtonTypeState.NONE, disabledTypes = ButtonTypeState.NONE;

		bool activeAfterEvent;
		float reactivateTime = 0.8f;
        /// <summary>
        /// True when any of DOWN, UP or CLICK is set, because the negated AND form reduces to that
        /// OR.
        /// </summary>
        public bool IsEnabled => !((buttonEnabled & ButtonTypeState.DOWN) != ButtonTypeState.DOWN && (buttonEnabled & ButtonTypeState.UP) != ButtonTypeState.UP)
                || (buttonEnabled & ButtonTypeState.CLICK) == ButtonTypeState.CLICK;

        void Awake () {
			current = GetComponent<Button>() ?? gameObject.AddComponent<Button>();
			current.interactable = true;
			current.transition = Selectable.Transition.None;
			images = current.GetComponentsInChildren<Image>();
		}

		public void OnPointerDown(PointerEventData eventData) {
			if(!((buttonEnabled & ButtonTypeState.DOWN) == ButtonTypeState.DOWN)) return;
			if(callbackDown != null) callbackDown();
			// Disabling also makes the whole Button non-interactable, not just this event type.
			Disable(ButtonTypeState.DOWN);
		}

		public void OnPointerUp(PointerEventData eventData) {
			if(!((buttonEnabled & ButtonTypeState.UP) == ButtonTypeState.UP)) return;
			if(callbackUp != null) callbackUp();
			Disable(ButtonTypeState.UP);
		}

		public void OnPointerClick(PointerEventData eventData) {
			if(!((buttonEnabled & ButtonTypeState.CLICK) == ButtonTypeState.CLICK)) return;
			if(callbackClick != null) callbackClick();
			Disable(ButtonTypeState.CLICK);
		}

		public void RemoveAllEvents() {
			callbackDown = null;
			callbackUp = null;
			callbackClick = null;
		}

		public void OnPointerEnter(PointerEventData eventData) { }

		/// <summary>
		/// Needs at least one sprite. The first goes to this object's Image, and any later ones
		/// become the pressed, disabled and highlighted sprites, in that order.
		/// </summary>
		public void SetSprites(params Sprite[] sprites) {
			GetComponent<Image>().sprite = sprites[0];
			SpriteState state = new SpriteState(); 
			state.pressedSprite = sprites.Length > 1 ? sprites[1] : null;
			state.disabledSprite = sprites.Length > 2 ? sprites[2] : null;
			state.highlightedSprite = sprites.Length > 3 ? sprites[3] : null;
			current.spriteState = state;
			current.transition = Selectable.Transition.SpriteSwap;
		}


		public void AddDownEvent(UnityAction callback) {
			callbackDown = callback;
		}
		public void AddUpEvent(UnityAction callback) {
			callbackUp = callback;
		}
		public void AddClickEvent(UnityAction callback) {
			callbackClick = callback;
		}

        /// <summary>
        /// value chooses whether each fired event re-enables itself after delay seconds. All three
        /// types are then enabled at once.
        /// </summary>
        public void Enable(bool value = false, float delay = 0.8f) {
			this.activeAfterEvent = value;
			this.reactivateTime = delay;
			Enable(ButtonTypeState.ALL);
		}

		void Enable(ButtonTypeState types) {
			buttonEnabled |= types;
			disabledTypes = ButtonTypeState.NONE;
			current.interactable = true;
		}

		public void Disable() {
			Disable(ButtonTypeState.ALL);
			// Disable(ALL) may itself schedule ReEnableButton when activeAfterEvent is set, so the
			// cancel must come after it to keep the button off.
			CancelInvoke("ReEnableButton");
		}

		void Disable(ButtonTypeState types) {
			buttonEnabled &= ~types;
			disabledTypes |= types;
			current.interactable = false;
			// Each fired event schedules its own Invoke, so two events close together re-enable
			// twice. The first of those calls already restores all accumulated types.
			if(activeAfterEvent) Invoke("ReEnableButton", reactivateTime);
		}

		void ReEnableButton() {
			Enable(disabledTypes);
		}

		public void IgnoreButtonOnWorld() {
			SetRaycastOnChildren(false);
		}

		public void EnableButtonOnWorld() {
			SetRaycastOnChildren(true);
		}

		void SetRaycastOnChildren(bool status) {
			Image img = transform.gameObject.GetComponent<Image>();
			Text txt = transform.gameObject.GetComponent<Text>();
			// GetComponentsInChildren also returns components on this object, so the root Image
			// and Text are set twice.
			Image[] imgs = transform.gameObject.GetComponentsInChildren<Image>();
			Text[] txts = transform.gameObject.GetComponentsInChildren<Text>();
			if (null != img) img.raycastTarget = status;
			if (null != txt) txt.raycastTarget = status;
			if (null != imgs) foreach(Image i in imgs) i.raycastTarget = status;
			if (null != txts) foreach(Text t in txts) t.raycastTarget = status;
		}

	}
}
