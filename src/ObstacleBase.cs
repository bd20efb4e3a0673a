using UnityEngine;

public class ObstacleBase:MonoBehaviour
{
    public int index;
    protected float curRotate;
    protected float rorateSpeed;
    protected bool needRorate;
    protected int rorateDir = 1;
    protected int[] dirArr = new int[] { -1, 1 };

    public virtual void Init()
    {
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.TransSuperBall, OnTransSuperBall);
        EventSingleton<EventManager>.Instance.addEventListener(EventName.TransSuperBall, OnTransSuperBall);
        rorateDir = dirArr[Random.Range(0, 2)];
        rorateSpeed = 1.6f;
        needRorate = true;
    }

    public virtual void Update()
    {

    }

    public virtual void FixedUpdate()
    {

    }

    public int GetRorateDir()
    {
        return rorateDir;
    }

    public virtual void SetSeriesRoration(int part, float time, float angle)
    { }

    public void StopRorate()
    {
        needRorate = false;
    }

    private void OnTransSuperBall()
    {
        rorateSpeed = 0.5f;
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
