/*
 * Holds the mailbox as static state: up to MaxMail visible mails, an overflow queue, and the
 * KeyIDs of system mails already delivered. Mails arrive from server arguments, from CustomMail
 * assets or from an XML string, and every route ends in the private AddMail(GameMail), which
 * queues the mail when the list is full. Removing a mail promotes one from the queue and saves.
 * XmlData and LoadXml round-trip all three collections. GetVersionLog reads the instance set in
 * Awake and the CustomMails array that Data_LoadFidles fills.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;

public class MailBoxSystem : MonoBehaviour {

	public static List<GameMail> MailList = new List<GameMail>();
	public static Queue<GameMail> Mail_Full = new Queue<GameMail>();
	/// <summary>
	/// KeyIDs of CustomMail assets already delivered, so each one is sent at most once across
	/// saves.
	/// </summary>
	public static List<int> SystemMailReaded = new List<int>();
	public static int MaxMail = 40;

	public CustomMail[] CustomMails;
	
	static MailBoxSystem main;

	public CustomMail mail;
	
	// Use this for initialization
	void Awake () {
		main = this;
	}

	public static bool AnyMailIsNew{
		get{
			foreach (GameMail mail in MailList){
				if (!mail.isRead){
					return true;
				}
			}
			return false;
		}
	}
	public static bool AnyMailHasItem{
		get{
			foreach (GameMail mail in MailList){
				if (mail.Reward.Count > 0){
					return true;
				}
			}
			return false;
		}
	}
	public static void Server_GetMAIL(string who, string title, string contex, string rwd, string date){
		GameMail data = new GameMail(who, title, contex, rwd, date);
		// A mail with any unparseable reward code is logged and dropped whole.
		if (!data.isErrMail){
		    AddMail(data);
		}else{
			Debug.Log("Errmail");
		}
	}

	public static void AddMail(CustomMail customMail){
		GameMail data = new GameMail(customMail.Who, customMail.Title, customMail.Context);
		foreach (MissionReward rwd in customMail.Rewards){
			// Asset rewards are stored as "@" plus the asset name and resolved later through
			// MissionReward.GetRewardByName.
			data.AddReward("@" + rwd.name);
		}
		AddMail(data);
	}

	public static void AddMail(string data){
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (data);
		GameMail datan = new GameMail(xmlDoc.SelectSingleNode("Mail"));

		// Drops the oldest visible mail first, so a full box of 40 goes to 39 and the new mail
		// lands in MailList instead of the overflow queue.
		if (MailList.Count >= MaxMail){
			MailList.Remove(MailList[0]);
		}

		AddMail(datan);
	}
	static void AddMail(GameMail mail){
		if (MailList.Count >= MaxMail){
			Mail_Full.Enqueue(mail);
		}else{
			MailList.Add(mail);
		}
	}
	public static void Remove(GameMail mail){
		MailList.Remove(mail);
		// Promotes one queued mail per removal, in arrival order.
		if (MailList.Count < MaxMail && Mail_Full.Count > 0){
			MailList.Add(Mail_Full.Dequeue());
		}
		MainData.SaveXml();
	}

	public static void SystemUpdate(){
		//VersionLog
		GetVersionLog();
	}
	public static void GetVersionLog(){
		foreach (CustomMail mail in main.CustomMails){
			// The KeyID is recorded on delivery, so deleting the mail does not bring it back on
			// the next update.
			if (mail.isVersionLog && mail.enable && !SystemMailReaded.Contains(mail.KeyID)){
				AddMail(mail);
				SystemMailReaded.Add(mail.KeyID);
			}
		}
	}

	public static void GetSystemMail(CustomMail mail){
		if (!SystemMailReaded.Contains(mail.KeyID)){
			AddMail(mail);
			SystemMailReaded.Add(mail.KeyID);
		}
	}	

	public static NodeXml XmlData(){
		//Mail
		List<NodeXml> maills = new List<NodeXml>();
		foreach (GameMail mail in MailList){
			maills.Add(mail.XmlData());
		}
		//Mail Full
		List<NodeXml> mailfull = new List<NodeXml>();
		foreach (GameMail mail in Mail_Full){
			mailfull.Add(mail.XmlData());
		}
		//combine
		string log = string.Empty;
		// Saved as a comma list such as "32001,32005".
		foreach (int i in SystemMailReaded){
			if (log != string.Empty){
				log += ",";
			}
			log += i;
		}
		NodeXml SysLog = new NodeXml("SysLog", log);
		NodeXml ls = new NodeXml ("Mails", maills);
		NodeXml full = new NodeXml ("Mailfull", mailfull);
		
		return new NodeXml("MailSys", ls, full, SysLog);
	}

	public static void LoadXml(XmlNode xml){
			//Mail

			foreach (XmlNode node in NodeXml.GetNodes(xml, "Mails/Mail")){
				// Appends without clearing, so loading twice without Clear duplicates entries.
				MailList.Add(new GameMail(node));
			}
			
			//Mail Full
			
			foreach (XmlNode node in NodeXml.GetNodes(xml, "Mailfull/Mail")){
				Mail_Full.Enqueue(new GameMail(node));
			}
			string log = NodeXml.GetNodeVal(xml, "SysLog");
			// An empty log splits into one empty piece, which TryParse rejects, so nothing is
			// added.
			string[] split = log.Split(","[0]);
			foreach (string s in split){
				int val;
				if (int.TryParse(s, out val)){
					SystemMailReaded.Add(val);
			}
		}
	}
	
	public static void Clear(){
		MailList.Clear();
		Mail_Full.Clear();
		SystemMailReaded.Clear();
	}

	public static void Data_LoadFidles(){
		MailBoxSystem system = GameObject.FindObjectOfType<MailBoxSystem>();
		system.CustomMails = Resources.LoadAll<CustomMail>("GameData/CustomMail");
	}
}

public class GameMail{
	public string Who;
	public string Title;
	public string Context;
	public string Date;
	public bool isRead;
	public bool isErrMail;
	public List<string> Reward = new List<string>();
	public List<MissionReward> DisplayReward = new List<MissionReward>();

	public GameMail(string who, string title, string context){
		Who = who;
		Title = title;
		Context = context;
		// Stamps local time as year-month-day hour:minute, without zero padding.
		GetDate();
	}

	public GameMail(string who, string title, string context, string rwd, string date){
		Who = who;
		Title = title;
		Context = context;

		// Each ';'-separated code is checked with StrToReward; valid codes are kept and any
		// failure sets isErrMail.
		if (rwd != string.Empty){
			string[] allReward = rwd.Split(";"[0]);
			foreach (string r in allReward){
				MissionReward reward = MailBoxReward.StrToReward(r);
				if (reward != null){
					Reward.Add(r);
				}else{
					isErrMail = true;
				}
			}
		}
		Date = date;
	}

	public GameMail(XmlNode xml){
		Who = NodeXml.GetNodeVal(xml, "Who");
		Title = NodeXml.GetNodeVal(xml, "Title");
		Context = NodeXml.GetNodeVal(xml, "Context");
		Date = NodeXml.GetNodeVal(xml, "Date");
		string rwds = NodeXml.GetNodeVal(xml, "Reward");

		string[] allReward = rwds.Split(";"[0]);
		foreach (string r in allReward){
			AddReward(r);
		}
		int _Read = NodeXml.GetNodeVal(xml, "Read");
		isRead = _Read == 1;
	}

	public bool isGetRewardRequireONLINE{
		get{
			foreach (string i in Reward){
				MissionReward reward = MissionReward.GetRewardByName(i);
				// Names that no longer resolve are skipped rather than counted as online.
				if (reward == null){
					continue;
				}
				if (reward.isOnlineMode){
					return true;
				}
			}
			return false;
		}
	}

	public IEnumerator GetReward(MonoBehaviour mono){
		List<string> del = new List<string>();
		DisplayReward.Clear();
		// Runs each reward's coroutine to completion, in order, before starting the next, and
		// records each reward in DisplayReward. Names are removed only after the loop; then
		// missions update and the game saves.
		foreach (string i in Reward){
			MissionReward reward = null;
			reward = MissionReward.GetRewardByName(i);

			DisplayReward.Add(reward);
			
			yield return mono.StartCoroutine(reward.GetReward());
			del.Add(i);
		}
		foreach (string i in del){
			Reward.Remove(i);
		}

		MissionSystem.SystemUpdate();
		MainData.SaveXml();
	}

	public void ReadMail(){
		isRead = true;
	}

	//add reward to save data
	public bool AddReward(string reward){
		if (reward == string.Empty){
			return false;
		}

		try{
			MissionReward r = MissionReward.GetRewardByName(reward);
			if (r != null){
				Reward.Add(reward);
			}
			return r != null;
		}catch{
			// Any exception from the lookup is swallowed and reported as false.
			return false;
		}
	}

	void GetDate(){
		DateTime date = System.DateTime.Now;
		Date = date.Year + "-" + date.Month + "-" + date.Day + " " + date.Hour + ":" + date.Minute;
	}

	public NodeXml XmlData(){
		string reward = string.Empty;
		foreach (string rwd in Reward){
			if (reward.Length > 0){
				reward += ";";
			}
			reward += rwd;
		}
		
		NodeXml who = new NodeXml("Who", Who);
		NodeXml title = new NodeXml("Title", Title);
		NodeXml context = new NodeXml("Context", Context);
		NodeXml r = new NodeXml("Reward", reward);
		NodeXml read = new NodeXml("Read", isRead?1:0);
		NodeXml date = new NodeXml("Date", Date);
		return new NodeXml("Mail", who, title, context, r, read, date);
	}
	
}
