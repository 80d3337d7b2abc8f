/*
 * Holds one technology's definition and its player progress. It builds texts from a key of 13000
 * plus ID, loads the icon on first use, and keeps the per-level requirement list and the current
 * level and experience. ExpGrow adds scaled experience and spends items, and LevelUp advances once
 * experience reaches the next level's demand. Level and Exp are each stored as two scaled parts
 * and go to and from XML nodes. NextLevelData, MaxExp and ExpSurplus read LevelList[Level], so
 * these and ExpGrow and LevelUp need isMaxLevel to be false first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Data_Technology : ScriptableObject {
	public int ID;
	public string ServerEventID;
	public bool enabled = true;

	public Data_Technology()
	{
	}

	//科技名稱
	private int NameKey{
		get{
			return 13000+ID;
		}
	}
	public string Name{
		get{
			return Language.GetText(NameKey, "@", 0);
		}
	}
	public string Info{
		get{
			return Language.GetText(NameKey, "@", 1);
		}
	}
	/// <summary>
	/// All texts share one key. Entry 0 is the name, 1 the description, and lv+1 the text for level
	/// lv, so ID 501 at level 2 reads entry 3 of key 13501. Levels outside 1..LevelList.Count give
	/// an error string instead.
	/// </summary>
	public string LevelInfo(int lv){
		if( lv<1 || lv>LevelList.Count ){
			return "Tec:"+ID+"(LevelError)";
		}
		return Language.GetText(NameKey, "@", lv+1);
	}


	/// <summary>
	/// Take three levels, Level 2 and DisplayAllInfo true: the result is a Next line for level 3,
	/// then Lv1 and Lv2 lines, a blank line, then Info. With DisplayAllInfo false only the current
	/// level's line is kept, and at Level 0 only Next and Info appear.
	/// </summary>
	public string TecInfo {
		get {
			string B_Info = string.Empty;
			if( !isMaxLevel ){
				B_Info = "Next:"+LevelInfo(Level+1) + "\n";
			}
			if( DisplayAllInfo ){
				for( int i = 0 ; i<Level ; i++ ){
					int lv = i+1;
					B_Info = B_Info + "Lv"+lv+":"+LevelInfo(lv)+"\n";
				}
			}else{
				if( Level>0 ){
					B_Info = B_Info + "Lv"+Level+":"+LevelInfo(Level)+"\n";
				}
			}

			if( B_Info.Length > 0 ){
				B_Info += "\n";
			}
			B_Info += Info;
			return B_Info;
		}
	}

	//科技圖枝(Resources中的路徑)
	public string IconPath;
	//科技圖枝說明
	public int TexInfoKey{
		get{
			return 14000+ID;
		}
	}
	private Sprite _TecIcon;
	/// <summary>
	/// Loads from IconPath on first access and falls back to the sprite named Error if that fails.
	/// Unload clears the cache, so the next access loads again.
	/// </summary>
	public Sprite TecIcon{
		get{
			if (_TecIcon == null) {
				_TecIcon = Resources.Load<Sprite> (IconPath);
				if (_TecIcon == null) {
					_TecIcon = Resources.Load<Sprite> ("Error");
				}
			}
			return _TecIcon;
		}
	}
	public void Unload(){
		if( _TecIcon!=null ){
			_TecIcon = null;
		}
	}


	//TEC科技等級分類
	//科技資料型態
	public TechnologyType DataType;

	//TEC升級材料
	public Data_Item ItemDemand;


	//學習科技道具
	public bool isCostGem {
		get {
			return ItemDemand.ID == 9999;
		}
	}

	//科技狀態
	public bool isLevelLock{
		// Compares the level of technology 502, read through Technology, with the next level's
		// demand. At max level that demand is 0, so this is false.
		get{
			return Technology.Build_Technolygy_Level < NextTechnologyLevelDemand;
		}
	}

	//TEC 樹
	public List<Data_Technology.TechnologyLevel> LevelList = new List<Data_Technology.TechnologyLevel>();
	[System.Serializable]
	public class TechnologyLevel{
		public int TechnologyLevelDemand;
		public int ExpDemand = 10;
	}

	public int NextTechnologyLevelDemand{
		get{
			if( isMaxLevel ){
				return 0;
			}else{
				return NextLevelData.TechnologyLevelDemand;
			}
		}
	}

	public string AllInfo{
		get{
			return TecInfo;
		}
	}

	public Data_Technology.TechnologyLevel NextLevelData{
		get{
			// Index Level is the next level's entry, because Level counts completed levels from 0.
			return LevelList [Level];
		}
	}

	//TEC科技狀態脈絡
	//【實數面】經驗值上升
	public bool ExpGrow(int addExp){
		// addExp is capped at the remaining demand before the multiplier is applied. With
		// multiplier 1.1, 10 remaining and 15 offered, the item cost uses 10 and Exp rises by 11,
		// past MaxExp; isAchieve uses >=, so this still counts.
		if (addExp > ExpSurplus) {
			addExp = ExpSurplus;
		}

		Exp += (int)Mathf.Round (addExp * Technology.Build_Technolygy_GrowthMultiples);

		if (ItemSystem.ContainItem (ItemDemand.ID)) {
			ItemSystem.CostItem (ItemDemand.ID, addExp);
		}
		return true;
	}

	//【實數面】科技進階
	public bool LevelUp(){
		// Exp is reset before Level is raised, and the achievement check runs after the new level
		// is stored.
		if (!isAchieve) {
			return false;
		}
		Exp = 0;
		Level += 1;

		AchievementSystem.TecAchievementCheck();

		return true;
	}

	//TEC科技星級升級量
	public int MaxExp{
		get{
			return NextLevelData.ExpDemand;
		}
	}

	//TEC剩餘經驗需求
	public int ExpSurplus{
		get{
			return LevelList[Level].ExpDemand - Exp;
		}
	}

	//科技解鎖條件
	public bool isUnlock{
		get{
			foreach (TechnologyUnlock U in UnlockCondition) {
				if (!U.CheckUnlock ()) {
					return false;
				}
			}
			return true;
		}
	}
	public List<TechnologyUnlock> UnlockCondition = new List<TechnologyUnlock> ();

	//學習科技上限
	public bool isMaxLevel{
		get{
			// An empty LevelList counts as maxed already at Level 0.
			return Level >= LevelList.Count;
		}
	}

	public bool DisplayAllInfo = true;

	//科技圖枝等級達到科技滿級指數
	public bool isAchieve{
		get{
			return (int)Mathf.Round (Exp) >= MaxExp;
		}
	}

	//經驗值與等級拆成兩段數值保存
	private int Exp1;
	private int Exp2;
	private int Level1;
	private int Level2;

	/// <summary>
	/// The setter splits the value at a random point into two parts and multiplies each by its own
	/// constant; the getter divides each back and adds them. Setting 10 with a split of 4 stores
	/// 4*7537 and 6*2329, which reads back as 4+6 = 10. Integer Random.Range excludes its upper
	/// bound, so setting 0 stores 0 and 0.
	/// </summary>
	public int Exp{
		get{
			return Exp1/7537 + Exp2/2329;
		}
		set{
			Exp1 = Random.Range (0, value);
			Exp2 = value - Exp1;
			Exp1 *= 7537;
			Exp2 *= 2329;
		}
	}

	public int Level{
		get{
			return Level1/7537 + Level2/2329;
		}
		set{
			Level1 = Random.Range (0, value);
			Level2 = value - Level1;
			Level1 *= 7537;
			Level2 *= 2329;
		}
	}

	public void LoaxXml(XmlNode xml){
		// The ID node is not read here; TechnologySystem.LoadXml uses it to find this technology.
		Level = (int)NodeXml.GetNodeVal (xml , "Level");
		Exp = (int)Mathf.Round ((float)NodeXml.GetNodeVal (xml , "Exp"));
	}

	public NodeXml XmlData(){
		NodeXml L = new NodeXml ("Level" , (ValueBase)Level);
		NodeXml E = new NodeXml ("Exp" , (ValueBase)Exp);
		NodeXml I = new NodeXml ("ID" , (ValueBase)ID);
		// Writes a Tec element whose children are ID, Level and Exp, in that order.
		return new NodeXml ("Tec" , new NodeXml[]{ I , L , E });
	}
}
