/*
 * Bestiary entry asset for one enemy: its ID comes from the asset name, its texts from key 29000
 * plus ID, and its kill count and reward flag are saved and restored as XML.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
public class MonsterBook : ScriptableObject {
	static Dictionary<MonsterBook,int> IDBook = new Dictionary<MonsterBook,int>();
	static int TextIDStart{get{return 29000;}}
	/// <summary>
	/// Parsed once per asset and cached: a name like "12_Slime" gives 12, and a name without an
	/// underscore must be a plain number.
	/// </summary>
	public int ID{
		get{
			if(!IDBook.ContainsKey(this)){
				if(name.Contains("_")){
					IDBook[this] = int.Parse(name.Split("_"[0])[0]);
				}else{
					IDBook[this] = int.Parse(name);
				}
			}
			return IDBook[this];
		}
	}

	Sprite _DisplayIcon;
	public string DisplayIconPath;
	public Sprite DisplayIcon{
		get{
			// Loads lazily from DisplayIconPath and falls back to the Error sprite; Unload drops
			// the cache so the next read loads again.
			if(_DisplayIcon == null){
				_DisplayIcon = Resources.Load<Sprite>(DisplayIconPath);
				if(_DisplayIcon == null){
					_DisplayIcon = Resources.Load<Sprite>("Error");
				}
			}
			return _DisplayIcon;
		}
	}

	public void Unload(){
		if(_DisplayIcon != null){
			_DisplayIcon = null;
		}
	}

	public EnemyUnit Monster;
	public Vector3 Offest;
	public float DisplayScale = 1f;
	public EnemyLevelType EnemyType;
	public int KillCount;
	[System.NonSerialized]
	public bool isGetReward;
	public int Badge = 10;
	public string MonsterName{
		get{return Language.GetText(TextIDStart + ID,"@",0);}
	}
	public string MonsterInfo{
		get{
			string r = string.Empty;
			r += RichText.Color(Language.GetText(10111),RichTextColor.orange)+"\n";
			r += Language.GetText(TextIDStart + ID,"@",2);
			return r;
		}
	}
	public string MonsterStateInfo{
		get{
			string r = RichText.Color(Language.GetText(10141),RichTextColor.orange)+"\n";
			string t = Language.GetText(TextIDStart + ID,"@",1);
			// Each comma in the stats text becomes a line break.
			string[] tl = t.Split(","[0]);
			string temp = string.Empty;
			foreach(string tx in tl){
				if(temp.Length > 0)temp += "\n";
				temp += tx;
			}
			return r + temp;
		}
	}
	public void OnLoad(){
		KillCount = 0;
		isGetReward = false;
	}
	public void GetReward(){
		isGetReward = true;
	}
	public bool isComplete{
		// Complete at 999 kills or more.
		get{return KillCount >= 999;}
	}
	public void LoadXML(XmlNode xml){
		KillCount = (int)NodeXml.GetNodeVal(xml,"kill");
		isGetReward = (bool)NodeXml.GetNodeVal(xml,"rwd");
	}
	public NodeXml XmlData(){
		NodeXml _id = new NodeXml("id",ID);
		NodeXml _kill = new NodeXml("kill",KillCount);
		NodeXml _getReward = new NodeXml("rwd",isGetReward?1:0);
		return new NodeXml("M",_id,_kill,_getReward);
	}
}
