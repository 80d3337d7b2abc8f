/*
 * Keeps a static list of gifts, each holding its rewards as code strings, and converts that list
 * to and from the save tree. Gifts enter from server arguments through GetGift or from saved XML
 * through LoadXml. Claiming a gift runs each reward's coroutine, drops the claimed names and
 * saves. Remove and GameGift.GetReward both save at once through MainData.SaveXml.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;

public class GiftBoxSystem : MonoBehaviour {
	
	public static List<GameGift> GiftList = new List<GameGift>();
	
	public static bool HasGift {
		get{
			return GiftList.Count > 0;
		}
	}
	
	void Start () {
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(10);
	}

	/// <summary>
	/// A gift with any unparseable reward code is logged and dropped whole, even when its other
	/// codes parsed.
	/// </summary>
	public static void GetGift(string who, string title, string contex, string rwd, string giftID){
		GameGift data = new GameGift(who, title, contex, rwd, giftID);
		if (!data.isErr){
			GiftList.Add(data);
		}else{
			Debug.Log("Errgift");
		}
	}
	public static bool HasPassGift(string passName){
		foreach (GameGift data in GiftList){
			foreach (string rwdName in data.Reward){
				MissionReward rwd = MissionReward.GetRewardByName(rwdName);
				// Compares exact types, so subclasses of MissionReward_GetGamePass are not
				// matched.
				if (rwd.GetType() == typeof(MissionReward_GetGamePass)){
					MissionReward_GetGamePass pass = (MissionReward_GetGamePass)rwd;
					if (pass.UnlockPackage == passName){
						return true;
					}
				}
			}
		}
		return false;
	}
	public static void Remove(GameGift gift){
		GiftList.Remove(gift);
		MainData.SaveXml();
	}

	public static NodeXml XmlData(){
		List<NodeXml> maills = new List<NodeXml>();
		foreach (GameGift gift in GiftList){
			maills.Add(gift.XmlData());
		}
		NodeXml ls = new NodeXml ("Ls", maills);
		
		return new NodeXml("GBox", ls);
	}
	
	public static void LoadXml(XmlNode xml){
		if (xml == null){
			return;
		}
		// Appends to GiftList rather than replacing it, so loading twice without Clear duplicates
		// the gifts.
		if (NodeXml.ContainsChild(xml, "Ls")){
			foreach (XmlNode node in NodeXml.GetNodes(xml, "Ls/Gift")){
				GiftList.Add(new GameGift(node));
			}
		}
	}
	
	public static void Clear(){
		GiftList.Clear();
	}
	
}

public class GameGift{
	public bool isErr;
	public string Who = string.Empty;
	public string Title = string.Empty;
	public string Context = string.Empty;
	public string Date = string.Empty;
	public string GID = string.Empty;
	public List<string> Reward = new List<string>();
	public List<MissionReward> DisplayReward = new List<MissionReward>();
	
	public GameGift(string who, string title, string context, string rwd, string giftID){
		Who = who;
		Title = title;
		Context = context;
		
		// Rewards arrive as one string split on ';', so "F_12,3;H_500" gives two codes. Each code
		// is checked with StrToReward; valid codes are kept and any failing code sets isErr.
		if (rwd != string.Empty){
			string[] allReward = rwd.Split(";"[0]);
			foreach (string r in allReward){
				MissionReward reward = MailBoxReward.StrToReward(r);
				if (reward != null){
					Reward.Add(r);
				}else{
					isErr = true;
				}
			}
		}
		GID = giftID;
	}
	
	public GameGift(XmlNode xml){
		Who = NodeXml.GetNodeVal(xml, "W");
		Title = NodeXml.GetNodeVal(xml, "T");
		Context = NodeXml.GetNodeVal(xml, "C");
		GID = NodeXml.GetNodeVal(xml, "GID");
		string rwds = NodeXml.GetNodeVal(xml, "R");
		
		// A gift saved with no rewards stores an empty string, which splits into one empty piece
		// that AddReward rejects.
		string[] allReward = rwds.Split(";"[0]);
		foreach (string r in allReward){
			AddReward(r);
		}
	}
	
	public IEnumerator GetReward(MonoBehaviour mono){
		List<string> del = new List<string>();
		DisplayReward.Clear();
		foreach (string i in Reward){
			MissionReward reward = null;
			reward = MissionReward.GetRewardByName(i);
			DisplayReward.Add(reward);
			
			yield return mono.StartCoroutine(reward.GetReward());
			del.Add(i);
		}
		// Claimed names are removed after the loop because the list cannot change while it is
		// being enumerated.
		foreach (string i in del){
			Reward.Remove(i);
		}
		
		MissionSystem.SystemUpdate();
		MainData.SaveXml();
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
		}catch(Exception e){
			Debug.Log(e);
			return false;
		}
	}
	
	public NodeXml XmlData(){
		string reward = string.Empty;
		foreach (string rwd in Reward){
			if (reward.Length > 0){
				reward += ";";
			}
			reward += rwd;
		}
		
		NodeXml who = new NodeXml("W", Who);
		NodeXml title = new NodeXml("T", Title);
		NodeXml context = new NodeXml("C", Context);
		NodeXml r = new NodeXml("R", reward);
		NodeXml GID = new NodeXml("GID", this.GID);
		return new NodeXml("Gift", who, title, context, r, GID);
	}
	
}
