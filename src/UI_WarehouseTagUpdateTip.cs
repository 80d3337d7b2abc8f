/*
 * Shows its Image only while the new-item flag chosen by Type is set, checked on enable and
 * whenever UpdateState is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WarehouseTagUpdateTip : MonoBehaviour
{
    public int Type = 1;


    void OnEnable()
    {   
        UpdateState();
        
    }

    public void UpdateState()
    {
        bool isActive = false;
        // Types 1 to 5 pick weapons, armor, adornments, normal items or quests; any other value
        // hides the image.
        switch (Type)
        {
            case 1: isActive = EquipSystem.AnyWeaponsIsNew; break;
            case 2: isActive = EquipSystem.AnyArmorIsNew; break;
            case 3: isActive = EquipSystem.AnyAdormentIsNew; break;
            case 4: isActive = ItemSystem.AnyNormalItemIsNew; break;
            case 5: isActive = ItemSystem.AnyQuestIsNew; break;

        }

        GetComponent<Image>().enabled = isActive;
    }
}
