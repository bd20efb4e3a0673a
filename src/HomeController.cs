/*
 * Drives the home screen. The game entry event is turned into NewGame, which this controller and
 * GameController both handle; here NewGame hides the banner and shows the home view. The view's
 * buttons dispatch StartGame or ShowSkin, and a finished reward video sets the saved defend
 * charges.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 控制主界面
/// </summary>
public class HomeController : SingletonController<HomeController>
{ 
    private HomeView view;

    public override void Initialize()
    {
        globalDispatcher.addEventListener(EventName.GameEntry, OnGameEntry);
        globalDispatcher.addEventListener(EventName.NewGame, OnNewGame);
        globalDispatcher.addEventListener<int>(EventName.DiamondChange, OnDiamondChange);

        // IAP
        globalDispatcher.addEventListener<string>(EventName.BuySomething, OnBuySomething);
    }


    public override void UnInitialize()
    {
        base.UnInitialize();
        globalDispatcher.removeEventListener(EventName.GameEntry, OnGameEntry);
    }

    //游戏入口
    void OnGameEntry()
    {
        Debug.Log(">>>OnGameEntry");
        //加载游戏界面
        globalDispatcher.dispatchEvent(EventName.NewGame);
    }

    /// <summary>
    /// 初始化游戏
    /// </summary>
    void OnNewGame()
    {
        SingletonManager<MyAdManager>.Instance.ShowBanner(false);
        view = Singleton<UIManager>.Instance.ShowView<HomeView>(View.HomeView);
    }

    void OnDiamondChange(int count)
    {
        view.UpdateDiamond(count);
    }

    void OnBuySomething(string proId)
    {
        if (view != null)
        {
            // Only the no-ads product updates the view.
            if(proId == "com.helix.rush.bounce.noads")
            {
                view.BuyRemoveAds();
            }
        }
    }

    public void ClickStart()
    {
        globalDispatcher.dispatchEvent(EventName.StartGame);
    }

    public void ClickSkin()
    {
        globalDispatcher.dispatchEvent(EventName.ShowSkin);
    }

    public void ClickVideo()
    {
        SingletonManager<MyAdManager>.Instance.ShowRewardVideo(() =>
        {
            // Sets, rather than adds to, the charge count that OnBallCollider spends to survive a
            // collision.
            GameData.GetInstance().SetInt("aw_video_defend", GameConstants.REWARD_DEFEND);
            view.SetDefence();
        });
    }
}
