/*
 * Drives a Unity Animator on the same object. Initiate assigns a controller and avatar, and Play
 * or PlayFromBeginning start a state by name. An optional completion callback is armed half a
 * second later, and Update fires it once, after layer 0 has run past the end of its current state
 * and is not in a transition.
 */
using UnityEngine;
using com.zalrotor.airong.utils;
using UnityEngine.Experimental.Director;

namespace com.zalrotor.domain.ui.d2 {
	public class ZalrotorAnimator : ZalrotorComponent {

		public delegate void AnimationComplete();

		public Animator current;
		RuntimeAnimatorController controller;
		AnimationComplete callback, callbackOnPlay;
		
		void Awake () {
			// Awake caches the Animator, and Initiate only logs an error when there is none.
			current = gameObject.GetComponent<Animator>();
		}

		public void Initiate (RuntimeAnimatorController controller, Avatar avatar = null) {
			if(null != current) {
				this.controller = controller;
				current.runtimeAnimatorController = controller;
				current.avatar = avatar;
			} else {
				Utils.logError("ZalrotorAnimator is being added to a non animator object = " + gameObject.name);
			}
		}

		public void Play(string anim, AnimationComplete callback = null) {
			current?.Play(anim);
			callbackOnPlay = callback;
			// The callback is not live yet: ImplementCallback copies it into callback after 0.5 s,
			// so Update starts checking only then. A second Play within that time replaces the
			// pending callback.
			Invoke("ImplementCallback", 0.5f);
		}

		public void PlayFromBeginning(string anim, AnimationComplete callback = null) {
			current?.Play(anim, -1, 0);
			callbackOnPlay = callback;
			Invoke("ImplementCallback", 0.5f);
		}

		void ImplementCallback() {
			callback = callbackOnPlay;
		}

		public void Stop() {
			(current as DirectorPlayer)?.Stop();
		}

		public string CurrentName() {
			AnimatorClipInfo[] clips = current.GetCurrentAnimatorClipInfo(0);
			return clips.Length > 0 ? clips[0].clip.name : string.Empty;
		}

		void Update() {
			if(null != callback) {
				if(current.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !current.IsInTransition(0)) {
					callback();
					callback = null;
				} 
			}
		}
	}
}
