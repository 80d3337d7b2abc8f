/*
 * Describes a doll base as a name plus named face textures. All base assets under Resources
 * "PaperDoll/Base" are loaded once into static caches on first use, and lookups search those
 * caches.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PaperDollFace{
	public string Name;
	public Texture2D Face;
}

public class PaperDollBase : ScriptableObject {
	public string Name;
	public List<PaperDollFace> Face = new List<PaperDollFace>();

	
	#region cacheData
	static List<string> _DollNameList;
	static List<PaperDollBase> _DollList;
	
	/// <summary>
	/// Built from DollList in the same order, so its indices line up with GetList.
	/// </summary>
	static List<string> DollNameList{
		get{
			if(_DollNameList == null){
				_DollNameList = new List<string>();
				foreach(PaperDollBase pdb in DollList){
					_DollNameList.Add(pdb.Name);
				}
			}
			return _DollNameList;
		}
	}	
	static List<PaperDollBase> DollList{
		get{
			if(_DollList == null){
				_DollList = new List<PaperDollBase>();
				foreach(PaperDollBase pdb in Resources.LoadAll<PaperDollBase>("PaperDoll/Base")){
					_DollList.Add(pdb);
				}
			}
			return _DollList;
		}
	}
	
	#endregion
	
	#region GETDATA
	public static List<string> GetNameList(){
		return DollNameList;
	}
	
	public static List<PaperDollBase> GetList(){
		return DollList;
	}
	
	/// <summary>
	/// Returns the first asset whose Name matches, or null.
	/// </summary>
	public static PaperDollBase Get(string _name){
		foreach(PaperDollBase pdb in DollList){
			if(pdb.Name == _name){
				return pdb;			
			}
		}
		return null;
	}
	#endregion
}
