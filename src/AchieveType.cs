/// <summary>
/// Values 0 to 6 are the "type" column of the skin sheet.
/// </summary>
public enum AchieveType
{
    CrossObstacle,
    GetScorePerLv,
    ReachLv,
    PlayInRow,
    PassLvWithoutDie,
    GetScoreWhole,
    CostDiamond,
}
