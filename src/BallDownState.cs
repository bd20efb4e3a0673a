/*
 * Falling state. Each physics tick it accelerates downward, caps the fall speed, and moves the
 * ball, camera, background and, when NeedPillarMove is true, the pillar by the same amount. A
 * touch switches to the up state and a collision switches to the crush-up state.
 */
using UnityEngine;

/// <summary>
/// 小球下落
/// </summary>
public class BallDownState : BallStateBase
{
    private float rY;
    float maxSpeed;

    public BallDownState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background)
    {
        gravity = -GameConstants.DEFAULT_DOWN_GRAVITY;
        maxSpeed = -GameConstants.DEFAULT_MAX_SPEED;
    }

    public override void Update(float deltaTime)
    {
        // The int overload of Random.Range excludes the maximum, giving 0 to 9 for the spin.
        rY = Random.Range(0, 10);
        sphere.transform.Rotate(-curSpeed * 2, rY * 2, 0);

        if(ballClass.GetBallState() != ballClass.DownState)
        {
            curSpeed = 0;
        }
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
        // Displacement for one tick is v·dt + ½·g·dt², using the speed from before this tick.
        // Example: v -2, g -10, dt 0.02 gives -0.04 - 0.002 = -0.042.
        curHeight = curSpeed * fixedDeltaTime + (0.5f * gravity * Mathf.Pow(fixedDeltaTime, 2));
        curSpeed += gravity * fixedDeltaTime;

        // Speeds are negative while falling, so this caps the fall speed at the magnitude of
        // DEFAULT_MAX_SPEED.
        if (curSpeed <= maxSpeed)
            curSpeed = maxSpeed;

        ball.transform.localPosition        +=  new Vector3(0, curHeight, 0);
        camera.transform.localPosition      +=  new Vector3(0, curHeight, 0);
        background.transform.localPosition  +=  new Vector3(0, curHeight, 0);
        if(ballClass.NeedPillarMove)
            pillar.transform.localPosition  +=  new Vector3(0, curHeight, 0);
    }

    public override void ResetState()
    {
        curSpeed        =   0;
    }

    public override void FingerTouch()
    {
        ballClass.SetState(ballClass.UpState);
    }

    public override void OnCrush()
    {
        ballClass.SetState(ballClass.CrushUpState);
    }
}
