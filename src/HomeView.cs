/*
 * Drives the home screen. OnInit looks up child objects by path and wires their click handlers,
 * and OnShow refills the level, diamond and best-score text from GameData and resets the side
 * menu. The side menu's settings entry toggles sliding sound and vibrate switches, whose state is
 * written to both GlobalRunningData and GameData. Start, video and skin clicks are passed on to
 * HomeController; start also slides the menu away and hides the view once that tween ends.
 * SetDefence and BuyRemoveAds are public so other code can refresh those entries while the view is
 * open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class HomeView : UIBase
{
    public GameObject btnStart;
    Text txtLeftLv;
    Text txtRightLv;
    Text txtBestScore;
    Text txtDiamond;

    GameObject objSound;
    GameObject objVibrate;
    GameObject objBtnSetting;

    GameObject objBtnSoundOff;
    GameObject objBtnSound;
    GameObject objBtnVibrate;
    GameObject objBtnVibrateOff;

    GameObject objBtnVideo;
    GameObject objBtnNoAds;
    GameObject objBtnSkin;
    GameObject objBtnStar;
    GameObject objTxtVideo;
    Text txtDefend;

    RectTransform transList;

    GameObject objNoVideos;
    GameObject objBtnCloseNoVideos;


    GameObject objSideMenu;
    /// <summary>
    /// World position captured in OnInit; OnShow restores it because OnClickStart slides the menu
    /// off to the left.
    /// </summary>
    Vector3 menuStartPos;

    /// <summary>
    /// Direction of the next settings click: true means the next click opens the switches. OnShow
    /// sets it back to true.
    /// </summary>
    bool showSetting;

    /// <summary>
    /// Local X of the sound switch when open; the vibrate switch sits at twice this, 220. When
    /// closed, both sit at 0.
    /// </summary>
    const int SETTING_BTN_POSX = 110;
    const float SETTING_MOVE_TIME = 0.3f;

    public override void OnInit()
    {
        base.OnInit();
        btnStart = Root.FindChild("BtnStart");
        UITrigger.Get(btnStart).onClick = OnClickStart;
        UITrigger.Get(btnStart).needSound = false;

        objBtnSetting = Root.FindChild("SideMenu/List/Setting/BtnSetting");
        UITrigger.Get(objBtnSetting).onClick = OnClickBtnSetting;
        objSound = Root.FindChild("SideMenu/List/Setting/Sound");
        objVibrate = Root.FindChild("SideMenu/List/Setting/Vibrate");

        objBtnSound = Root.FindChild("SideMenu/List/Setting/Sound/BtnSound");
        // Each pair shows only the button that matches the current state, so clicking the "on"
        // button turns the setting off and clicking the "off" button turns it on.
        UITrigger.Get(objBtnSound).onClick = (arg) => { OnClickBtnSound(false); };
        objBtnSoundOff = Root.FindChild("SideMenu/List/Setting/Sound/BtnSoundOff");
        UITrigger.Get(objBtnSoundOff).onClick = (arg)=> { OnClickBtnSound(true); };

        objBtnVibrate = Root.FindChild("SideMenu/List/Setting/Vibrate/BtnVibrate");
        UITrigger.Get(objBtnVibrate).onClick = (arg) => { OnClickBtnVibrate(false); };
        objBtnVibrateOff = Root.FindChild("SideMenu/List/Setting/Vibrate/BtnVibrateOff");
        UITrigger.Get(objBtnVibrateOff).onClick = (arg) => { OnClickBtnVibrate(true); };

        objBtnVideo = Root.FindChild("SideMenu/List/Video/BtnVideo");
        UITrigger.Get(objBtnVideo).onClick = OnClickBtnVideo;
        UITrigger.Get(objBtnVideo).needSound = false;
        objBtnNoAds = Root.FindChild("SideMenu/List/NoAds/BtnNoAds");
        UITrigger.Get(objBtnNoAds).onClick = OnClickBtnNoAds;
        objBtnSkin = Root.FindChild("SideMenu/List/Skin/BtnSkin");
        UITrigger.Get(objBtnSkin).onClick = OnClickBtnSkin;
        objBtnStar = Root.FindChild("SideMenu/List/Star/BtnStar");
        UITrigger.Get(objBtnStar).onClick = OnClickBtnStar;

        objTxtVideo = Root.FindChild("SideMenu/List/Video/TxtVideo");
        txtDefend = objTxtVideo.GetChildComponent<Text>("Num");

        txtLeftLv = Root.GetChildComponent<Text>("TopStatus/LevelBar/Bg/LvLeft");
        txtRightLv = Root.GetChildComponent<Text>("TopStatus/LevelBar/Bg/LvRight");
        txtBestScore = Root.GetChildComponent<Text>("TopStatus/Score/BestScore");
        txtDiamond = Root.GetChildComponent<Text>("TopStatus/Diamond/Num");

        objSideMenu = Root.FindChild("SideMenu");
        menuStartPos = objSideMenu.transform.position;

        transList = Root.GetChildComponent<RectTransform>("SideMenu/List");

        objNoVideos = Root.FindChild("NoVideos");
        objBtnCloseNoVideos = objNoVideos.FindChild("BtnCloseNoVideo");
        UITrigger.Get(objBtnCloseNoVideos, false).onClick = (arg)=> { objNoVideos.SetActive(false); };

    }

    public override void OnShow(object param = null)
    {
        base.OnShow(param);

        // The stored level is shown plus one, with the next level beside it: a stored 4 displays 5
        // and 6.
        int cur = GameData.GetInstance().GetInt("gd_current_level") + 1;
        txtLeftLv.text = cur.ToString();
        txtRightLv.text = (cur + 1).ToString();
        txtDiamond.text = GameData.GetInstance().GetInt("gd_diamond_count").ToString();
        txtBestScore.text = string.Format("BEST:{0}", GameData.GetInstance().GetInt("gd_best_score"));
        objSideMenu.transform.position = menuStartPos;
        objNoVideos.SetActive(false);

        // OnClickStart collapses the settings before the view hides, so each show starts with the
        // next click opening them.
        showSetting = true;
        SetDefence();
        if (GlobalRunningData.hasRemoveAds)
        {
            BuyRemoveAds();
        }
    }

    public void UpdateDiamond(int count)
    {
        txtDiamond.text = count.ToString();
    }

    void OnClickStart(GameObject obj)
    {
        Debug.Log(">>>点击开始按钮");
        // The start request goes to HomeController at once. Showing the banner, collapsing the
        // settings without animation and hiding the view all wait until the 0.2 s slide to X -120
        // finishes.
        objSideMenu.transform.DOMoveX(-120f, 0.2f).OnComplete(() =>
        {
            SingletonManager<MyAdManager>.Instance.ShowBanner(true);
            ShowSetting(false, false);
            Singleton<UIManager>.Instance.HideView(View.HomeView);
        });

        EventSingleton<HomeController>.Instance.ClickStart();
    }

    void OnClickBtnSetting(GameObject obj)
    {
        // Passes the current flag and then flips it, so clicks alternate open, close, open.
        ShowSetting(showSetting, true);
        showSetting = !showSetting;
    }

    void ShowSetting(bool show, bool needAni)
    {
        if(show)
        {
            // Both switches count as on when nothing has been saved.
            bool isSoundOn = GameData.GetInstance().GetBool("gd_sound_switch", true);
            bool isVibrateOn = GameData.GetInstance().GetBool("gd_vibrate_switch",true);
            objSound.SetActive(true);
            objVibrate.SetActive(true);
            objBtnSound.SetActive(isSoundOn);
            objBtnSoundOff.SetActive(!isSoundOn);
            objBtnVibrate.SetActive(isVibrateOn);
            objBtnVibrateOff.SetActive(!isVibrateOn);
            if(needAni)
            {
                objSound.transform.DOLocalMoveX(SETTING_BTN_POSX, SETTING_MOVE_TIME);
                objVibrate.transform.DOLocalMoveX(SETTING_BTN_POSX*2, SETTING_MOVE_TIME);
            }
            else
            {
                objSound.transform.SetLocalPosX(SETTING_BTN_POSX);
                objVibrate.transform.SetLocalPosX(SETTING_BTN_POSX*2);
            }
        }
        else
        {
            if(needAni)
            {
                objSound.transform.DOLocalMoveX(0, SETTING_MOVE_TIME);
                // Deactivation waits for the vibrate tween, which runs the same 0.3 s as the sound
                // tween, so both switches slide back before they disappear.
                objVibrate.transform.DOLocalMoveX(0, SETTING_MOVE_TIME).OnComplete(()=> 
                {
                    objSound.SetActive(false);
                    objVibrate.SetActive(false);
                });
            }
            else
            {
                objSound.SetActive(false);
                objVibrate.SetActive(false);
            }
        }
    }

    void OnClickBtnSound(bool isOn)
    {
        objBtnSound.SetActive(isOn);
        objBtnSoundOff.SetActive(!isOn);
        // Kept in the runtime flag for immediate use and stored under gd_sound_switch, which
        // ShowSetting reads back.
        GlobalRunningData.soundSwitch = isOn;
        GameData.GetInstance().SetBool("gd_sound_switch", isOn);
    }

    void OnClickBtnVibrate(bool isOn)
    {
        objBtnVibrate.SetActive(isOn);
        objBtnVibrateOff.SetActive(!isOn);
        GlobalRunningData.vibrateSwitch = isOn;
        GameData.GetInstance().SetBool("gd_vibrate_switch", isOn);
    }

    void OnClickBtnVideo(GameObject obj)
    {
        // When no reward video is ready, the NoVideos panel is shown instead and HomeController is
        // not told.
        if(!SingletonManager<MyAdManager>.Instance.IsRewardVideoReady())
        {
            objNoVideos.SetActive(true);
            return;
        }
        EventSingleton<HomeController>.Instance.ClickVideo();
    }

    void OnClickBtnNoAds(GameObject obj)
    {
        AppUtil.SendHostMessage(4004, 0, 0, "com.helix.rush.bounce.noads");
    }

    void OnClickBtnSkin(GameObject obj)
    {
        EventSingleton<HomeController>.Instance.ClickSkin();
    }

    void OnClickBtnStar(GameObject obj)
    {
        AppUtil.GotoPlayStore();
    }

    public void SetDefence()
    {
        // A positive stored count replaces the video button with the count text; zero or below
        // shows the button again.
        int times = GameData.GetInstance().GetInt("aw_video_defend");
        if (times > 0)
        {
            objBtnVideo.SetActive(false);
            objTxtVideo.SetActive(true);
            txtDefend.text = times.ToString();
        }
        else
        {
            objBtnVideo.SetActive(true);
            objTxtVideo.SetActive(false);
        }
    }

    public void BuyRemoveAds()
    {
        // Hides the button's parent, so the whole NoAds entry leaves the list rather than just the
        // button.
        objBtnNoAds.transform.parent.gameObject.SetActive(false);
    }

    public override string GetViewPath()
    {
        return "Prefab/View/HomeView";
    }

    public override Layer GetLayer()
    {
        return Layer.First;
    }
}   
