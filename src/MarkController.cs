/*
 * Decides after each finished game whether to open the rating view, listening for FinishGame on
 * the global dispatcher. It allows at most two prompts per calendar day, counted under keys that
 * reset once the stored date is no longer today. It never prompts after the player has opted out
 * through MarkView.
 */
using System;
using UnityEngine;

public class MarkController : SingletonController<MarkController>
{
    const int MAX_SHOW_COUNT_PERDAY = 2;

    public override void Initialize()
    {
        globalDispatcher.addEventListener(EventName.FinishGame, OnFinishGame);
    }
    public override void UnInitialize()
    { }

    void OnFinishGame()
    {
        Debug.Log(">>>MarkController FinishGame");
        bool noMarkForever = GameData.GetInstance().GetBool("gd_no_mark_forever");
        if(noMarkForever)
        {
            return;
        }
        //判断是否可以展示
        Debug.Log(">>>MarkController FinishGame");
        int curLv = GameData.GetInstance().GetInt("gd_current_level");
        int curDay = GameData.GetInstance().GetInt("gd_cur_mark_date");
        bool countEnough = false;
        // On a new day, today's date is stored and the count is reset to zero before the checks
        // below.
        if (curDay == TimeUtils.DateToInt(System.DateTime.Today))
        {
            int hasShow = GameData.GetInstance().GetInt("gd_cur_mark_date_count");
            if(hasShow >= MAX_SHOW_COUNT_PERDAY)
            {
                countEnough = true;
            }
        }
        else
        {
            GameData.GetInstance().SetInt("gd_cur_mark_date", TimeUtils.DateToInt(System.DateTime.Today));
            GameData.GetInstance().SetInt("gd_cur_mark_date_count", 0);
        }

        if (countEnough || curLv < GameConstants.CF_FIRST_MARK_LEVEL)
        {
            return;
        }

        Debug.Log(">>>MarkController FinishGame:"+ curDay+"__"+GameData.GetInstance().GetInt("gd_cur_mark_date_count"));
        //展示打分界面
        if (curLv == GameConstants.CF_FIRST_MARK_LEVEL || (GlobalRunningData.continueWinCount >= GameConstants.CF_MARK_INTERVAL_WIN))
        {
            ShowView();
        }
    }

    void ShowView()
    {
        GlobalRunningData.continueWinCount = 0;
        int curCount = GameData.GetInstance().GetInt("gd_cur_mark_date_count");
        GameData.GetInstance().SetInt("gd_cur_mark_date_count", curCount + 1);
        Singleton<UIManager>.Instance.ShowView<MarkView>(View.MarkView);
    }
}
