/// <summary>
/// Records an equipment pickup, with its affix count and level, in the battle statistics.
/// </summary>
public class OnBattleGetEquip
{
    public static void Main(Data_Equip equip, int afxcnt, int afxlv)
    {
        StatisticsBattle.AddEquip(equip, afxcnt, afxlv);
    }
}
