/*
 * Up state entered when the falling ball hits an obstacle. It starts at DEFAULT_CRUSH_UP_SPEED and
 * reuses BallUpState's physics and height cap, and a touch switches to the regular up state.
 */
using UnityEngine;

/// <summary>
/// 下落后再次上升
/// </summary>
public class BallCrushUpState : BallUpState
{
    public BallCrushUpState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background) { }

    public override void ResetState()
    {
        // Same as BallUpState.ResetState except for the speed; lowestHeight is only ever lowered
        // here.
        curSpeed        =   GameConstants.DEFAULT_CRUSH_UP_SPEED;
        localPos        =   ball.transform.localPosition;
        curUp           =   0;
        if (localPos.y < lowestHeight)
            lowestHeight    =   localPos.y;
    }

    /// <summary>
    /// 手指触摸事件
    /// </summary>
    public override void FingerTouch()
    {
        ballClass.SetState(ballClass.UpState);
    }
}
