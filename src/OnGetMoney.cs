/*
 * Adds a collected coin's value to the battle statistics; Coin calls it on pickup.
 */
using UnityEngine;

public class OnGetMoney
{
    public static void Main(int number)
    {
        StatisticsBattle.AddMoney(number);
    }
}
