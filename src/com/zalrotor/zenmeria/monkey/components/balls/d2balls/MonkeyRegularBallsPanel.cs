/*
 * Lays out the regular drawn balls of a monkey round as 2D markers. OnDraw waits 0.3 s, creates a
 * "ball2D" prefab with the drawn number, and uses a different sprite for matched numbers. It
 * places each marker at the current grid point. CheckComplete then advances that point and
 * notifies MonkeyRoundController after every ball. Reset must run before the first draw, since
 * only it sets the start position (-265, 80).
 */
using UnityEngine;
using System.Collections.Generic;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.balls.d2balls;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.domain.controllers;
using DG.Tweening;
using System.Collections;


namespace com.zalrotor.zenmeria.monkey.components.balls.d2balls
{
	public class MonkeyRegularBallsPanel : ZENMERIAComponent
	{
		public static readonly int TOTAL_BALLS_TYPE = 75;
		readonly List<Ball2D> ballList = new List<Ball2D>();
		public int ballsCount = 0;
		private int currentX;
		private int currentY;
		private static readonly int INITIAL_X = -265;
		private static readonly int INITIAL_Y = 80;
		
		public void OnDraw(MonkeyDraw draw)
		{
			if(draw != null)
			{
				StartCoroutine (RunPath(draw));
			}
		}
		
		public void Reset()
		{
			
			currentX = INITIAL_X;
			currentY = INITIAL_Y;
			
			ballsCount = 0;
			if(ballList!=null)
			{
				foreach (Ball2D go in ballList) { 
					// Each old marker shrinks over 0.2 s before it is destroyed; the list is
					// cleared at once, while each lambda keeps its own marker.
					go.transform.DOScale(Statics.VECTOR3_ZERO,0.2f).OnComplete( ()=>Destroy(go.gameObject));
				}
				ballList.Clear();
			}
		}
		
		private IEnumerator RunPath(MonkeyDraw draw)
		{
			yield return new WaitForSeconds(0.3f);
			
			GameObject sphere = Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("ball2D")) as GameObject;
			sphere.transform.SetParent(transform);
			sphere.transform.localScale = Statics.VECTOR3_ONE;
			sphere.name = "ball_" +  draw.number;
			
			
			Ball2D ball2d = sphere.AddComponent<Ball2D>();
			ball2d.SetNumber(draw.number);
			
			ball2d.bg.SetSprite(( draw.matched ) ? MonkeyAssetController.ME.GetSprite("ball2") : MonkeyAssetController.ME.GetSprite("ball"),true);
			
			ballList.Add(ball2d);
			
			ball2d.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(currentX,currentY,0);
			
			CheckComplete();
		}
		
		/// <summary>
		/// Each ball moves the next slot 53 px right; the 11th wraps to a second row 55 px lower.
		/// Example: ball 1 at (-265, 80), ball 11 at (265, 80), ball 12 at (-265, 25).
		/// </summary>
		public void CheckComplete()
		{
			ballsCount++;
			
			if(ballsCount==11){
				currentX = INITIAL_X;
				currentY -= 55;
				
			}
			else
				currentX += 53;
			
			MonkeyRoundController.ME.OnRegularBallsFinish();
		}
		
	}
}
