/// <summary>
/// Lists the two stage game modes: hunting and expedition.
/// </summary>
public enum StageGameMode
{
    Hunting, Expedition
}
