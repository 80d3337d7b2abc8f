/*
 * Keeps the scene's registry of technologies. Awake stores the component in a static field,
 * LoadTechnologys copies the enabled entries of LoadFields into a static list, and the other
 * static methods read that list. Saved progress is written as TecSys/TecLs/Tec nodes and read back
 * by matching IDs, so LoadXml must run after LoadTechnologys.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class TechnologySystem : MonoBehaviour {
	private static TechnologySystem Main;
	public List<Data_Technology>		LoadFields = new List<Data_Technology>();
	private static List<Data_Technology> Technologys = new List<Data_Technology> ();
	private void Awake(){
		Main = this;
	}
	public static void LoadTechnologys(){
		Technologys.Clear ();
		// Main is set in Awake, so the component must have woken first. Only Level is reset here;
		// Exp keeps whatever it held.
		foreach (Data_Technology T in Main.LoadFields) {
			if (T.enabled) {
				T.Level = 0;
				Technologys.Add (T);
			}
		}
	}

	public static void UnloadTextures(){
		for (int i = 0; i < Technologys.Count; i++) {
			Technologys [i].Unload ();
		}
	}

	public static Data_Technology GetTechnologyByID(int id){
		// Returns the first match, or null when no loaded technology has the ID.
		foreach (Data_Technology T in Technologys) {
			if (T.ID == id) {
				return T;
			}
		}
		return null;
	}

	public static List<Data_Technology> GetTechnologyList(TechnologyType type){
		List<Data_Technology> TL = new List<Data_Technology> ();
		foreach (Data_Technology T in Technologys) {
			// Technologies whose unlock conditions fail are left out even when their type matches.
			if (T.DataType == type && T.isUnlock) {
				TL.Add (T);
			}
		}
		return TL;
	}

	public static void LoadXml( XmlNode xml ){
		List<XmlNode> NL = NodeXml.GetNodes (xml , "TecLs/Tec");
		foreach (XmlNode N in NL) {
			int ID = (int)NodeXml.GetNodeVal (N , "ID");
			Data_Technology T = GetTechnologyByID (ID);
			if (T != null) {
				// Saved IDs with no loaded technology are skipped.
				T.LoaxXml (N);
			}
		}
	}

	public static NodeXml XmlData(){
		List<NodeXml> NL = new List<NodeXml>();
		foreach (Data_Technology T in Technologys) {
			// Only unlocked technologies with some progress are saved. The rest keep the values
			// LoadTechnologys gave them on the next load.
			if (T.isUnlock) {
				if (T.Level > 0 || T.Exp > 0) {
					NL.Add (T.XmlData ());
				}
			}
		}
		NodeXml N = new NodeXml ("TecLs" , NL);
		return new NodeXml ("TecSys" , N);
	}

	public static void Clear(){
		foreach (Data_Technology T in Technologys) {
			// Sets Level to 0, then sets Exp to that result.
			T.Exp = T.Level = 0;
		}
	}

	public static void Data_LoadFidles(){
		// Finds the component by scene search instead of through Main. It then replaces LoadFields
		// with every Data_Technology asset under Resources/GameData/Technologys.
		TechnologySystem TecManager = GameObject.FindObjectOfType<TechnologySystem> ();

		TecManager.LoadFields = new List<Data_Technology> (Resources.LoadAll<Data_Technology> ("GameData/Technologys"));
	}
}
