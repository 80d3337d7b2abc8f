/// <summary>
/// Records an item pickup in the battle statistics through StatisticsBattle.AddItem.
/// </summary>
public class OnBattleGetItem
{
    public static void Main(Data_Item getItem)
    {
        StatisticsBattle.AddItem(getItem);
    }
}
