/*
 * Fastest fall: a constant speed of -DEFAULT_SUPER_SPEED with no acceleration. Each tick it moves
 * the ball, camera, background and optionally the pillar. Touches are ignored, and Ball's handlers
 * change the state, for example to dead on BallDead or FinishGame.
 */
using UnityEngine;

/// <summary>
/// 小球巅峰状态
/// </summary>
public class BallSuperState : BallStateBase
{
    private float rY;
    public BallSuperState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background) {
        curSpeed = -GameConstants.DEFAULT_SUPER_SPEED;
    }

    public override void Update(float deltaTime)
    {
        rY = Random.Range(0, 10);
        sphere.transform.Rotate(-curSpeed * 2, rY * 2, 0);
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
        // No gravity term here: displacement is speed times dt.
        curHeight = curSpeed * fixedDeltaTime;
        ball.transform.localPosition        +=  new Vector3(0, curHeight, 0);
        camera.transform.localPosition      +=  new Vector3(0, curHeight, 0);
        background.transform.localPosition  +=  new Vector3(0, curHeight, 0);
        if (ballClass.NeedPillarMove)
            pillar.transform.localPosition  +=  new Vector3(0, curHeight, 0);
    }

    public override void ResetState()
    {
        curSpeed        =   -GameConstants.DEFAULT_SUPER_SPEED;
    }

    public override void FingerTouch() {}
}
