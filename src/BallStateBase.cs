/*
 * Base for the ball states. It holds the physics values (gravity, speed and the displacement of
 * one tick) and the objects that a state moves. Each state is built once in Ball.Start and reused,
 * and Ball.SetState runs ResetState on every entry. Subclasses must implement FixedUpdate,
 * ResetState and FingerTouch, and may override Update and OnCrush.
 */
using UnityEngine;

/// <summary>
/// 小球的所有状态都得继承这个类
/// </summary>
public abstract class BallStateBase
{
    //物理常量
    protected float gravity;
    //实时速度
    protected float curSpeed;
    //实时位置
    protected float curHeight;

    //需要管理的东西
    protected GameObject ball;
    protected GameObject sphere;
    protected GameObject camera;
    protected GameObject pillar;
    protected GameObject background;
    protected Ball ballClass;

    public BallStateBase(GameObject ball, GameObject camera, GameObject pillar, GameObject background)
    {
        this.ball       = ball;
        // The ball object must already carry its Ball component and a Sphere child when a state is
        // constructed.
        ballClass       = ball.GetComponent<Ball>();
        sphere          = ball.FindChild("Sphere");
        this.camera     = camera;
        this.pillar     = pillar;
        this.background = background;
    }

    /// <summary>
    /// 帧Tick
    /// </summary>
    public virtual void Update(float deltaTime) { }

    /// <summary>
    /// 物理Tick
    /// </summary>
    public abstract void FixedUpdate(float fixedDeltaTime);

    /// <summary>
    /// 切换状态时，一些重置操作
    /// </summary>
    public abstract void ResetState();

    /// <summary>
    /// 屏幕点击
    /// </summary>
    public abstract void FingerTouch();

    /// <summary>
    /// Empty by default; BallDownState overrides it to react to collisions.
    /// </summary>
    public virtual void OnCrush() { }
}
