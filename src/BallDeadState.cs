/*
 * Terminal state with no gravity and no movement; touches are ignored and entering it only zeroes
 * the speed.
 */
using UnityEngine;

/// <summary>
/// 小球死亡
/// </summary>
public class BallDeadState : BallStateBase
{
    public BallDeadState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background) {
        gravity = 0;
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
        
    }

    public override void ResetState()
    {
        curSpeed        =   0;
    }

    public override void FingerTouch()
    {
        
    }
}
