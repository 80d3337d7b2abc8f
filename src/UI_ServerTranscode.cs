/*
 * Account transfer form. Each input change updates the stored mail and code, and Enter becomes
 * clickable only with a valid email and a code of exactly 9 characters. SendTranscodeCoro relinks,
 * shows the wait screen, polls the server event until done, then either saves, shows a message,
 * logs in and hides, or shows an error chosen by the returned state.
 */
using P31RestKit;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 移轉機碼UI : UI_View
/// </summary>
public class UI_ServerTranscode : UI_View
{
	public InputField Input_Trans, Input_Mail;
	public UI_ServerSelectMode_Login Login;
	public Button EnterBtn;

	string Data_Trans = string.Empty, Data_Mail = string.Empty;

	public void InputUpdate_Mail(string data)
	{
		Data_Mail = data;
		CheckBtn();
	}
	public void InputUpdate_Trans(string data)
	{
		// Input longer than 9 characters is reverted to the last accepted value, so the code never
		// exceeds 9.
		if (data.Length > 9) {
			Input_Trans.text = Data_Trans;
		} else {
			Data_Trans = data;
		}
		CheckBtn();
	}
	void CheckBtn()
	{
		bool MailEnable = RegexUtilities.IsEmail(Data_Mail);
		bool TransEnable = Data_Trans.Length == 9;
		EnterBtn.interactable = MailEnable && TransEnable;
	}

	/// <summary>
	/// 寄出
	/// </summary>
	public void Btn_SendTranscode()
	{
		StartCoroutine(SendTranscodeCoro());
	}
	IEnumerator SendTranscodeCoro()
	{
		HeroG_Server.Relink();
		yield return 0;

		UI_Wait.Display();
		// The request reads the input fields' text directly, not the Data_ copies.
		ServerEvent SetTransfre = HeroG_Server.SendTransfreCode(Input_Trans.text, Input_Mail.text);
		while (SetTransfre.isWait) {
			yield return 0;
		}
		yield return StartCoroutine(UI_Wait.Hide());

		if (SetTransfre.isOK) {
			yield return 0;
			GC.Collect();
			yield return 0;
			UI_TopInfo.Display(Language.GetText("Server_TrsOK"));
			yield return 0;

			MainData.SaveXml();
			// Waits for the message to be dismissed before logging in.
			while (UI_TopInfo.isDisplay) {
				yield return 0;
			}

			yield return StartCoroutine(Login.ServerLogin(this));

			UI_Wait.Display();
			yield return StartCoroutine(UI_Wait.Hide());

			Hide();

		} else {
			// In the editor, the state text is left off the generic error message.
			string rq = Application.isEditor ? string.Empty : SetTransfre.State;

			switch (SetTransfre.State) {
				case "TimeOut":
					UI_TopInfo.Display(Language.GetText("Server_TimeOut"));
					break;
				case "F13":
					UI_TopInfo.Display(Language.GetText("Server_F13"));
					break;
				default:
					UI_TopInfo.Display(Language.GetText("Server_TrsErr") + rq);
					break;
			}
			while (UI_TopInfo.isDisplay) {
				yield return 0;
			}
		}

	}
}
