/*
 * One reward cell in the mission detail pane, made of an icon and a count label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MissionReward : MonoBehaviour
{

    public Text Count;

    public Image Icon;


    public void SetAward(Sprite icon,string count)
    {

        Icon.sprite = icon;
        Count.text = count;
    }
}
