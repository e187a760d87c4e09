/*
 * Derives layout values from the screen: a canvas 720 units high whose width follows the aspect
 * ratio, hd or sd sprites by screen height, and long or tablet flags by ratio.
 */
using com.zalrotor.airong.dp;
using UnityEngine;

namespace com.zalrotor.domain.controllers
{
	// Chooses the art variant and the canvas size for the device's screen.
	public class VariantController : ZalrotorSingleton<VariantController>
	{
		private const float CANVAS_HEIGHT = 720f;

		private static float ratio => (float) Screen.width / Screen.height;

		/// <summary>
		/// E.g. a 1920x1080 screen has ratio 1.78 and gets a 1280x720 canvas.
		/// </summary>
		public Vector2 CanvasScale => new Vector2(CANVAS_HEIGHT * ratio, CANVAS_HEIGHT);

		public float PixelsPerUnit => 100f;

		public bool DeviceIsLongRatio => ratio > 2f;

		public bool DeviceIsTablet => ratio < 1.5f;

		public string GetVariant() => Application.platform == RuntimePlatform.WebGLPlayer ? "canvas" : "mobile";

		public string GetSpriteVariant() => Screen.height > 900 ? "hd" : "sd";

		public Vector2 GetSizeVariant() => GetSpriteVariant() == "hd" ? new Vector2(1920, 1080) : new Vector2(1280, 720);

		public override string ToString() => GetVariant() + " " + GetSpriteVariant() + " " + Screen.width + "x" + Screen.height;
	}
}
