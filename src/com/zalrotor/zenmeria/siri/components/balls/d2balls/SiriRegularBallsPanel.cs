/*
 * Lays out the regular drawn balls as 2D tiles on a grid. Reset must run before the first draw so
 * the cursor starts at (-265, 80) instead of (0, 0). Each draw waits 0.3 s, instantiates the
 * "ball2D" prefab, numbers it, and uses the "ball2" sprite when matched or "ball" otherwise. It
 * then places the tile at the cursor, advances the cursor, and notifies the round controller.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.balls.d2balls;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 1591
namespace com.zalrotor.zenmeria.siri.components.balls.d2balls
{
	public class SiriRegularBallsPanel : ZENMERIAComponent
	{
		public static readonly int TOTAL_BALLS_TYPE = 75;
		private static readonly int INITIAL_X = -265;
		private static readonly int INITIAL_Y = 80;

		private readonly List<Ball2D> ballList = new List<Ball2D>();

		public int ballsCount;
		private int currentX;
		private int currentY;

		public void OnDraw(SiriDraw draw)
		{
			if (draw != null) StartCoroutine(RunPath(draw));
		}

		public void Reset()
		{
			currentX = INITIAL_X;
			currentY = INITIAL_Y;
			ballsCount = 0;
			if (ballList == null || ballList.Count == 0) return;
			foreach (Ball2D ball in ballList)
			{
				Ball2D current = ball;
				// Each tile shrinks over 0.2 s and is destroyed when the shrink completes. The
				// list is cleared immediately, so new tiles are not affected.
				current.transform.DOScale(Statics.VECTOR3_ZERO, 0.2f).OnComplete(() => Destroy(current.gameObject));
			}
			ballList.Clear();
		}

		private IEnumerator RunPath(SiriDraw draw)
		{
			yield return new WaitForSeconds(0.3f);
			GameObject sphere = Instantiate(SiriAssetController.ME.GetAsset<GameObject>("ball2D"));
			sphere.transform.SetParent(transform);
			sphere.transform.localScale = Statics.VECTOR3_ONE;
			sphere.name = "ball_" + draw.number;

			Ball2D ball2d = sphere.AddComponent<Ball2D>();
			ball2d.SetNumber(draw.number);
			ball2d.bg.SetSprite(draw.matched ? SiriAssetController.ME.GetSprite("ball2") : SiriAssetController.ME.GetSprite("ball"), true);
			ballList.Add(ball2d);
			ball2d.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(currentX, currentY, 0f);

			SiriRoundController.ME.safeCurrentDraw = draw;
			CheckComplete();
		}

		private void CheckComplete()
		{
			ballsCount++;
			// Tiles advance 53 units to the right. Ball 1 sits at x = -265 and ball 11 at x = 265.
			// After the eleventh ball the cursor wraps to (-265, 25), and later balls keep moving
			// right along that row.
			if (ballsCount == 11)
			{
				currentX = INITIAL_X;
				currentY -= 55;
			}
			else
			{
				currentX += 53;
			}
			SiriRoundController.ME.OnRegularBallsFinish();
		}
	}
}
