/*
 * Debug panel that picks an item antetype with a slider and shows its icon, name and stored count.
 * It can also overwrite that count, unlock every stage, wipe the save or grant missing troops.
 * OnEnable must run before the slider callbacks, because it fills IDLs, which itemID indexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMaster : UI_View {

    public Image ItemTexture;
    public Text ItemCount;
    public Text ItemName;
    public Text AddItemCount;
    public Slider IDSlider;
    int idtag=0;
    int itemCount = 0;
    System.Collections.Generic.List<int> IDLs;
    int itemID { get { return IDLs[idtag]; } }
    public void Start () {
	
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        IDSlider.minValue = 0f;
        IDLs = ItemSystem.GetAntetypeIdLs();
        // A slider range of 0 to Count-1 keeps idtag a valid IDLs index.
        IDSlider.maxValue = IDLs.Count - 1;
        UpdateDisplay();
    }

    public void OnItemIdChange(float id)
    {
        idtag = (int)id;
        UpdateDisplay();
    }
    public void OnItemCountChange(float id)
    {
        itemCount = (int)id;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {

        ItemTexture.sprite = ItemSystem.GetAntetype(itemID).DisplayIcon;
        ItemCount.text = ItemSystem.ItemCount(itemID) + "";
        ItemName.text = ItemSystem.GetAntetype(itemID).ItemName;
        AddItemCount.text = itemCount + "";
    }

    public void AddItem()
    {
        // Spends the entire stock before adding itemCount, so the stored count ends at the slider
        // value instead of growing.
        ItemSystem.CostItem(itemID, ItemSystem.ItemCount(itemID));
        ItemSystem.AddItem(itemID, itemCount);
        UpdateDisplay();
    }

    public void UnlockAllStage()
    {
        StageSystem.UnlockAllStage();
    }

    public void DelData()
    {
        MainData.DeleteXml();
        MainData.LoadLocalXml();

        // Resets the camera to x 0 and y 4.5 while keeping its z.
        StageCamera.main.transform.position = new Vector3(0, 4.5f, StageCamera.main.transform.position.z);
        BackPev();
    }

    public void GetAllArmy()
    {
        // Covers class IDs 2 to 13 inclusive, creating a troop only for IDs that no existing
        // instance uses.
        for (int i = 2; i <= 13; i++)
        {
            bool find = false;
            foreach (ArmyInstance instance in ArmySystem.InstanceLs)
            {
                if (instance.Base.UnitClassID == i)
                {
                    find = true;
                    break;
                }
            }
            if (find == false)
            {
                ArmySystem.CreateNewTroop(i);
            }
        }
    }
}
