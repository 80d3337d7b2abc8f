public class OnGameOver
{
    /// <summary>
    /// End-of-game hook, called when no ally is alive; it currently does nothing.
    /// </summary>
    public static void Main()
    {

    }
}
