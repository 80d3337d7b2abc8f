using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Polls each frame until the hero's chosen equipment slot has a non-zero LinkID, with the view
/// unlocked so the player can equip.
/// </summary>
public class UI_BeginnerGuideEvent_WaitEquipNotNull : UI_BeginnerGuideEvent {

    public EquipType equipType;
    public override bool ViewLock
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator Action()
    {
        int linkID = 0;
        while (true)
        {
            // Each slot type reads its own field; the loop ends on the first frame the value is
            // non-zero, or at once if the slot is already filled.
            switch(equipType)
            {
                case EquipType.weapon:
                    linkID = MainData.Hero.Equip_Weapon.LinkID;
                    break;
                case EquipType.helmet:
                    linkID = MainData.Hero.Equip_Helmet.LinkID;
                    break;
                case EquipType.armor:
                    linkID = MainData.Hero.Equip_Aromr.LinkID;
                    break;
            }
            if (linkID != 0)
            {
                break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Chooses which slot Action watches.
    /// </summary>
    public enum EquipType
    {
        weapon,
        armor,
        helmet,
    }
}
