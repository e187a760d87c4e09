/*
 * Drives the Siri ball display. Initiate loads 75 ball prefabs into a list indexed by ball number
 * minus one, and it must run before any draw arrives. A regular draw updates the big ball after
 * 0.1 s and records the draw on the round controller. An extra draw also updates the big ball. A
 * matched extra draw is only recorded and held until ReleaseHoldingExtra, while an unmatched one
 * is dispatched at once. Dispatching spawns a 3D extra ball, grows it into one of ten fixed slots,
 * and notifies the round controller.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 1591
namespace com.zalrotor.zenmeria.siri.components.balls
{
	public class SiriBallPath : ZENMERIAComponent
	{
		public static readonly int TOTAL_BALLS_TYPE = 75;

		/// <summary>
		/// Holds one slot per extra ball, indexed by extraballsCount, which is why dispatch stops
		/// at ten.
		/// </summary>
		private readonly Vector3[] extraPositions =
		{
			new Vector3(-4.1f, 4.9f, -12f),
			new Vector3(3.7f, 4.9f, -12f),
			new Vector3(-3.6f, 4f, -12f),
			new Vector3(3.2f, 4f, -12f),
			new Vector3(-3.1f, 4.9f, -12f),
			new Vector3(2.7f, 4.9f, -12f),
			new Vector3(-2.6f, 4f, -12f),
			new Vector3(2.2f, 4f, -12f),
			new Vector3(-2.1f, 4.9f, -12f),
			new Vector3(1.7f, 4.9f, -12f)
		};

		private List<GameObject> prefabBallList;
		private GameObject ballContainer;
		private List<GameObject> ballList;
		private int ballsAnimateCount;
		public int extraballsCount;

		public void Initiate()
		{
			ballContainer = GameObject.Find("ExtraBallContainer");
			// The first call creates the list. Later calls destroy the balls already spawned and
			// zero the counters through Reset.
			if (ballList == null)
				ballList = new List<GameObject>();
			else
				Reset();

			prefabBallList = new List<GameObject>();
			for (int i = 0; i < TOTAL_BALLS_TYPE; i++)
			{
				// Pads single-digit numbers: i = 0 gives "bola01", i = 9 gives "bola10", and i =
				// 74 gives "bola75".
				string prefix = i >= 9 ? "bola" : "bola0";
				string assetName = prefix + (i + 1);
				GameObject prefab = SiriAssetController.ME.GetAsset<GameObject>(assetName);
				prefabBallList.Add(prefab);
				GameObjectUtils.AddShadersToObject(prefab.transform, true);
			}
		}

		public void OnDraw(SiriDraw draw)
		{
			if (draw != null) StartCoroutine(RunPath(draw));
		}

		public void OnDrawExtra(SiriDraw draw)
		{
			// Draw numbers 1 to 75 map to prefab indexes 0 to 74.
			SiriBallsController.ME.UpdateBigBall(prefabBallList[draw.number - 1], true);
			if (draw.matched)
				SiriRoundController.ME.safeCurrentDraw = draw;
			else
				DispatchExtra(draw);
		}

		public void ReleaseHoldingExtra(SiriDraw draw)
		{
			DispatchExtra(draw);
		}

		public void Reset()
		{
			extraballsCount = 0;
			ballsAnimateCount = 0;
			if (ballList == null || ballList.Count == 0) return;
			foreach (GameObject ball in ballList) Destroy(ball);
			ballList.Clear();
		}

		private void DispatchExtra(SiriDraw draw)
		{
			if (extraballsCount >= 10) return;
			// When the tenth extra ball (count 9) is a match, the round controller is flagged
			// before the ball is added.
			if (extraballsCount == 9 && draw.matched) SiriRoundController.ME.lastBallMatch = true;

			GameObject ball = Instantiate(prefabBallList[draw.number - 1]);
			if (ball == null) Utils.logError("NOT FOUND BALL: " + draw.number, false);
			ball.transform.SetParent(ballContainer.transform);
			ball.name = "extra_ball_" + draw.number;
			ball.GetComponent<Renderer>().sortingOrder = 50;
			ballList.Add(ball);
			// The ball starts at zero scale. ShowExtraBall grows it after a delay, using the slot
			// read before extraballsCount is incremented.
			ball.transform.localScale = Statics.VECTOR3_ZERO;
			ball.transform.localPosition = new Vector3(0f, 5.5f, -3f);
			ball.transform.LookAt(Camera.main.transform);

			ExtraBall extraBall = ball.AddComponent<ExtraBall>();
			extraBall.Initiate(SiriAssetController.ME);
			StartCoroutine(ShowExtraBall(extraBall, extraPositions[extraballsCount], 0.8f));
			extraballsCount++;

			SiriRoundController.ME.safeCurrentDraw = draw;
			SiriRoundController.ME.OnDispatchExtra();
		}

		private IEnumerator ShowExtraBall(ExtraBall extraball, Vector3 pos, float delay)
		{
			yield return new WaitForSeconds(delay);
			if (extraball.gameObject != null) extraball.Draw(new Vector3(0.6f, 0.6f, 0.6f), 0.2f, pos);
		}

		private IEnumerator RunPath(SiriDraw draw)
		{
			yield return new WaitForSeconds(0.1f);
			SiriBallsController.ME.UpdateBigBall(prefabBallList[draw.number - 1], false);
			SiriRoundController.ME.safeCurrentDraw = draw;
		}
	}
}
