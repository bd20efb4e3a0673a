/*
 * Loads level obstacle rows and color themes from sheets and hands out data for each level.
 * Initialize must run before GetCurLevelData or GetRandomTheme, since both read the lists it
 * fills. GetCurLevelData picks the row for the saved current level and returns a copy whose
 * obstacle slots are eased by the death count, so the stored rows stay unchanged. Themes are
 * chosen uniformly at random.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class LevelData
{
    public int maxLevel;
    public int obstacleNum;
    /// <summary>
    /// Five slots: Initialize puts 0 in slot 0 and the four sheet columns in slots 1 to 4.
    /// GetCurLevelData moves amounts from slots 3 and 2 into slots 1 and 0.
    /// </summary>
    public int[] obsArr;
    public int seriesNum;
    public LevelData(int maxL, int obsN,int[] obsAr,int seriesN)
    {
        this.maxLevel = maxL;
        this.obstacleNum = obsN;
        this.obsArr = obsAr;
        this.seriesNum = seriesN;
    }

    /// <summary>
    /// Copies obsArr into a new array so the clone can be adjusted without touching the row held in
    /// levelList.
    /// </summary>
    public LevelData DataClone()
    {
        int[] newArr = new int[this.obsArr.Length];
        this.obsArr.CopyTo(newArr, 0);
        LevelData newData = new LevelData(this.maxLevel,this.obstacleNum,newArr,this.seriesNum);
        return newData;
    }
}

public class ThemeData
{
    private int id;
    public Color cPillar;
    public Color cBgUp;
    public Color cBgDown;
    public Color cObs;
    public Color cCrush;

    public ThemeData(int mid, string pillar, string bgUp, string bgDown, string obs, string crush)
    {
        this.id = mid;
        cPillar = ColorUtil.HexToColor(pillar);
        cBgUp = ColorUtil.HexToColor(bgUp);
        cBgDown = ColorUtil.HexToColor(bgDown);
        cObs = ColorUtil.HexToColor(obs);
        cCrush = ColorUtil.HexToColor(crush);
    }
}

public class LevelManager : Singleton<LevelManager>
{
    /// <summary>
    /// Static, and reloaded from saved data on every GetCurLevelData call.
    /// </summary>
    public static int curLevel;
    List<LevelData> levelList;
    List<ThemeData> themeList;
    ThemeData curTheme;
    public LevelManager()
    {
        
    }

    public override void Initialize()
    {
        levelList = new List<LevelData>();
        JSONArray json = ResourceManager.LoadSheet("data_level_obstacle");

        for (int i = 0; i < json.Count; i++)
        {
            int maxL = (int)json[i]["level"];
            int obsN = (int)json[i]["obstacle_num"];
            int[] obsArr = new int[] { 0, (int)json[i]["obstacle_first"], (int)json[i]["obstacle_second"], (int)json[i]["obstacle_third"], (int)json[i]["obstacle_fourth"] };
            int seriesN = (int)json[i]["series_num"];
            LevelData mData = new LevelData(maxL, obsN, obsArr, seriesN);
            levelList.Add(mData);
        }

        curLevel = GameData.GetInstance().GetInt("gd_current_level");
        Debug.Log(">>>当前关卡" + curLevel);
    
        themeList = new List<ThemeData>();
        JSONArray ja = ResourceManager.LoadSheet("color_theme_Sheet1");
        for (int i = 0; i < ja.Count; i++)
        {
            int mid = (int)ja[i]["id"];
            string pillar = (string)ja[i]["pillar"];
            string bgUp = (string)ja[i]["bgUp"];
            string bgDown = (string)ja[i]["bgDown"];
            string obs = (string)ja[i]["obs"];
            string crush = (string)ja[i]["crush"];
            ThemeData tmpTheme = new ThemeData(mid, pillar, bgUp, bgDown, obs, crush);
            themeList.Add(tmpTheme);
        }
    }

    public LevelData GetCurLevelData(int deadCount)
    {
        curLevel = GameData.GetInstance().GetInt("gd_current_level");
        Debug.Log(">>>加载关卡" + curLevel);

        LevelData retValue;
        // The last row is the default, used when curLevel is at or above every maxLevel. Rows are
        // scanned in sheet order, so maxLevel must ascend for the first match to be the right
        // band. Example: with maxLevel values 10 and 20, a curLevel of 10 selects row 1. At least
        // one row is required.
        int listIndex = levelList.Count-1;
        for (int i = 0; i < levelList.Count; i++)
        {
            if (curLevel < levelList[i].maxLevel)
            {
                listIndex = i;
                break;
            }
        }

        retValue = levelList[listIndex].DataClone();
        // Every two deaths move one unit, first from slot 3 to slot 1 until slot 3 is used up,
        // then from slot 2 to slot 0 until slot 2 is used up. Fewer than two deaths leave the copy
        // unchanged. Example: deadCount 7 gives 3; with slot 3 = 2 and slot 2 = 4, reThird = 2 and
        // reSec = 1, so slots 0 to 3 change by +1, +2, -1 and -2.
        int deadCount2 = deadCount / 2;
        if (deadCount2 != 0)
        {
            int third = levelList[listIndex].obsArr[3];
            int second = levelList[listIndex].obsArr[2];
            int reThird = 0;
            int reSec =0;
            if (deadCount2 > third)
            {
                reThird = third;
                deadCount2 -= third;
                reSec = Mathf.Min(deadCount2, second);
            }
            else
            {
                reThird =deadCount2;
            }

            retValue.obsArr[3] -= reThird;
            retValue.obsArr[2] -= reSec;
            retValue.obsArr[1] += reThird;
            retValue.obsArr[0] += reSec;
        }
        Debug.LogFormat("{0},{1},{2},{3}", retValue.obsArr[0], retValue.obsArr[1], retValue.obsArr[2], retValue.obsArr[3]);
        

        return retValue;
    }

    public ThemeData GetRandomTheme()
    {
        // Integer Random.Range excludes the upper bound, so any index is valid when themeList is
        // non-empty; the chosen theme is kept in curTheme.
        int rIndex = Random.Range(0, themeList.Count);
        curTheme = themeList[rIndex];
        return curTheme;
    }

    public Color GetRandomCrushColor()
    {
        // Always returns black; the themes are not consulted.
        return Color.black;
    }
}
