/*
 * A lazily created singleton for each MonoBehaviour manager type. Instance finds or creates one
 * GameObject named GameManager, makes it persistent only when it creates it, and attaches T to it.
 * All SingletonManager types share that object, and Initialize and UnInitialize are empty virtual
 * hooks.
 */
using UnityEngine;

public class SingletonManager<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject singletonManager = GameObject.Find("GameManager");
                if (singletonManager == null)
                {
                    singletonManager = new GameObject();
                    DontDestroyOnLoad(singletonManager);
                    singletonManager.name = "GameManager";
                }
                _instance = singletonManager.GetComponent<T>();
                if (_instance == null)
                {
                    _instance = singletonManager.AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    public virtual void Initialize()
    {
       
    }

    public virtual void UnInitialize()
    {
       
    }
}
