/*
 * Manages the 3D balls of a monkey round. Initiate loads the 75 ball prefabs, which every other
 * method indexes by draw.number - 1, so it must run first. A regular draw updates the big ball
 * after 0.1 s. An extra draw updates the big ball and is either held, when matched, or dispatched.
 * DispatchExtra creates a ball, moves it into one of ten slots, and tells MonkeyRoundController.
 * Reset destroys the created balls and zeroes the counters.
 */
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using UnityEngine;


namespace com.zalrotor.zenmeria.monkey.components.balls
{
	public class MonkeyBallPath : ZENMERIAComponent
	{
		public static readonly int TOTAL_BALLS_TYPE = 75;
		/// <summary>
		/// Ten extra-ball slots, alternating between left (negative x) and right, picked by
		/// extraballsCount.
		/// </summary>
		readonly Vector3[] extraPositions = { new Vector3(-4.1f ,4.9f ,-12f),
			new Vector3( 3.7f ,4.9f ,-12f),
			new Vector3(-3.6f ,4f ,-12f),
			new Vector3( 3.2f ,4f ,-12f),
			new Vector3(-3.1f ,4.9f ,-12f),
			new Vector3( 2.7f ,4.9f ,-12f),
			new Vector3(-2.6f ,4f ,-12f),
			new Vector3( 2.2f ,4f ,-12f),
			new Vector3(-2.1f ,4.9f ,-12f),
			new Vector3( 1.7f ,4.9f ,-12f) };
		
		
		private List<GameObject> prefabBallList;
		private GameObject ballContainer;
		private List<GameObject> ballList;
		private int ballsAnimateCount = 0;
		public int extraballsCount;
		
		
		public void Initiate()
		{
			ballContainer = GameObject.Find ("ExtraBallContainer");
			// On a second Initiate the earlier extra balls are destroyed and the counters reset.
			if(ballList == null) ballList = new List<GameObject>();
			else
			{
				Reset();
			}
			
			prefabBallList = new List<GameObject>();
			
			for(int i = 0;i < TOTAL_BALLS_TYPE;i++)
			{
				// Asset names are zero-padded to two digits: i=0 gives "bola01", i=8 "bola09", i=9
				// "bola10", i=74 "bola75".
				string g =  (i<9) ? "bola0" : "bola";
				string path =  g +  (i+1).ToString();
				GameObject ball =  MonkeyAssetController.ME.GetAsset<GameObject>(path);
				
				prefabBallList.Add(ball);
				// Shaders are added to the prefab asset itself, before any instance is created
				// from it.
				GameObjectUtils.AddShadersToObject(ball.transform, true);
				
			}
		}
		
		
		public void OnDraw(MonkeyDraw draw)
		{
			if(draw != null)
			{
				StartCoroutine (RunPath(draw));
			}
		}
		
		public void OnDrawExtra(MonkeyDraw draw)
		{
			// Ball numbers run from 1 to 75; a number outside that range throws on the list index.
			MonkeyBallsController.ME.UpdateBigBall(prefabBallList[draw.number-1],true);
			
			if(draw.matched)
			{
				// A matched extra ball is held as the current draw instead of being placed.
				// ReleaseHoldingExtra dispatches it later.
				MonkeyRoundController.ME.safeCurrentDraw = draw;
			}else
			{
				DispatchExtra(draw);
			}
		}
		
		public void ReleaseHoldingExtra(MonkeyDraw draw)
		{
			DispatchExtra(draw);
		}
		
		
		
		private void DispatchExtra(MonkeyDraw draw)
		{
			// At most ten extra balls per round; further draws are dropped until Reset.
			if(extraballsCount>=10)
				return;
			
			// extraballsCount 9 means this is the tenth and last ball; if it matches, the round
			// controller is flagged.
			if(extraballsCount == 9 && draw.matched) MonkeyRoundController.ME.lastBallMatch = true;
			
			GameObject ballInstance =  Instantiate(prefabBallList[draw.number-1]);
			
			if(ballInstance == null) Utils.logError("NOT FOUND BALL: " + draw.number);
			
			ballInstance.transform.SetParent(ballContainer.transform);
			ballInstance.name = "extra_ball_" + draw.number;
			ballInstance.GetComponent<Renderer>().sortingOrder = 50;
			ballList.Add(ballInstance);
			
			ballInstance.transform.localScale = Statics.VECTOR3_ZERO;
			// The ball starts at zero scale above the container and faces the main camera. After
			// 0.8 s ShowExtraBall grows it to 0.6 and sends it to its slot.
			ballInstance.transform.localPosition = new Vector3(0,5.5f,-3);
			ballInstance.transform.LookAt(Camera.main.transform);
			
			ExtraBall extraball = ballInstance.AddComponent<ExtraBall>();
			extraball.Initiate(MonkeyAssetController.ME);
			
			StartCoroutine(ShowExtraBall(extraball, extraPositions[extraballsCount], 0.8f));
			
			extraballsCount++;
			
			MonkeyRoundController.ME.safeCurrentDraw = draw;
			MonkeyRoundController.ME.OnDispatchExtra();
			
			Utils.log ("EXTRABALLS COUNT: "+extraballsCount);
			
		}
		
		private IEnumerator ShowExtraBall(ExtraBall extraball, Vector3 pos, float delay)
		{
			yield return new WaitForSeconds(delay);
			
			if(extraball.gameObject != null) extraball.Draw(new Vector3(0.6f,0.6f,0.6f),   0.2f ,pos);
		}
		
		private IEnumerator RunPath(MonkeyDraw draw)
		{
			yield return new WaitForSeconds(0.1f);
			
			MonkeyBallsController.ME.UpdateBigBall(prefabBallList[draw.number-1],false);
			MonkeyRoundController.ME.safeCurrentDraw = draw;
		}
		
		/// <summary>
		/// Counters are zeroed even when there are no balls to destroy.
		/// </summary>
		public void Reset()
		{
			extraballsCount = 0;
			ballsAnimateCount = 0;
			if(ballList == null || ballList.Count == 0)
				return;
			
			foreach (GameObject go in ballList) {
				Destroy(go);
			}
			ballList.Clear();
		}
	}
	
}
