/*
 * Badge icon for the mailbox, chosen when it is enabled: new mail takes priority over mail
 * carrying items, and with neither the image is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MailBoxUpdateTip : MonoBehaviour {

    public Sprite NewIcon;
    public Sprite ItemIcon;

    Image Img;

    void OnEnable()
    {
        Img = GetComponent<Image>();

        Img.enabled = true;
        if (MailBoxSystem.AnyMailIsNew)
        {
            Img.sprite = NewIcon;
        }
        else if (MailBoxSystem.AnyMailHasItem)
        {
            Img.sprite = ItemIcon;
        }
        else
        {
            Img.enabled = false;
        }
    }
}
