/*
 * Lets a new player pick a name and create a server account, and enables the button only for an
 * acceptable name. Creating first checks local money and badges: if either is nonzero, the device
 * is reported through LockCheater and the first scene reloads; otherwise CreateAccontCoro sends
 * the request, waits behind UI_Wait and shows the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ServerRegistered : UI_View
{
    public Button EnterBtn;
    public InputField MailInputField;
    public InputField NameInputField;
    public UI_ServerTranscode TrancodeView;

    string currentName = string.Empty;
    /// <summary>
    /// The text is ignored; only the button state is checked again.
    /// </summary>
    public void TextUpdate(string update)
    {
        CheckBtn();
    }

    public void NameUpdate(string update)
    {
        NameInputField.text = update;
        currentName = update;
        CheckBtn();
    }

    /// <summary>
    /// Requires at least two characters that pass RegexUtilities.IsName and are not "NULL" in any
    /// case, so "null" is refused like "NULL", the text HeroG_Server sends for empty values.
    /// </summary>
    void CheckBtn()
    {
        string cs = currentName.ToUpper();
        EnterBtn.interactable = (currentName.Length >= 2 && RegexUtilities.IsName(currentName)
         && cs != "NULL");
    }

    public void CreateAccont()
    {
        // The inputs stay disabled on the lock path, since that path ends in a scene reload.
        MailInputField.interactable = EnterBtn.interactable = false;
        // 檢查金錢
        if (MainData.GetMoney() != 0 || MainData.GetBadge() != 0)
        {
            StartCoroutine(LockUser());
            return;
        }

        StartCoroutine(CreateAccontCoro());
    }

    IEnumerator LockUser()
    {
        ServerEvent lockuser = HeroG_Server.LockCheater(string.Empty, SystemInfo.deviceUniqueIdentifier);
        while (lockuser.isWait) yield return 0;
        Application.LoadLevel(0);
    }

    public void Btn_Transcode()
    {
        TrancodeView.DisplayAndSetBack(this);
    }

    IEnumerator CreateAccontCoro()
    {
        // The chosen name is stored before the request goes out.
        HeroG_Process.PlayerName = currentName;

        ServerEvent acc = HeroG_Server.CreateAccont();
        UI_Wait.Display();
        while (acc.isWait) yield return 0;
        yield return StartCoroutine(UI_Wait.Hide());

        if (acc.isOK)
        {
            UI_TopInfo.Display(Language.GetText(10146));
        }
        else
        {
            switch (acc.State)
            {
                case "TimeOut":
                    UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                    break;
                // Points the message's link at the store page for the running platform.
                case "A04":
                    if (Application.platform == RuntimePlatform.IPhonePlayer) UI_TopInfo.SetUrl(MainData.Url_HeroG_IosApp);
                    else UI_TopInfo.SetUrl(MainData.Url_HeroG_GoogleApp);

                    UI_TopInfo.Display(Language.GetText("Server_A04"));
                    break;
                default:
                    UI_TopInfo.Display(Language.GetText(10147) + acc.State);
                    break;
            }
        }

        while (UI_TopInfo.isDisplay) yield return 0;
        // Re-enabled only after the message is dismissed, whatever the outcome.
        MailInputField.interactable = EnterBtn.interactable = true;

        if (acc.isOK)
        {
            Hide();
        }
    }
}
