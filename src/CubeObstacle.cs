/*
 * Rotates a cube obstacle about the vertical axis through the world origin. Init adds a random
 * start angle, and FixedUpdate turns it by the inherited speed and direction while the game runs.
 */
using UnityEngine;

public class CubeObstacle : ObstacleBase
{
    private int[] angleArr = new int[] { 90, 0, 90, 45, 0 };
    public override void Init()
    {
        base.Init();
        curRotate = Random.Range(0, 360);
        this.transform.RotateAround(Vector3.zero, Vector3.up, curRotate);
    }

    public override void FixedUpdate()
    {
        if (EventSingleton<GameController>.Instance.state == GameState.OVER || !needRotate)
        {
            return;
        }
        base.Update();

        this.transform.RotateAround(Vector3.zero, Vector3.up, rotateDir * rotateSpeed);
    }

    public override void SetSeriesRotation(int part, float time, float angle)
    {
        // Example: part 3 (45), time 0.5, speed 2, direction 1 gives 45 - 60 = -15.
        float curAngle = angleArr[part] - time * rotateSpeed * rotateDir * 60;
        Debug.LogFormat(">>>Cube设置角度为：{0},{1},{2},{3}", curAngle, time, angle, time * rotateSpeed * rotateDir);
        // RotateAround is relative, so this first takes back the random offset from Init before
        // -curAngle is applied.
        this.transform.RotateAround(Vector3.zero, Vector3.up, -curRotate);
        this.transform.RotateAround(Vector3.zero, Vector3.up, -curAngle);
    }
}
