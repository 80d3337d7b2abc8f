/*
 * An equipment piece of a given type whose display texture is loaded on demand from a folder
 * chosen by type, with an "Error" texture as fallback. All fitting assets under
 * "PaperDoll/Fitting" are cached statically on first use and looked up by asset name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaperDollFitting : ScriptableObject {
	public PaperDollFittingType type;
	Texture2D _texture;
	public GameObject AttachObject;
	public string FileName;
	public Texture2D DisplayTexture{
		get{
			if(_texture == null){
				_texture = Resources.Load<Texture2D>(FilePath);
			}
			if(_texture == null){
				_texture = Resources.Load<Texture2D>("Error");
			}
			return _texture;
		}
	}

	/// <summary>
	/// Types outside the switch leave the prefix empty, so the path is just FileName.
	/// </summary>
	public string FilePath{
		get{
			string path = string.Empty;
			switch (type)
			{
			case PaperDollFittingType.Weapon:
				path = "Art/Equip/Weapon/";
				break;
			case PaperDollFittingType.Body:
				path = "Art/Equip/Armor/";
				break;
			case PaperDollFittingType.Tail:
				path = "Art/Equip/Tail/";
				break;
			case PaperDollFittingType.Wind:
				path = "Art/Equip/Wing/";
				break;
			case PaperDollFittingType.Head:
				path = "Art/Equip/Helmet/";
				break;
			}

			return path + FileName;
		}
	}

	/// <summary>
	/// Only drops the cached reference; the next DisplayTexture access loads the texture again.
	/// </summary>
	public void Unload(){
		if(_texture != null){
			_texture = null;
		}
	}
	
	
	#region cacheData
	static List<PaperDollFitting> _Fittings;
	public static List<PaperDollFitting> Fittings{
		get{
			if(_Fittings == null){
				_Fittings = new List<PaperDollFitting>();
				foreach(PaperDollFitting pdf in Resources.LoadAll<PaperDollFitting>("PaperDoll/Fitting")){
					_Fittings.Add(pdf);
				}
			}
			return _Fittings;
		}
	}
	
	#endregion
	
	#region GETDATA
	/// <summary>
	/// Matches on the asset's object name, not on FileName.
	/// </summary>
	public static List<string> GetNameListByType(PaperDollFittingType typ){
		List<string> Data = new List<string>();
		for(int i=0;i<Fittings.Count;i++){
			PaperDollFitting pt = Fittings[i];
			if(pt.type == typ){
				Data.Add(pt.name);
			}
		}
		return Data;
	}
	
	/// <summary>
	/// Linear scan; returns null when no asset has that name.
	/// </summary>
	public static PaperDollFitting Get(string _name){
		for(int i=0;i<Fittings.Count;i++){
			PaperDollFitting pt = Fittings[i];
			if(pt.name == _name){
				return pt;			
			}
		}		
		return null;
	}
	#endregion
}
