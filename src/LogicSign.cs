/*
 * Starts and stops the five screen controllers together. Initialize runs the base setup first and
 * then each controller in a fixed order, and UnInitialize tears them down in that same order.
 */
using UnityEngine;

public class LogicSign : Singleton<LogicSign>
{
    public override void Initialize()
    {
        base.Initialize();
        EventSingleton<HomeController>.Instance.Initialize();
        EventSingleton<GameController>.Instance.Initialize();
        EventSingleton<OverController>.Instance.Initialize();
        EventSingleton<MarkController>.Instance.Initialize();
        // SkinController's setup also loads SkinModel, which takes AchievementManager's achieved
        // list.
        EventSingleton<SkinController>.Instance.Initialize();
    }

    public override void UnInitialize()
    {
        base.UnInitialize();
        EventSingleton<HomeController>.Instance.UnInitialize();
        EventSingleton<GameController>.Instance.UnInitialize();
        EventSingleton<OverController>.Instance.UnInitialize();
        EventSingleton<MarkController>.Instance.UnInitialize();
        EventSingleton<SkinController>.Instance.UnInitialize();
    }
}
