/// <summary>
/// Phase of a round; members take the values 0, 1 and 2 in order.
/// </summary>
public enum GameState
{
    TOBEGIN,
    RUN,
    OVER,
}
