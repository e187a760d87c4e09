/*
 * Shows the 3D extra balls drawn after the regular balls. Initiate loads the 75 numbered ball
 * prefabs. Each draw's number then picks prefab number minus one, both for the big ball shown by
 * BatBallsController and for instances placed in the extra-ball container. Matched extra draws are
 * held back until ReleaseHoldingExtra dispatches them. Dispatched balls fill up to ten fixed slots
 * in order, and each dispatch updates the round controller's current draw and notifies it.
 */
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.balls.paths;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.balls {
  public class BatBallPath : ZENMERIAComponent {
    public static readonly int               TOTAL_BALLS_TYPE = 75;
    /// <summary>
    /// One slot per extra ball, indexed by extraballsCount, so at most ten extra balls are placed.
    /// </summary>
    private readonly       Vector3[]         extraPositions   =  {new Vector3(-4.1f, 4.9f, -12),new Vector3(3.7f, 4.9f, -12)
                                                                   , new Vector3(-3.6f, 4f, -12),new Vector3(3.2f, 4f, -12)
                                                                   , new Vector3(-3.1f, 4.9f, -12), new Vector3(2.7f, 4.9f, -12)
                                                                   , new Vector3(-2.6f, 4f, -12), new Vector3(2.2f, 4f, -12)
                                                                   , new Vector3(-2.1f, 4.9f, -12), new Vector3(1.7f, 4.9f, -12)};
    private List<GameObject>         prefabBallList;
    private GameObject               ballContainer;
    private List<GameObject>         ballList;
    private LinearPath               path;
    private int                      ballsAnimateCount;
    public  int                      extraballsCount;

    //============================= INIT ===================================
    public void Initiate() {
      ballContainer = GameObject.Find("ExtraBallContainer");

      // The first call creates the list, and later calls destroy the balls left from the previous
      // round.
      if (ballList == null)
        ballList = new List<GameObject>();
      else
        Reset();

      //carregar as bolas na mao
      prefabBallList = new List<GameObject>();
      for (int ballIndex = 0; ballIndex < TOTAL_BALLS_TYPE; ballIndex++) {
        // Zero-pads numbers below ten: index 0 loads "bola01", index 8 loads "bola09" and index 9
        // loads "bola10", up to "bola75".
        var prefix = ballIndex >= 9 ? "bola" : "bola0";
        var name   = prefix + (ballIndex + 1);
        var go     = BatAssetController.ME.GetAsset<GameObject>(name);
        prefabBallList.Add(go);
        
        go.transform.AddShadersToObject(true);
      }

      path = new LinearPath(22);
    }

    #region SORTEIO

    public void OnDraw(BatDraw draw) {
      if (draw == null) return;
      StartCoroutine(RunPath(draw));
    }

    public void OnDrawExtra(BatDraw draw) {
      // The big ball always shows the drawn number. A matched draw is only stored as the current
      // draw, waiting for ReleaseHoldingExtra to place it.
      BatBallsController.ME.UpdateBigBall(prefabBallList[draw.number - 1], true);
      if (draw.matched) BatRoundController.ME.safeCurrentDraw = draw;
      else
        DispatchExtra(draw);
    }

    public void ReleaseHoldingExtra(BatDraw draw) {
      DispatchExtra(draw);
    }


    private void DispatchExtra(BatDraw draw) {
      // Once ten extra balls are placed, further draws are ignored.
      if (!(extraballsCount < 10)) return;
      // A match on the tenth and final slot is flagged to the round controller.
      if (extraballsCount == 9 && draw.matched)
        BatRoundController.ME.lastBallMatch = true;
      var go = Instantiate(prefabBallList[draw.number - 1]);
      if (go == null) Utils.logError($"NOT FOUND BALL: {draw.number}", false);
      go.transform.SetParent(ballContainer.transform);
      go.name = $"extra_ball_{draw.number}";
      // A sorting order of 50 draws the extra ball above lower-ordered renderers in the container.
      go.GetComponent<Renderer>().sortingOrder = 50;
      ballList.Add(go);

      // The ball starts invisible at (0, 5.5, -3). After 0.8 s, ShowExtraBall grows it to 0.6
      // scale over 0.2 s while moving it to its slot.
      go.transform.localScale    = Statics.VECTOR3_ZERO;
      go.transform.localPosition = new Vector3(0f, 5.5f, -3f);
      go.transform.LookAt(Camera.main.transform);

      var extraball = go.AddComponent<ExtraBall>();
      extraball.Initiate(BatAssetController.ME);
      StartCoroutine(ShowExtraBall(extraball, extraPositions[extraballsCount],0.8f));

      // The count rises only after its old value picked the slot, so the first ball takes slot 0.
      extraballsCount++;
      BatRoundController.ME.safeCurrentDraw = draw;
      BatRoundController.ME.OnDispatchExtra();
    }

    private IEnumerator ShowExtraBall(ExtraBall extraball, Vector3 pos, float delay) {
      yield return new WaitForSeconds(delay);
      // Skips the animation if the ball was destroyed during the delay, for example by Reset.
      if (extraball.gameObject != null)
        extraball.Draw(new Vector3(0.6f, 0.6f, 0.6f), 0.2f, pos);
      yield break;
    }

    private IEnumerator RunPath(BatDraw draw) {
      yield return new WaitForSeconds(0.1f);

      // Regular draws only update the big ball with false. No 3D instance is created for them.
      BatBallsController.ME.UpdateBigBall(prefabBallList[draw.number - 1], false);
      BatRoundController.ME.safeCurrentDraw = draw;
    }

    #endregion

    /// <summary>
    /// Zeroes the counters before the early return, so an empty round still restarts at slot 0.
    /// </summary>
    public void Reset() {
      extraballsCount   = 0;
      ballsAnimateCount = 0;

      if (ballList == null || ballList.Count == 0)
        return;

      foreach (var ball in ballList)
        Destroy(ball);
      ballList.Clear();
    }
  }
}
