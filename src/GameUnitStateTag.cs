/// <summary>
/// 怪物狀態列舉
/// </summary>
public enum GameUnitStateTag
{
    /// <summary>
    /// Explicit values fix each state's integer; None, at 0, is the default.
    /// </summary>
    None = 0,Kindle=1,Poison=2,Freeze=3,Stun=4,Chain=5,Sunder=6,IceSlow=7,MubSlow=8,
    Weak=9,DarkMiss=10
}
