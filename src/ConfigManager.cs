/*
 * Copies tuning values from the first row of the data_game_config sheet into GameConstants and
 * restores the vibrate and sound switches from saved data, with true as the default. It then sends
 * host message 4001 with zero arguments. Only row 0 is read.
 */
using SimpleJSON;
using UnityEngine;

public class ConfigManager : Singleton<ConfigManager>
{

    public override void Initialize()
    {
        JSONArray json = ResourceManager.LoadSheet("data_game_config");
        JSONNode obj = json[0];
        GameConstants.CF_FIRST_MARK_LEVEL = (int)obj["score_first"];
        GameConstants.CF_MARK_INTERVAL_WIN = (int)obj["score_interval"];
        GameConstants.CF_SHOW_AD_LEVEL_INTERVAL = (int)obj["show_ad_level_interval"];
        GameConstants.CF_SHOW_AD_TIME = (float)obj["show_ad_time"];
        GameConstants.CF_SHOW_AD_FIRST_LEVEL = (int)obj["show_ad_level_first"];
        GameConstants.CF_EFFECTIVE_TIME_FOR_AD = (int)obj["effective_time_for_ad"];

        GlobalRunningData.vibrateSwitch = GameData.GetInstance().GetBool("gd_vibrate_switch", true);
        GlobalRunningData.soundSwitch = GameData.GetInstance().GetBool("gd_sound_switch", true);
        AppUtil.SendHostMessage(4001, 0, 0);
    }
}
