/*
 * Supplies a mail's sender, title and body either from localized text keyed by the asset name or
 * from three inline fields, and can deliver itself to the mailbox or check whether a mail with the
 * same text is already there.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomMail : ScriptableObject {
	public enum DataLoad{
		Multilingual,
		CostomField
	}

	/// <summary>
	/// Parses the text after the first "@" in the asset name, or the whole name if there is none. A
	/// failed parse leaves 0, so "Mail@5" yields 32005, while "Intro" or "a@b@3" yields 32000.
	/// </summary>
	public int KeyID{
		get{
			int resultKey;
			if (name.Contains("@")){
				int.TryParse(name.Split("@"[0])[1], out resultKey);
			}else{
				int.TryParse(name, out resultKey);
			}
			return resultKey + 32000;
		}
	}

	public DataLoad LoadBy;

	public string CustomField_Who;
	public string CustomField_Title;
	public string CustomField_Context;

	public string Who{
		get{
			if (LoadBy == DataLoad.Multilingual){
				return Language.GetText(KeyID, "@", 0);
			}else{
				return CustomField_Who;
			}
		}
	}
	public string Title{
		get{
			if (LoadBy == DataLoad.Multilingual){
				return Language.GetText(KeyID, "@", 1);
			}else{
				return CustomField_Title;
			}
		}
	}
	public string Context{
		get{
			if (LoadBy == DataLoad.Multilingual){
				return Language.GetText(KeyID, "@", 2);
			}else{
				return CustomField_Context;
			}
		}
	}

	public bool isVersionLog;
	public bool enable = true;
	public List<MissionReward> Rewards = new List<MissionReward>();

	public void GetMail(){
		MailBoxSystem.AddMail(this);
	}

	public bool isMailBosContainsThis(){
		// Compares text only, and checks just the visible list, not the overflow queue.
		foreach (GameMail mail in MailBoxSystem.MailList){
			if (mail.Who == Who && mail.Title == Title && mail.Context == Context){
				return true;
			}
		}
		return false;
	}
}
