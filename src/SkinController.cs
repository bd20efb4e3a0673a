/*
 * Opens the skin screen on ShowSkin and keeps the returned view, so UnLockNewAchieve events can
 * update that view's items. Before the screen is first opened, unlocks update no view. Initialize
 * also loads SkinModel.
 */
using UnityEngine;

public class SkinController : SingletonController<SkinController>
{
    private SkinModel skinModel;
    private SkinView view;

    public override void Initialize()
    {
        base.Initialize();
        globalDispatcher.addEventListener(EventName.ShowSkin, OnShowSkin);
        globalDispatcher.addEventListener<string>(EventName.UnLockNewAchieve, OnUnLockNewAchieve);


        skinModel = Singleton<SkinModel>.Instance;
        skinModel.Init();
    }

    public override void UnInitialize()
    {
        base.UnInitialize();
    }

    /// <summary>
    /// Saves the texture id under gd_cur_use_skin_id, which is a different key from the skin entry
    /// id that SkinView stores under gd_cur_use_skin. It then broadcasts ChangeSkin with the
    /// texture id.
    /// </summary>
    public void ApplyUseSkin(string skinId)
    {
        GameData.GetInstance().SetString("gd_cur_use_skin_id",skinId);
        globalDispatcher.dispatchEvent(EventName.ChangeSkin,skinId);
    }

    private void OnShowSkin()
    {
        view = Singleton<UIManager>.Instance.ShowView<SkinView>(View.SkinView);
    }

    private void OnUnLockNewAchieve(string id)
    {
        if (view!=null)
        {
            view.UnLockNewAchieve(id);
        }
    }
}
