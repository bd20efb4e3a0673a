/// <summary>
/// Draw order of the views: a later layer lies over an earlier one.
/// </summary>
public enum Layer
{
    First,
    Second,
    Third,
    Fourth,
}
