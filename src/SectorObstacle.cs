/*
 * Spins a sector obstacle about its own local Y axis from a random start angle, and can set an
 * absolute angle for series layouts.
 */
using UnityEngine;

public class SectorObstacle : ObstacleBase
{
    private int[] angleArr = new int[] { 90, 0, 60, 45, 30 };

    public override void Init()
    {
        base.Init();
        curRotate = Random.Range(0,360);
        this.transform.localRotation = Quaternion.Euler(0, curRotate, 0);
    }

    public override void FixedUpdate()
    {
        if (EventSingleton<GameController>.Instance.state == GameState.OVER || !needRotate)
        {
            return;
        }
        base.Update();

        this.transform.Rotate(0, rotateDir * rotateSpeed, 0);
    }
    //设置成行组合
    public override void SetSeriesRotation(int part, float time, float angle)
    {
        // Half the given angle is also subtracted. Example: part 2, angle 40, time 0.5, speed 2,
        // direction 1 gives 60 - 20 - 60 = -20, so Y becomes 20.
        float curAngle = angleArr[part] - angle / 2 - time * rotateSpeed * rotateDir * 60;
        Debug.LogFormat(">>>Sector设置角度为：{0},{1},{2},{3}", curAngle, time, angle, time * rotateSpeed * rotateDir);
        this.transform.localRotation = Quaternion.Euler(0, -curAngle, 0);
    }

    public float GetCurAngle()
    {
        Debug.Log(">>>当前旋转角度" + this.transform.localEulerAngles.y);
        return this.transform.localEulerAngles.y;
    }
}
