/*
 * Holds the round counters shared by controller and view: the unbroken pass streak, total passes,
 * layer total and series start. It also holds a diamond count whose setter writes through to saved
 * data, while Init reads the saved value without writing it back.
 */
using UnityEngine;

public class GameModel : Singleton<GameModel>
{
    public int curPass = 0;                     //当前障碍物通过数（撞击清零）
    public int totalPass = 0;                   //总通过量（不清零）

    public int seriesStartIndex = 0;        //连续的障碍物组群
    public int totalLayer;                  //总共多少层

    public int diamondNum                   //钻石数量
    {
        get { return _diamondNum; }
        set { _diamondNum = value; GameData.GetInstance().SetInt("gd_diamond_count", value); }
    }

    private int _diamondNum;

    public void Init()
    {
        _diamondNum = GameData.GetInstance().GetInt("gd_diamond_count");
        curPass = 0;
        totalPass = 0;
    }
}
