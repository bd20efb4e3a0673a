/*
 * Reuses GameObjects by keeping them in lists keyed by a type string. GetObject hands out the
 * first stored instance for a key, or instantiates the prefab at the given path when none is
 * stored, and RecycleObject appends an object to its key's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : SingletonManager<ObjectPool> {

    public ObjectPool()
    {
    }
    /// <summary>
    /// 当前对象池
    /// </summary>
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();


    public override void Initialize()
    {
    }


    public GameObject GetObject(string oType, string path)
    {
        GameObject obj = null;
        pool.TryGetValue(oType, out List<GameObject> objList);
        // A missing key and an emptied list both create a new instance, so callers must pass a
        // loadable path even when objects are pooled.
        if(objList == null || objList.Count <= 0)
        {
            GameObject objRes = ResourceManager.LoadPrefab(path,true);
            obj = GameObject.Instantiate(objRes);
        }
        else
        {
            // Taking index 0 returns the earliest recycled object.
            obj = objList[0];
            objList.RemoveAt(0);
            Debug.Log(">>>" + oType + ":" + objList.Count);
        }
        return obj;
    }


    public void RecycleObject(string oType,GameObject obj)
    {
        if(!pool.ContainsKey(oType))
        {
            // A key's list is created on the first recycle for that key.
            pool.Add(oType, new List<GameObject> { });
        }
        pool[oType].Add(obj);
        Debug.Log("当前钻石池剩余" + pool[oType].Count);
    }
}
