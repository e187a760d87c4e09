/*
 * Lays out 2D number balls for the regular draws in a grid. OnDraw waits 0.3 s, then creates a
 * ball from the "ball2D" asset with its number and a matched or unmatched background, and places
 * it at the current grid cell. CheckComplete then advances the cell and reports to the round
 * controller. Reset must run first to set the starting cell, and it also clears the grid.
 */
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.controllers.balls;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.entity;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.balls.d2balls;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.balls.d2balls {
  public class BatRegularBallsPanel : ZENMERIAComponent {
    public  static readonly int     TOTAL_BALLS_TYPE = 75;
    private static readonly int     INITIAL_X        = -265;
    private static readonly int     INITIAL_Y        = 80;
    public                  int     ballsCount;
    private readonly        List<Ball2D> ballList             = new List<Ball2D>();
    private                 int     currentX;
    private                 int     currentY;

    public void OnDraw(BatDraw draw) {
      if (draw == null) return;
      StartCoroutine(RunPath(draw));
    }

    public void Reset() {
      currentX    = INITIAL_X;
      currentY    = INITIAL_Y;
      ballsCount = 0;

      if (ballList == null || ballList.Count == 0)
        return;

      // Each ball shrinks to zero over 0.2 s and is destroyed when the tween ends, while the list
      // is emptied at once.
      foreach (var go in ballList) go.transform.DOScale(Statics.VECTOR3_ZERO, 0.2f).OnComplete(() => Destroy(go.gameObject));
      ballList.Clear();
    }

    private IEnumerator RunPath(BatDraw draw) {
      yield return new WaitForSeconds(0.3f);

      var sphere = Instantiate(BatAssetController.ME.GetAsset<GameObject>("ball2D"));
      sphere.transform.SetParent(this.transform);
      sphere.transform.localScale = Statics.VECTOR3_ONE;
      sphere.name                 = "ball_" + draw.number;

      var ball2d = sphere.AddComponent<Ball2D>();
      ball2d.SetNumber(draw.number);
      // Matched draws use the "ball2" sprite, and all others use "ball".
      ball2d.bg.SetSprite(draw.matched ? BatAssetController.ME.GetSprite("ball2") : BatAssetController.ME.GetSprite("ball"), true);

      ballList.Add(ball2d);

      ball2d.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(currentX, currentY);

      CheckComplete();
    }

    /// <summary>
    /// Balls 1 to 11 sit on the first row, spaced 53 apart, from x -265 to 265. After the eleventh
    /// ball the cell moves to (-265, 25), where ball 12 goes. No other row break happens.
    /// </summary>
    public void CheckComplete() {
      ballsCount++;

      if (ballsCount == 11) {
        currentX = INITIAL_X;
        currentY -= 55;
      }
      else
        currentX += 53;

      // The round controller is notified after every regular ball, not only the last one.
      BatRoundController.ME.OnRegularBallsFinish();
    }
  }
}
