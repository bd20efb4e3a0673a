/*
 * Hands out and takes back diamond objects through ObjectPool under the "Diamond" key. CreateObjs
 * fetches an object with the prefab path and activates it; RecycleObs hides it and returns it
 * under the same key.
 */
using UnityEngine;

/// <summary>
/// 宝石管理
/// </summary>
public class DiamondManager : SingletonManager<DiamondManager>
{
    private const string DIAMOND    =   "Diamond";

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void UnInitialize()
    {
        base.UnInitialize();
    }

    /// <summary>
    /// 创建宝石
    /// </summary>
    public GameObject CreateObjs()
    {
        GameObject go = ObjectPool.Instance.GetObject(DIAMOND, "Prefab/Obstacle/Diamond");
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 回收宝石
    /// </summary>
    /// <param name="obj"></param>
    public void RecycleObs(GameObject obj)
    {
        // Hidden before being pooled, so an idle diamond stays invisible until CreateObjs
        // reactivates it.
        obj.SetActive(false);
        ObjectPool.Instance.RecycleObject(DIAMOND, obj);
    }
}
