/*
 * Startup component. Awake fixes the frame rate and debug logging, then initializes the constants
 * and managers in a fixed order. Start broadcasts GameEntry, copies the invincibility flag and
 * checks continuous login. Update broadcasts GameUpdate each frame and drives TimeManager, and
 * OnDestroy uninitializes four of the managers.
 */
using UnityEngine;

/// <summary>
/// 很多东西都是从这里开始的
/// </summary>
public class GameEntry : MonoBehaviour {

    public bool m_Wudi;         //测试无敌
    public bool m_OpenLog;
    public bool m_IsRelease;

    void Awake()
    {
        // Unity ignores targetFrameRate while vSync is on, so vSync is switched off first.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = GameConstants.TARGET_FRAME;
        GlobalRunningData.isDebug = AppUtil.GetDebugSwitch();

        // When debug is off, every Debug.Log call, including those in Ball, prints nothing.
        Debug.unityLogger.logEnabled = GlobalRunningData.isDebug;

        this.gameObject.GetComponent<FPSShower>().enabled = GlobalRunningData.isDebug;
        // This second assignment leaves FPSShower disabled whatever the debug flag is.
        this.gameObject.GetComponent<FPSShower>().enabled = false;

        // Forced to false here, so Start copies false into isWudi regardless of the inspector
        // value.
        m_Wudi                          =   false;

        // Runs before any of the managers below is initialized.
        GameConstants.Init();
        SingletonManager<AppsFlyerManager>.Instance.Initialize();
        SingletonManager<AchievementManager>.Instance.Initialize();
        LogicSign.Instance.Initialize();
        UIManager.Instance.Initialize();
        LevelManager.Instance.Initialize();
        SingletonManager<ObstacleManager>.Instance.Initialize();

        
        SingletonManager<MyAdManager>.Instance.Initialize();
        // Receives true when the debug switch is off.
        SingletonManager<MyAdManager>.Instance.Init(!GlobalRunningData.isDebug);
    }

    void Start()
    {
        EventSingleton<EventManager>.Instance.dispatchEvent(EventName.GameEntry);
        GlobalRunningData.isWudi = m_Wudi;




        SingletonManager<LoginManager>.Instance.CheckContinuousLogin();
    }

    void Update()
    {
        EventSingleton<EventManager>.Instance.dispatchEvent<float>(EventName.GameUpdate, Time.deltaTime);
        // Timers such as Ball's fireworks timer advance only through this per-frame call, with
        // both scaled and unscaled delta times.
        Singleton<TimeManager>.Instance.Update(Time.deltaTime, Time.unscaledDeltaTime);

    }

    /// <summary>
    /// 销毁
    /// </summary>
    void OnDestroy()
    {
        LogicSign.Instance.UnInitialize();
        UIManager.Instance.UnInitialize();
        LevelManager.Instance.UnInitialize();
        SingletonManager<ObstacleManager>.Instance.UnInitialize();
    }

    private void OnGUI()
    {
    }
}
