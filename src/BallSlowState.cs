/*
 * Constant-speed fall entered through TransSuperBall. It moves the ball, camera, background and
 * optionally the pillar each tick and counts fixed time; once DEFAULT_SLOW_TIME is reached it
 * dispatches EndSlow, on which Ball enters the super state. Touches are ignored.
 */
using UnityEngine;

/// <summary>
/// 小球减速
/// </summary>
public class BallSlowState : BallStateBase
{
    private float rY;
    private float curTime;
    public BallSlowState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background) {
        curSpeed        =   -GameConstants.DEFAULT_SLOW_SPEED;
    }

    public override void Update(float deltaTime)
    {
        // The float overload gives a 0 to 1 spin, smaller than the 0 to 9 of the other states.
        rY = Random.Range(0f, 1f);
        sphere.transform.Rotate(-curSpeed * 2, rY * 2, 0);
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
        curHeight = curSpeed * fixedDeltaTime;
        ball.transform.localPosition        +=  new Vector3(0, curHeight, 0);
        camera.transform.localPosition      +=  new Vector3(0, curHeight, 0);
        background.transform.localPosition  +=  new Vector3(0, curHeight, 0);
        if (ballClass.NeedPillarMove)
            pillar.transform.localPosition +=   new Vector3(0, curHeight, 0);

        curTime     +=  fixedDeltaTime;
        // curTime is zeroed by ResetState on every entry, so each slow phase lasts
        // DEFAULT_SLOW_TIME from entry.
        if(curTime >= GameConstants.DEFAULT_SLOW_TIME)
        {
            EventSingleton<EventManager>.Instance.dispatchEvent(EventName.EndSlow);
        }
    }

    public override void FingerTouch() { }

    public override void ResetState()
    {
        curSpeed    =   -GameConstants.DEFAULT_SLOW_SPEED;
        curTime     =   0;
    }
}
