using UnityEngine;

/// <summary>
/// A screen. UIManager makes Root from the prefab at GetViewPath() under the GetLayer() layer.
/// </summary>
public abstract class UIBase
{
    public GameObject Root;

    public virtual void OnInit() { }
    public virtual void OnShow(object param = null) { }
    public virtual void Update(float deltaTime) { }

    public abstract string GetViewPath();
    public abstract Layer GetLayer();
}
