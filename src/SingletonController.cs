/// <summary>
/// An EventSingleton that also gives subclasses EventManager.Instance as globalDispatcher.
/// </summary>
public class SingletonController<T>:EventSingleton<T>{
    protected EventManager globalDispatcher = EventManager.Instance;
}
