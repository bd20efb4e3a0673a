/// <summary>
/// ONE to SIX index the copy counts {1, 2, 3, 4, 6}; NONE is outside that range.
/// </summary>
public enum PARTS
{
    ONE,
    TWO,
    THREE,
    FOUR,
    SIX,
    NONE,
}
