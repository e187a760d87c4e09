/*
 * Abstract base for the ball display. Subclasses implement the path and panel steps, and this
 * class wraps the big ball, its border and the jumping balls and combines them into round phases.
 * The static MEE holds the one current instance, and loadBalls must run before any big-ball,
 * border or jumping call.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.balls.ballsjumping;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.domain.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.controllers {
public abstract class BallsController {
    public static BallsController MEE;
    public BallsJumpingComp ballsJumping;
    public BigBall bigBall;
    public ZalrotorImage bigBallBorder;
    /// <summary>
    /// Replaces any previously registered controller: its dispose clears MEE before this one takes
    /// its place.
    /// </summary>
    public virtual void initiate() {
        MEE?.dispose();
        MEE = this;
    }

    protected void dispose() {
        MEE = null;
    }

    public abstract void InitiateBallPath();
    public abstract void OnDrawBallPath(Draw draw);
    public abstract void OnDrawExtraBallPath(Draw draw);
    public abstract void ReleaseHoldingExtraBallPath(Draw draw);
    public abstract void ResetBallPath();
    public abstract int extraBallsCount { get; }
    public abstract void OnRegularBalls();
    public abstract void OnExtraBalls(bool enableButtonEnd);
    public abstract void DisableBuyExtra(bool hideEndButton = false);
    public abstract void EnableBuyExtra(bool enableButtonEnd, bool onPowerup = false);
    public abstract void UpdateValue(int coins);
    public abstract void ShineBallMatch();
    public abstract void ShowExtraBallsInstructions();

    /// <summary>
    /// The wrappers below use these fields without null checks.
    /// </summary>
    public virtual void loadBalls(BigBall bb, ZalrotorImage bbb, BallsJumpingComp bj) {
        bigBall = bb;
        bigBallBorder = bbb;
        ballsJumping = bj;
    }

    public void UpdateBigBall(GameObject ballNumber, bool isExtra = false) => bigBall.UpdateBall(ballNumber, isExtra);
    
    public void EnableBigBall() => bigBall.Enable();

    public void DisableBigBall() => bigBall.Disable();

    public void HideAnimateBigBall() => bigBall.HideAnimate();

    public void ShowAnimateBigBall() => bigBall.ShowAnimate();

    public void ResetBigBall() => bigBall.Reset();

    public bool BigBallActiveAndEnabled { get { return bigBall.isActiveAndEnabled; } }

    public void InitiateBallsJumping(AssetController ac) => ballsJumping.Initiate(ac);

    public void TurnOnBallsJumping() => ballsJumping.TurnOn();

    public void TurnOffBallJumping() => ballsJumping.TurnOff();

    public abstract void OnDrawRegularBallsPanel(Draw draw);

    public abstract void ResetRegularBallPanel();

    public abstract int ballsCount { get; }

    public void bigBallBorderEnable() => bigBallBorder.gameObject.SetActive(true);

    public void bigBallBorderDisable() => bigBallBorder.gameObject.SetActive(false);
    
    /// <summary>
    /// Full reset for a new game: the big ball, path and regular panel are cleared, and
    /// OnRegularBalls runs before the path reset.
    /// </summary>
    public void ResetBalls() {
        ResetBigBall();
        OnRegularBalls();
        ResetBallPath();

        ResetRegularBallPanel();
    }

    /// <summary>
    /// Between rounds the big ball is disabled, the jumping balls run and the border is shown;
    /// InitiateBallsRound undoes each of these.
    /// </summary>
    public void IntervalBalls() {
        DisableBigBall();
        TurnOnBallsJumping();
        OnRegularBalls();
        ResetBallPath();

        bigBallBorderEnable();
    }

    /// <summary>
    /// Jumping stops before the path is initiated, and the big ball is enabled with its border
    /// hidden.
    /// </summary>
    public void InitiateBallsRound() {
        TurnOffBallJumping();
        InitiateBallPath();
        ResetRegularBallPanel();
        EnableBigBall();
        bigBallBorderDisable();
    }
}
}
