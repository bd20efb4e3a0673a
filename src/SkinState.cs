/// <summary>
/// A skin's state; Using is 0, Selectable 1 and Locked 2.
/// </summary>
public enum SkinState
{
    Using,
    Selectable,
    Locked,
}
