/*
 * Tracks consecutive daily logins in saved data and reports the streak to the achievement system.
 */
using System;
using UnityEngine;

public class LoginManager : SingletonManager<LoginManager>
{
    public LoginManager()
    {
    }

    public void CheckContinuousLogin()
    {
        long curTime = TimeUtils.ConvertDateTimeToLong(System.DateTime.Now);
        long lastTime = GameData.GetInstance().GetLong("gd_last_login_time");

        int gap = TimeUtils.DayGapBySeconds(curTime, lastTime);
        // Only a gap of exactly one day extends the streak and reports it as
        // AchieveType.PlayInRow. Any other gap, including zero for a second login on the same day,
        // resets it to 1.
        if (gap == 1)
        {
            Debug.Log(">>>隔天登陆");
            int conti = GameData.GetInstance().GetInt("gd_continuous_login");
            conti++;
            GameData.GetInstance().SetInt("gd_continuous_login", conti);
            SingletonManager<AchievementManager>.Instance.AchieveSomeThing(AchieveType.PlayInRow, conti);
        }
        else
        {
            Debug.Log(">>>非隔天登陆");
            GameData.GetInstance().SetInt("gd_continuous_login", 1);
        }

        // Saved on every call, so the next check measures from this login.
        GameData.GetInstance().SetLong("gd_last_login_time", curTime);
    }

}
