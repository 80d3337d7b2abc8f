/// <summary>
/// Called when a boss dies; it runs GameRamdomShop_Home.Cast, ignoring which boss.
/// </summary>
public class OnBossDie
{
    public static void Main(EnemyUnit Boss)
    {
        GameRamdomShop_Home.Cast();
    }
}
