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
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.TransSuperBall, OnTransSuperBall);
        EventSingleton<EventManager>.Instance.addEventListener(EventName.TransSuperBall, OnTransSuperBall);
        rotateDir = dirArr[Random.Range(0, 2)];
        rotateSpeed = 1.6f;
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
        rotateSpeed = 0.5f;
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
