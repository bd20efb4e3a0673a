/*
 * Rising state. It starts with DEFAULT_UP_SPEED, slows under gravity and switches to the down
 * state once the speed reaches 0. It records the lowest y reached and caps the ball at
 * lowestHeight + upBorder. Position is kept in localPos, which is written back to the ball each
 * tick, and the camera, background and pillar are shifted by the same curHeight.
 */
using UnityEngine;

/// <summary>
/// 小球上升
/// </summary>
public class BallUpState : BallStateBase
{
    protected Vector3 localPos;     //小球当前坐标
    /// <summary>
    /// Public so that Ball.Init can reset it to 0.
    /// </summary>
    public float lowestHeight;      //当前最低的地方
    protected float upBorder;       //最高点限制（特地加的，不想要太难了）
    protected float curUp;          //本次上升的量

    protected float rY;
    public BallUpState(GameObject ball, GameObject camera, GameObject pillar, GameObject background) : base(ball, camera, pillar, background) 
    {
        gravity         =   -GameConstants.DEFAULT_UP_GRAVITY;
        lowestHeight    =   ball.transform.localPosition.y;
        upBorder        =   GameConstants.DEFAULT_UP_DISTANCE;
    }

    public override void Update(float deltaTime)
    {
        rY = Random.Range(0, 10);
        sphere.transform.Rotate(-curSpeed * 4, rY * 4, 0);
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
        curHeight               =   curSpeed * fixedDeltaTime + (0.5f * gravity * Mathf.Pow(fixedDeltaTime, 2));
        curSpeed                +=  gravity * fixedDeltaTime;
        localPos.y              +=  curHeight;

        //超出各种限制的处理
        if (localPos.y < lowestHeight)
            lowestHeight        =   localPos.y;
        else
        if(localPos.y > lowestHeight + upBorder)
        {
            // Clamps to the cap and shrinks curHeight to the distance actually travelled, so the
            // other objects stay in step. Example: lowest 0, upBorder 3, previous y 2.9, curHeight
            // 0.2 gives y 3.1; then curHeight becomes 0.1, y becomes 3 and speed becomes 0, which
            // then triggers the fall below.
            curHeight                   =   (lowestHeight + upBorder) - (localPos.y - curHeight);
            localPos.y                  =   lowestHeight + upBorder;
            curSpeed                    =   0;
        }

        //速度小于0之后自动下落
        if (curSpeed <= 0)
        {
            // The state switch takes effect at once, but the rest of this tick still applies the
            // positions computed here.
            ballClass.SetState(ballClass.DownState);
        }

        //各种元素位置的设置
        ball.transform.localPosition        =   localPos;
        // The ball is set to an absolute position, while the other objects are shifted by the
        // relative step.
        camera.transform.localPosition       += new Vector3(0, curHeight, 0);
        background.transform.localPosition  +=  new Vector3(0, curHeight, 0);
        if (ballClass.NeedPillarMove)
            pillar.transform.localPosition +=   new Vector3(0, curHeight, 0);
    }

    public override void ResetState()
    {
        curSpeed        =   GameConstants.DEFAULT_UP_SPEED;
        // Re-read on each entry because other states move the transform directly.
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
        // A touch restores full upward speed without re-reading localPos.
        curSpeed    =   GameConstants.DEFAULT_UP_SPEED;
        curUp       =   0;
    }
}
