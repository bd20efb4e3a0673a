using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the views. Each view is made once, under the "Canvas" child named after its
/// layer, and is then only shown and hidden. Shown views get Update on every GameUpdate.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private Dictionary<View, UIBase> views = new Dictionary<View, UIBase>();
    private GameObject canvas;

    public override void Initialize()
    {
        EventSingleton<EventManager>.Instance.addEventListener<float>(EventName.GameUpdate, Update);
    }

    public T ShowView<T>(View view, object param = null) where T : UIBase, new()
    {
        UIBase ui;
        if (!views.TryGetValue(view, out ui))
        {
            ui = new T();
            ui.Root = Object.Instantiate(ResourceManager.LoadPrefab(ui.GetViewPath()));
            ui.Root.name = view.ToString();
            ui.Root.transform.SetParent(GetLayerTransform(ui.GetLayer()));
            ui.OnInit();
            views.Add(view, ui);
        }
        ui.Root.SetActive(true);
        ui.OnShow(param);
        return (T)ui;
    }

    public void HideView(View view)
    {
        views[view].Root.SetActive(false);
    }

    private void Update(float deltaTime)
    {
        // A copy, since an update may open a view that is not made yet.
        foreach (UIBase ui in new List<UIBase>(views.Values))
        {
            if (ui.Root.activeSelf)
            {
                ui.Update(deltaTime);
            }
        }
    }

    private Transform GetLayerTransform(Layer layer)
    {
        if (canvas == null)
        {
            // Made in Layer order, so a later layer is drawn over an earlier one.
            canvas = new GameObject("Canvas");
            for (Layer l = Layer.First; l <= Layer.Fourth; l++)
            {
                new GameObject(l.ToString()).transform.SetParent(canvas.transform);
            }
        }
        return canvas.transform.Find(layer.ToString());
    }
}
