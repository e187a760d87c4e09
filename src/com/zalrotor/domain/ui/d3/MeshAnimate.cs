/*
 * Flipbook animation on a 3D object: textures loaded from an AssetController are swapped into the
 * renderer's material by a repeating Invoke. Play runs either the whole list in order or a given
 * sequence of indices. That sequence can hand over once to a second looping sequence, or, with
 * ioio and loop 0, play back in reverse after a one-second pause. Pause cancels all four scheduled
 * methods, and Stop also shows frame 0. AddMovie must run first.
 */
using System;
using com.zalrotor.domain.controllers;
using UnityEngine;
using System.Collections.Generic;

namespace com.zalrotor.domain.ui.d3 {
	public class MeshAnimate : MonoBehaviour {

		public int loop = -1;

		public Material currentMaterial;
		List<Texture2D> textureList;

		public float fps = 24;
		public Action callBack;

		private int currentFrame = 0;
		private int totalFrame;
		private float repeat;
		private string texturesId;
		private int[] specificFrames;
		private int[] specificFramesToLoop;
		private bool ioio;

		void Awake () {
		}

		public void AddMovie(AssetController assetController, string textures, float fps = 24f) {
			textureList = new List<Texture2D>();
			// Renderer.material returns this renderer's own material instance, so the texture
			// swaps leave other objects sharing the material unchanged.
			currentMaterial = GetComponent<Renderer>().material;
			texturesId = textures;
			textureList = assetController.GetTextures(textures);
			totalFrame = textureList.Count - 1;
			this.fps = fps;
		}


		public void Pause() {
			CancelInvoke("UpdateLinearTexture");
			CancelInvoke("UpdateSpecificTexture");
			CancelInvoke("UpdateSpecificTextureReverse");
			CancelInvoke("ExecuteReverseAnimation");
		}

		public void Play(int[] specificFrames = null, bool ioio = false, float fpsChanged = 24f, int[] specificFramesToLoop = null) {
			Stop();
			this.specificFrames = specificFrames;
			this.specificFramesToLoop = specificFramesToLoop;
			this.ioio = ioio;
			currentFrame = 0;
			// Any fpsChanged other than 24 overrides fps. With fps 12, Play() ticks every 1/12 s
			// and Play(fpsChanged: 30) ticks every 1/30 s.
			repeat = fpsChanged != 24f ? 1f / fpsChanged : 1f / fps;
			if(specificFrames == null) {
				totalFrame = textureList.Count - 1;
				InvokeRepeating("UpdateLinearTexture", repeat, repeat);
			} else {
				totalFrame = specificFrames.Length - 1;
				InvokeRepeating("UpdateSpecificTexture", repeat, repeat);
			}
		}
		
		public void Stop() {
			currentFrame = 0;
			currentMaterial.mainTexture = (Texture)textureList[currentFrame];
			Pause();
		}

		private void UpdateLinearTexture() {
			currentMaterial.mainTexture = (Texture2D)textureList[currentFrame];
			if(currentFrame == totalFrame) {
				if(callBack != null) callBack();
			}
			if(currentFrame < totalFrame) currentFrame++;
			else { currentFrame = 0;
				if(loop > 0) loop--;
				else if(loop == 0) Pause();
			}
		}

		private void UpdateSpecificTexture() {
			// specificFrames holds indices into textureList.
			currentMaterial.mainTexture = (Texture2D)textureList[specificFrames[currentFrame]];
			if(currentFrame == totalFrame) {
				// With loop -1, the handover shows the last entry, switches to
				// specificFramesToLoop and returns before advancing, without calling callBack. The
				// next tick shows entry 0 of the new sequence.
				if(specificFramesToLoop != null && loop == -1) {
					specificFrames = specificFramesToLoop;
					specificFramesToLoop = null;
					currentFrame = 0;
					totalFrame = specificFrames.Length - 1;
					return;
				} else {
					if(callBack != null) callBack();
				}
			}
			if(currentFrame < totalFrame) currentFrame++;
			else { 
				// Example: frames {3,5,7} with ioio and loop 0 show 3, 5 and 7. After 1 s the
				// reverse ticks show 7, 5 and 3, then pause.
				if(ioio && loop == 0) {
					CancelInvoke("UpdateSpecificTexture");
					Invoke("ExecuteReverseAnimation", 1f);
				} else {
					currentFrame = 0;
					if(loop > 0) loop--;
					else if(loop == 0) Pause();
				}
			}
		}

		private void ExecuteReverseAnimation() {
			CancelInvoke("UpdateSpecificTextureReverse");
			InvokeRepeating("UpdateSpecificTextureReverse", repeat, repeat);
		}

		private void UpdateSpecificTextureReverse() {
			currentMaterial.mainTexture = (Texture2D)textureList[specificFrames[currentFrame]];
			if(currentFrame > 0) currentFrame--;
			else { currentFrame = 0;
				Pause();
			}
		}

	}
}
