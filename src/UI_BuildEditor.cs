using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one building's currently selected shell. SelectBuilding loads the data, the arrow buttons
/// step through shells on Data_Building, and DrawShellData fills in the image, name, index and
/// description text.
/// </summary>
public class UI_BuildEditor : UI_View {

    public Image BuildingImage;
    public Text BuildingName;
    public Text BuildInfo;
    public Text IndexInfo;

    public UI_Slider Slider;

    /// <summary>
    /// Set only by SelectBuilding, which must run before the shell buttons or DrawShellData are
    /// used.
    /// </summary>
    private Data_Building selectBuilding;

    public void SelectBuilding(BuildingType type)
    {
        selectBuilding = BuildingSystem.GetBuildingData(type);
        DrawShellData();
    }

    public void Btn_NextShell()
    {
        selectBuilding.SelectNextShell();
        DrawShellData();
    }

    public void Btn_PevShell()
    {
        selectBuilding.SelectPevShell();
        DrawShellData();
    }

    public void DrawShellData()
    {
        var shel = selectBuilding.CurrentShell;
        BuildingImage.sprite = shel.BuildShell;
        BuildInfo.text = shel.InfoData + "\n" + RichText.Color(shel.FunctionData,RichTextColor.yellow);
        BuildingName.text = shel.NameData;
        // Grows the description box to its preferred height and passes that height to
        // Slider.LoadSubs.
        var size = BuildInfo.rectTransform.sizeDelta;
        size.y = BuildInfo.preferredHeight;
        BuildInfo.rectTransform.sizeDelta = size;

        Slider.LoadSubs(size.y);
        IndexInfo.text = selectBuilding.IndexInfo;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Drops the sprite reference while the view is hidden.
        BuildingImage.sprite = null;
    }
}
