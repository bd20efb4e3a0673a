/*
 * Drives the end-of-level screen. OnShow takes a boxed bool, true for a passed level. On a pass it
 * fills the panel with scores and the level bar. On a fail it shows progress and, when a rewarded
 * video is ready, a continue button that counts down for three seconds before falling back to
 * restart. Button handlers hide the screen where needed and forward to OverController, while
 * CancelContinue and GetDoubleDiamond let outside code reset parts of the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonCode;

public class OverView : UIBase
{
    // gd_current_level 玩家进度数
    // gd_best_score    玩家最高得分

    #region 组件

    private Image imgTime;                          // 看完视频可以继续游戏的时间
    private Text txtLvRight;
    private GameObject objFailed;                   // 失败界面
    private Text txtLvLeft;
    private GameObject objBtnNext;
    private Image imgBar;
    private Text txtTxtComplete;
    private GameObject objBtnRestart;               // 自动重来按钮
    private GameObject objBtnContinue;              // 继续游戏按钮（看视频）

    private GameObject objPassed;
    private Text txtBestScore;
    private GameObject objVideo;
    private GameObject objBtnVideo;                 // 看视频得双倍钻石
    private Text txtCurScore;
    private GameObject objContinue;
    private Text txtDiamondNum;
    /// <summary>
    /// 是否通关了
    /// </summary>
    private bool isPass;

    /// <summary>
    /// 继续按钮的时间条
    /// </summary>
    private Coroutine videoCoroutine;
    /// <summary>
    /// Length in seconds of the continue countdown run by ShowVideoAnimation.
    /// </summary>
    private const float VIDEO_TIME = 3.0f;

    #endregion

    #region 生命周期

    public override void OnInit()
    {
        base.OnInit();
        // Paths are relative to Root and must match the prefab hierarchy; a missing child fails
        // here at init.
        imgTime = Root.GetChildComponent<Image>("Failed/Continue/Time");
        txtLvRight = Root.GetChildComponent<Text>("TopStatus/LevelBar/Bg/LvRight");
        objFailed = Root.FindChild("Failed");
        txtLvLeft = Root.GetChildComponent<Text>("TopStatus/LevelBar/Bg/LvLeft");
        objBtnNext = Root.FindChild("Passed/Next/BtnNext");
        UITrigger.Get(objBtnNext).onClick = OnClickBtnNext;
        UITrigger.Get(objBtnNext, true).needSound = false;
        imgBar = Root.GetChildComponent<Image>("TopStatus/LevelBar/Slider/Bar");
        txtTxtComplete = Root.GetChildComponent<Text>("Failed/TxtComplete");
        objBtnRestart = Root.FindChild("Failed/BtnRestart");
        UITrigger.Get(objBtnRestart).onClick = OnClickBtnRestart;
        objBtnContinue = Root.FindChild("Failed/Continue/BtnContinue");
        UITrigger.Get(objBtnContinue).onClick = OnClickBtnContinue;
        UITrigger.Get(objBtnContinue, true).needSound = false;

        objPassed = Root.FindChild("Passed");
        txtBestScore = Root.GetChildComponent<Text>("Passed/Score/BestScore");
        objVideo = Root.FindChild("Passed/Video");
        objBtnVideo = Root.FindChild("Passed/Video/BtnVideo");
        UITrigger.Get(objBtnVideo, true).onClick = OnClickBtnVideo;
        UITrigger.Get(objBtnVideo, true).needSound = false;
        txtCurScore = Root.GetChildComponent<Text>("Passed/Score/CurScore");
        objContinue = Root.FindChild("Failed/Continue");
        
        txtDiamondNum = Root.GetChildComponent<Text>("TopStatus/Diamond/Num");
    }

    public override void OnShow(object param = null)
    {
        // param must be a bool; the default null would fail this unboxing.
        isPass = (bool)param;
        objFailed.SetActive(!isPass);
        objPassed.SetActive(isPass);

        // Uses the saved level plus one. With a saved value of 4, a pass shows 4 to 5 and a fail
        // shows 5 to 6.
        int curLevel = GameData.GetInstance().GetInt("gd_current_level") + 1;
        // Checked once per showing. It decides both the double-diamond button on a pass and the
        // continue countdown on a fail.
        bool hadAds = AdsManager.instance.isRewardedVideoValid(GameConstants.ADS_REWARDED_VIDEO);

        if (isPass)
        {
            objVideo.SetActive(hadAds);
            txtLvLeft.text = (curLevel - 1).ToString();
            txtLvRight.text = curLevel.ToString();
            int curMaxScore = GlobalRunningData.curScore;
            txtCurScore.text = curMaxScore.ToString();
            // The best score only rises, and it is saved before the BEST text reads it back.
            if (curMaxScore > GameData.GetInstance().GetInt("gd_best_score"))
            {
                GameData.GetInstance().SetInt("gd_best_score", curMaxScore);
            }
            txtBestScore.text = string.Format("BEST:{0}", GameData.GetInstance().GetInt("gd_best_score"));
            imgBar.fillAmount = 1.0f;
        }
        else
        {
            txtLvLeft.text = curLevel.ToString();
            txtLvRight.text = (curLevel + 1).ToString();
            // Progress is a 0 to 1 fraction truncated to a percentage, so 0.734 shows 73%
            // Completed.
            txtTxtComplete.text = string.Format("{0}% Completed",(int)(GlobalRunningData.curProgress * 100));
            imgBar.fillAmount = GlobalRunningData.curProgress;
            objContinue.SetActive(hadAds);
            objBtnRestart.SetActive(!hadAds);
            // Without a video the restart button is shown right away and no countdown starts.
            if (hadAds)
            {
                videoCoroutine = SingletonManager<CoroutineManager>.Instance.StartCoroutine(ShowVideoAnimation());
            }
        }
        UpdateDiamond();
    }

    /// <summary>
    /// Drains the timer image from full to empty over VIDEO_TIME, adding fixedDeltaTime per fixed
    /// step; at 0.02 s that is 150 steps. When it ends, the continue panel is swapped for restart,
    /// the same as CancelContinue.
    /// </summary>
    private IEnumerator ShowVideoAnimation()
    {
        float curFill = 1.0f;
        float curTime = 0;
        while (curTime < VIDEO_TIME)
        {
            curFill = 1 - curTime / VIDEO_TIME;
            imgTime.fillAmount = curFill;
            curTime += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        objBtnRestart.SetActive(true);
        objContinue.SetActive(false);

        yield return null;
    }

    #endregion


    #region 按钮事件
    private void OnClickBtnNext(GameObject obj)
    {
        Singleton<UIManager>.Instance.HideView(View.OverView);
        EventSingleton<OverController>.Instance.OnClickNext();
    }

    private void OnClickBtnRestart(GameObject obj)
    {
        Singleton<UIManager>.Instance.HideView(View.OverView);
        EventSingleton<OverController>.Instance.OnClickRestart();
    }

    private void OnClickBtnContinue(GameObject obj)
    {
        // Stops the countdown so it cannot swap the panel for restart while the continue request
        // is handled. The screen stays open.
        if (videoCoroutine != null)
        {
            SingletonManager<CoroutineManager>.Instance.StopCoroutine(videoCoroutine);
        }
        EventSingleton<OverController>.Instance.OnClickContinue();

    }

    /// <summary>
    /// 取消播放广告
    /// </summary>
    public void CancelContinue()
    {
        objBtnRestart.SetActive(true);
        objContinue.SetActive(false);
    }

    private void OnClickBtnVideo(GameObject obj)
    {
        EventSingleton<OverController>.Instance.OnClickBtnVideo();
    }

    /// <summary>
    /// 播放视频结束时调用，给玩家双倍钻石
    /// </summary>
    public void GetDoubleDiamond()
    {
        // Hides the video panel so the double reward cannot be requested again on this screen,
        // then rereads the saved diamond count.
        objVideo.SetActive(false);
        UpdateDiamond();
    }

    #endregion

    public void UpdateDiamond()
    {
        // Shows the count saved under gd_diamond_count, not GlobalRunningData.curDiamond.
        txtDiamondNum.text = GameData.GetInstance().GetInt("gd_diamond_count").ToString();
    }


    #region 接口实现
    public override string GetViewPath()
    {
        return "Prefab/View/OverView";
    }

    public override Layer GetLayer()
    {
        return Layer.Third;
    }
    #endregion
}
