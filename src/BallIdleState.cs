/*
 * Starting state with no gravity or movement; the first touch starts the fall.
 */
using UnityEngine;

/// <summary>
/// 小球不动
/// </summary>
public class BallIdleState : BallStateBase
{
    public BallIdleState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background) {
        gravity = 0;
    }

    public override void FixedUpdate(float fixedDeltaTime){}
    public override void ResetState()
    {
        curSpeed        =   0;
    }

    public override void FingerTouch()
    {
        ballClass.SetState(ballClass.DownState);
    }
}
