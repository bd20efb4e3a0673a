/*
 * Handles the end of a round: on ball death or level finish it shows the over view and decides
 * whether an interstitial ad is due, and it backs the view's restart, next, continue and video
 * buttons. needShowAds is shared state: CheckInterstitial sets it, ShowInterstitial clears it and
 * shows the ad after 0.8 seconds. A finished level may show the ad at once, while after a death
 * the ad waits for the restart click.
 */
using UnityEngine;

public class OverController : SingletonController<OverController>
{
    private OverView view;
    /// <summary>
    /// Blocks repeat taps on continue until the reward video answers through either callback.
    /// </summary>
    private bool hasClickedContinue = false;
    private bool needShowAds;

    public override void Initialize()
    {
        globalDispatcher.addEventListener(EventName.BallDead, OnBallDead);
        globalDispatcher.addEventListener(EventName.FinishGame, OnFinishGame);
    }

    public override void UnInitialize()
    {
        globalDispatcher.removeEventListener(EventName.BallDead, OnBallDead);
        globalDispatcher.removeEventListener(EventName.FinishGame, OnFinishGame);
    }

    #region 响应事件
    private void OnBallDead()
    {
        Debug.Log(">>>OnBallDead");
        // Counts the round but shows nothing yet; a queued ad appears when OnClickRestart calls
        // ShowInterstitial.
        CheckInterstitial(false);
        view = Singleton<UIManager>.Instance.ShowView<OverView>(View.OverView, false);
    }

    private void OnFinishGame()
    {
        CheckInterstitial(true);
        ShowInterstitial();
        view = Singleton<UIManager>.Instance.ShowView<OverView>(View.OverView, true);
    }

    private void CheckInterstitial(bool isPass)
    {
        Debug.Log(">>>GlobalRunningData.totalPlayTime:" + GlobalRunningData.totalPlayTime);
        Debug.Log(">>>GlobalRunningData.curPlayTime:" + GlobalRunningData.curPlayTime);

        // Below the first ad level the round is not counted at all.
        if (GameData.GetInstance().GetInt("gd_current_level") < GameConstants.CF_SHOW_AD_FIRST_LEVEL)//一阶段禁止弹出广告
        {
            return;
        }

        //成功
        if (isPass)
        {
            GlobalRunningData.completeTime++;
            if (GlobalRunningData.totalPlayTime > GameConstants.CF_SHOW_AD_TIME)
            {
                needShowAds = true;
            }
        }
        else //失败
        {
            // A failed round counts only if it lasted longer than the effective time.
            if (GlobalRunningData.curPlayTime > GameConstants.CF_EFFECTIVE_TIME_FOR_AD)
            {
                GlobalRunningData.completeTime++;
            }
        }

        // With an interval of 3, the third counted round sets the flag and resets the counter to
        // 0.
        if (GlobalRunningData.completeTime >= GameConstants.CF_SHOW_AD_LEVEL_INTERVAL)
        {
            needShowAds = true;
            GlobalRunningData.completeTime = 0;
        }
    }

    public void ShowInterstitial()
    {
        if (!needShowAds)
        {
            return;
        }

        Debug.Log(">>>显示全屏");
        // Cleared before the timer starts, so a second call within those 0.8 seconds queues no
        // second ad.
        needShowAds = false;

        Singleton<TimeManager>.Instance.AddOnceTimer(0.8f, false, (arg) =>
        {
            SingletonManager<MyAdManager>.Instance.ShowInterstitial(null);
        });
    }

    public void OnClickRestart()
    {
        ShowInterstitial();
        globalDispatcher.dispatchEvent(EventName.NewGame);
    }

    public void OnClickContinue()
    {
        if (hasClickedContinue)
        {
            return;
        }
        hasClickedContinue = true;
        // Drops any ad already queued, so restarting after a cancelled continue shows none.
        needShowAds = false;
        SingletonManager<MyAdManager>.Instance.ShowRewardVideo(() =>
        {
            hasClickedContinue = false;
            Singleton<UIManager>.Instance.HideView(View.OverView);
            globalDispatcher.dispatchEvent(EventName.ContinueGame);
        },
        () =>
        {
            hasClickedContinue = false;
            view.CancelContinue();
        });
    }

    public void OnClickNext()
    {
        globalDispatcher.dispatchEvent(EventName.NewGame);
    }

    public void OnClickBtnVideo()
    {
        SingletonManager<MyAdManager>.Instance.ShowRewardVideo(() =>
        {
            // Inside the reward callback, the run's curDiamond is added once more to the saved
            // diamond count.
            int count = GameData.GetInstance().GetInt("gd_diamond_count");
            count += GlobalRunningData.curDiamond;
            GameData.GetInstance().SetInt("gd_diamond_count", count);
            view.GetDoubleDiamond();
        });
    }
    #endregion
}
