/*
 * One row in the mailbox list: shows title and sender, tints unread mail yellow, shows an icon
 * when the mail has rewards, and on press asks the owning UI_MailBox to display its mail.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MailBoxListBtn:MonoBehaviour
{
    public Text MailName;
    public Text WhoName;
    public GameMail Mail;
    public Image ItemIcon;

    public Color SelectColor;
    public Color UnSelectColor;

    Image img { get { return GetComponent<Image>(); } }

    UI_MailBox main;

    public void SetMission(UI_MailBox parent , GameMail mail)
    {
        Mail = mail;
        main = parent;

        MailName.text = Mail.Title;
        WhoName.text = Mail.Who;
        Text txt = WhoName;
        Color c = mail.isRead ? Color.white : Color.yellow;;
        MailName.color = c;
        txt.color = c;
        ItemIcon.enabled = mail.Reward.Count > 0;
        img.color = parent.CurrentMail == mail ? SelectColor : UnSelectColor;
    }


    /// <summary>
    /// Clears the highlight on every active row before highlighting this one. DisplayMail then
    /// calls SetMission on this row again, which keeps the highlight because CurrentMail now
    /// matches.
    /// </summary>
    public void BtnDown()
    {
        foreach (UI_MailBoxListBtn mBtn in GameObject.FindObjectsOfType<UI_MailBoxListBtn>())
        {
            mBtn.img.color = mBtn.UnSelectColor;
        }
        img.color = SelectColor;
        main.DisplayMail(Mail, this);
    }
}
