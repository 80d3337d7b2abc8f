/*
 * Level-up popup: Set shows the technology name with a localized suffix and the info text for its
 * current Level, then shows the panel, and Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TechnologyLevelUp : MonoBehaviour {

    public Text Title;
    public Text Info;
	
    public void Set(Data_Technology tec)
    {
        Title.text = tec.Name + Language.GetText(10165);
        Info.text = tec.LevelInfo(tec.Level);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
