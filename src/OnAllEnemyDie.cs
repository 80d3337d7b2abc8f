/// <summary>
/// Called by OnEnemyDie when no enemies remain; its body is empty.
/// </summary>
public class OnAllEnemyDie
{
    public static void Main()
    {

    }
}
