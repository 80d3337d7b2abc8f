/// <summary>
/// Lists four achievement categories: life, adventure, collection and hunting.
/// </summary>
public enum AchievementType
{
    Life,Adventure,Collect,Hunting
}
