using UnityEngine;

/// <summary>
/// 我也是宝石
/// </summary>
public class Diamond : MonoBehaviour
{

    /// <summary>
    /// 初始化宝石，摆放位置
    /// </summary>
    /// <param name="par"></param>
    /// <param name="posY"></param>
    public void Init(Transform par, float posY)
    {
        // The diamond is reparented first, so posY is measured from the new parent.
        this.transform.SetParent(par);
        this.transform.SetLocalPosY(posY);
    }
}
