/// <summary>
/// String keys for named events; listeners and dispatchers meet only by equal strings, and each
/// value here repeats its constant's name.
/// </summary>
public static class EventName
{
    public const string GameEntry = "GameEntry";
    /// <summary>
    /// UIManager listens for this with an Action&lt;float&gt; that takes the frame's deltaTime and
    /// updates the shown views.
    /// </summary>
    public const string GameUpdate = "GameUpdate";
    public const string NewGame = "NewGame";
    public const string StartGame = "StartGame";
    public const string FingerTouch = "FingerTouch";
    public const string FinishGame = "FinishGame";
    public const string BallDead = "BallDead";
    public const string BallCollider = "BallCollider";
    public const string ContinueGame = "ContinueGame";
    public const string EatDiamond = "EatDiamond";
    public const string EndSlow = "EndSlow";
    public const string TransSuperBall = "TransSuperBall";
    public const string DiamondChange = "DiamondChange";
    public const string ChangeSkin = "ChangeSkin";
    public const string ShowSkin = "ShowSkin";
    public const string UnLockNewAchieve = "UnLockNewAchieve";
    public const string BuySomething = "BuySomething";
    public const string PlaySound = "PlaySound";
    public const string PlayDisposeSound = "PlayDisposeSound";
    public const string PlayOneSound = "PlayOneSound";
}
