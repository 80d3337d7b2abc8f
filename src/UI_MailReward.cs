/*
 * One reward cell in the mail detail pane, made of an icon and a count label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MailReward : MonoBehaviour
{

    public Text Count;

    public Image Icon;


    public void SetAward(Sprite icon,string count)
    {

        Icon.sprite = icon;
        Count.text = count;
    }
}
