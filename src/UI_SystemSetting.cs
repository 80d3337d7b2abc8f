/*
 * Runs the system settings panel: the version text, an exit confirmation, an advanced settings
 * panel, a transfer code and links to outside pages. On enable it shows either the request button
 * or the code field, depending on whether HeroG_Server.Data_TransfreCode is empty. Requesting a
 * code logs in if needed, uploads data and then fetches the code, each step behind the UI_Wait
 * overlay. On success it redraws the field, and on failure it shows the error through UI_TopInfo.
 * Exiting saves locally, uploads when logged in, and then quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_SystemSetting : UI_View
{
    public GameObject ExitCheck;
    public GameObject AdvancedSettings;
    public Button TransfreCode_Btn;
    public InputField TransfreCode_Field;
    public UI_ServerSelectMode_Login LoginProcess;
    public Text VersionTxt;
    public GameObject ExitButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        DrawTransfreCode();

        // The request button can be pressed only while HeroG_Server.isReallyMail is true.
        TransfreCode_Btn.interactable = HeroG_Server.isReallyMail;
        VersionTxt.text = "Ver" + Application.version;
        // The exit button is hidden on iPhone players.
        ExitButton.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);
    }

    private void DrawTransfreCode()
    {
        // Only one of the two is active: an empty code shows the button, and any other value shows
        // the field.
        TransfreCode_Btn.gameObject.SetActive(HeroG_Server.Data_TransfreCode == string.Empty);
        TransfreCode_Field.gameObject.SetActive(HeroG_Server.Data_TransfreCode != string.Empty);
        TransfreCode_Field.text = HeroG_Server.Data_TransfreCode;
    }

    public void Btn_AdvancedSettingsDisplay(bool display)
    {
        AdvancedSettings.SetActive(display);
        // Settings are saved each time the advanced panel is opened or closed.
        GameSetting.Save();
    }

	public void BtnOpenExitCheck()
	{
		ExitCheck.SetActive(true);
	}

	public void BtnCloseExitCheck()
	{
		ExitCheck.SetActive(false);
	}

    public void Btn_GetTransCode()
    {
        StartCoroutine(GetTransCodeCoro());
    }

    public void BtnExitGame()
    {
        StartCoroutine(ExitGameCoro());
    }

    IEnumerator ExitGameCoro()
    {
        ExitCheck.SetActive(false);
        UI_Wait.Display();

        // Polls once per frame until MainData.isDataSaving clears, before uploading or quitting.
        MainData.SaveXml();

        while(MainData.isDataSaving)
        {
            yield return 0;
        }

        // The upload runs only when logged in, and its result is not checked before quitting.
        if (HeroG_Server.isLogin)
        {
            ServerEvent upload = HeroG_Server.UploadData();

            while(upload.isWait)
            {
                yield return 0;
            }
        }

        yield return StartCoroutine(UI_Wait.Hide());
        Application.Quit();
    }

    IEnumerator GetTransCodeCoro()
    {
        // LoginAsk may leave the player logged out, so login is checked again below, and nothing
        // more happens if it still fails.
        if (!HeroG_Server.isLogin)
        {
            yield return StartCoroutine(LoginProcess.LoginAsk(this));
        }

        if (HeroG_Server.isLogin)
        {
            // Data is uploaded first, and a code is requested only if the upload succeeds.
            ServerEvent upload = HeroG_Server.UploadData();
            UI_Wait.Display();

            while (upload.isWait)
            {
                yield return 0;
            }

            yield return StartCoroutine(UI_Wait.Hide());

            if (upload.isOK)
            {
                ServerEvent GetTcv = HeroG_Server.GetTransfreCode();
                UI_Wait.Display();

                while (GetTcv.isWait)
                {
                    yield return 0;
                }

                yield return StartCoroutine(UI_Wait.Hide());

                if (GetTcv.isOK)
                {
                    // Waits one frame before redrawing the field with the new code.
                    yield return 0;
                    DrawTransfreCode();
                }
                else
                {
                    UI_TopInfo.Display("Err:" + GetTcv.State);

                    // Waits until the message closes, so a caller that yields on this coroutine
                    // resumes only after that.
                    while (UI_TopInfo.isDisplay)
                    {
                        yield return 0;
                    }
                }
            }
            else
            {
                // A timeout shows localized text, and other failures show the raw State.
                if (upload.isTimeOut)
                {
                    UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
                }
                else
                {
                    UI_TopInfo.Display("Err:" + upload.State);
                }

                while (UI_TopInfo.isDisplay)
                {
                    yield return 0;
                }
            }
        }
    }
    /// <summary>
    /// 當輸入轉移碼時
    /// </summary>
    public void Input_TranscodeInsert(string text)
    {
        // Any edit is replaced by the stored code, so the field keeps showing the server value.
        TransfreCode_Field.text = HeroG_Server.Data_TransfreCode;
    }

	public void Btn_GoToFB()
	{
		Sound.Play ("UiIn");

		// Picks the mobile or desktop address from ViewTouch.isMobile, after a UI sound.
		if (ViewTouch.isMobile)
			Application.OpenURL ("https://m.social.example/studio-page");
		else
			Application.OpenURL ("https://www.social.example/studio-page");

	}

    public void Btn_GoToBahamut()
    {
        // Makes the same mobile or desktop choice as Btn_GoToFB, for a forum board.
        if (ViewTouch.isMobile)
            Application.OpenURL("http://m.forum.example/board?id=1&nl=1");
        else
            Application.OpenURL("http://forum.example/board?id=1&sub=0");
    }

}
