/*
 * Shared rotation state for obstacles. Init picks a random direction and the default speed, and
 * subclasses apply that speed on each physics step. A TransSuperBall event slows every subscribed
 * obstacle until its next Init.
 */
using UnityEngine;

public class ObstacleBase:MonoBehaviour
{
    public int index;
    protected float curRotate;
    protected float rotateSpeed;
    protected bool needRotate;
    protected int rotateDir = 1;
    protected int[] dirArr = new int[] { -1, 1 };

    public virtual void Init()
    {
        // Removing before adding keeps a repeated Init from leaving two registrations of this
        // handler.
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.TransSuperBall, OnTransSuperBall);
        EventSingleton<EventManager>.Instance.addEventListener(EventName.TransSuperBall, OnTransSuperBall);
        // Integer Random.Range excludes its upper bound, so the index is 0 or 1 and the direction
        // is -1 or 1.
        rotateDir = dirArr[Random.Range(0, 2)];
        rotateSpeed = GameConstants.DEFAULT_OBSTACLE_ROTATE_SPEED;
        needRotate = true;
    }

    public virtual void Update()
    {

    }

    public virtual void FixedUpdate()
    {

    }

    public int GetRotateDir()
    {
        return rotateDir;
    }

    public virtual void SetSeriesRotation(int part, float time, float angle)
    { }

    public void StopRotate()
    {
        needRotate = false;
    }

    private void OnTransSuperBall()
    {
        rotateSpeed = GameConstants.DEFAULT_SLOW_ROTATE_SPEED;
    }

    private void OnDestroy()
    {
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.TransSuperBall, OnTransSuperBall);
    }

    public void SetIndex(int i)
    {
        index = i;
    }
}
