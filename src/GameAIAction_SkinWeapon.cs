/*
 * Re-equips the AI's paper-doll weapons. Slot 1 feeds the left weapon and slot 2 feeds the right,
 * each only when its flag is set.
 */
using UnityEngine;

public class GameAIAction_SkinWeapon : GameAIAction {
    public bool Set01 = true;
    public PaperDollFitting Weapon01;
    public bool Set02 = false;
    public PaperDollFitting Weapon02;
    public bool DoFace = true;


    protected override void Action(GameAI ai, float time)
    {
        // AIs without a UnitSkin are left untouched.
        UnitSkin skin = ai.GetComponent<UnitSkin>();
        if(skin != null){
            if(Set01) {
                skin.Skin_WeaponL = Weapon01;
            }

            if(Set02) {
                skin.Skin_WeaponR = Weapon02;
            }

            // Runs even when neither flag is set, which reapplies the current equipment.
            skin.SetEquip();
        }
    }
}
