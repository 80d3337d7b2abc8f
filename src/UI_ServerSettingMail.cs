/*
 * Lets the player set a new mail. The button is enabled only for a valid address, and SendEmail
 * sends ChangeMail and waits behind UI_Wait. On success it stores the mail locally and returns to
 * the previous view; otherwise it shows a timeout, A23 or generic error message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ServerSettingMail : UI_View
{
    public Button EnterBtn;
    public InputField MailInputField;

    string currentMail = string.Empty;
    public void TextUpdate(string update)
    {
        currentMail = update;
        CheckBtn();
    }

    void CheckBtn()
    {
        EnterBtn.interactable = RegexUtilities.IsEmail(currentMail);
    }

    public void Btn_SendEmail()
    {
        StartCoroutine(SendEmail());
    }

    IEnumerator SendEmail()
    {
        ServerEvent se = HeroG_Server.ChangeMail(currentMail);
        UI_Wait.Display();
        while (se.isWait) yield return 0;
        yield return StartCoroutine(UI_Wait.Hide());
        if (se.isOK)
        {
            // Updated only after success, because ChangeMail sends the stored mail as the old one.
            HeroG_Process.HeroMail = currentMail;
            MissionSystem.SystemUpdate();
            UI_TopInfo.Display(Language.GetText("Server_MailOK"));
            while (UI_TopInfo.isDisplay) yield return 0;
            BackPev();
        }
        else
        {
            // isTimeOut stays true after expiry because State remains "TimeOut".
            if (se.isTimeOut)
            {
                UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
            }
            else if (se.State == "A23")
            {
                UI_TopInfo.Display(Language.GetText("Server_A23"));
            }
            else
            {
                UI_TopInfo.Display(Language.GetText(10210) + se.State);
            }
            while (UI_TopInfo.isDisplay) yield return 0;
        }
    }
}
