/// <summary>
/// Keys of UIManager's view table; each name also names its view's root object.
/// </summary>
public enum View
{
    HomeView,
    GameView,
    OverView,
    MarkView,
    SkinView,
}
