/*
 * Static multipliers for the player and their units, copied from the hero's stats by LoadValue;
 * the find rates default to 1.0 until it runs.
 */
using UnityEngine;

public class PlayerValue : MonoBehaviour {

    public static float MPr;
    public static float CDr_Troops;
    public static float AddUnitAtk;
    public static float AddUnitDef;
    public static float AddUnitHps;

    public static void LoadValue()
    {
        // Each value is a snapshot, so later changes to the hero need another LoadValue call.
        GoldFind = MainData.Hero.GetGF();
        ItemFind = MainData.Hero.GetIF();
        EquipFind = MainData.Hero.GetEF();
        MPr = MainData.Hero.GetMpr();
        CDr_Troops = MainData.Hero.GetTroopCDr();
        AddUnitAtk = MainData.Hero.GetUntAtk();
        AddUnitDef = MainData.Hero.GetUntDef();
        AddUnitHps = MainData.Hero.GetUntHps();

    }
    public static float GoldFind =1.0f;
    public static float ItemFind = 1.0f;
    public static float EquipFind = 1.0f;
	public static void Clear () {
	
	}
}
