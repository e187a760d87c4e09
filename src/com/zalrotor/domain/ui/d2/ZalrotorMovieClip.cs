/*
 * Plays a sprite sequence on an Image by swapping frames with InvokeRepeating every 1/fps seconds.
 * AddMovie loads the list and shows frame 0, and Play starts the repeat. UpdateSprite advances the
 * frame, calls the completion callback whenever the last frame shows, and then wraps or stops
 * according to loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.domain.ui.d2 {
	public class ZalrotorMovieClip : ZalrotorComponent {

		public Image image {get; private set;}
		public float fps {get; set;}
		/// <summary>
		/// -1 loops forever. A positive count is decremented on each wrap, and at 0 the next wrap
		/// pauses, so loop = n gives n + 1 runs.
		/// </summary>
		public int loop = -1;
		public bool preserveAspect = true;
		
		List<Sprite> sprites;
		String currentVariant;
		Vector2 variantSize, canvasScale;

		int currentFrame = 0;
		int totalFrame;
		Action callBack;
		
		private void Awake() {
			image = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
			image.material.color = Color.white;
		}
		public void AddMovie(List<Sprite> sprites, float fps = 24f, bool preserveAspect = true) {
			canvasScale = ZalrotorSingleton<VariantController>.ME.CanvasScale;
			currentVariant = ZalrotorSingleton<VariantController>.ME.GetSpriteVariant();
			variantSize = ZalrotorSingleton<VariantController>.ME.GetSizeVariant();
			this.preserveAspect = preserveAspect;
			this.fps = fps;
			this.sprites = sprites;
			// This is the index of the last frame, not a count: 5 sprites give 4.
			totalFrame = this.sprites.Count - 1;
			image.sprite = sprites[0];
			Stop();
		}

		public void RemoveAllMovie(){
			if(null != sprites){
				Pause();
				// The field holds the caller's list, so Clear also empties that list before the
				// field is replaced.
				sprites.Clear();
				sprites = new List<Sprite>();
			}
		}

		public void Play() {
			currentFrame = 0;
			float repeat = 1f / fps;
			// Frame 0 shows at once, and the first repeat comes after one interval, about 0.042 s
			// at 24 fps.
			UpdateSprite();
			InvokeRepeating("UpdateSprite", repeat, repeat);
		}

		public void Pause() {
			CancelInvoke("UpdateSprite");
		}
		
		public void Stop() {
			Pause();
			currentFrame = 0;
			image.sprite = sprites?[currentFrame];
		}

		public void OnCompleteAnimation(Action callBack) {
			this.callBack = callBack;
		}

		private void UpdateSprite() {
            image.sprite = sprites[currentFrame];
            image.preserveAspect = preserveAspect;
            if (null == image || null == image.sprite) {
                CancelInvoke();
                return;
            }
            Rect rect = image.sprite.textureRect;
			// callBack runs on every pass through the last frame, before the wrap and the loop
			// check.
			if(currentFrame == totalFrame && null != callBack) callBack();
            if (currentFrame < totalFrame) currentFrame++; else { currentFrame = 0;
				if(loop > 0) loop--;
				else if(loop == 0) Pause();
			}
		}

        public override void OnDestroy() {
            CancelInvoke();
			base.OnDestroy();
        }
    }
}
