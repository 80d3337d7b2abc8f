/*
 * Keeps a static registry of stage assets loaded from Resources, keyed by each asset's ID, where a
 * later asset with the same ID replaces an earlier one. InitLoadStages also runs each asset's
 * Init, while Load only registers; Clear re-initialises every entry. Unlock state is written out
 * by XmlData and restored by LoadXml, which expects every saved ID to be registered already.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
public class StageSystem : MonoBehaviour {
	public static Dictionary<int,StageFile> Stages = new Dictionary<int, StageFile> ();
	public static Dictionary<int,StageFileData> FileData = new Dictionary<int, StageFileData>();
	public static void InitLoadStages(){
		StageFile[] m_Stages = Resources.LoadAll<StageFile> ("GameData/Stage/StageFile");
		for (int i = 0; i < m_Stages.Length; i++) {
			m_Stages [i].Init ();
			Stages [m_Stages [i].ID] = m_Stages [i];
		}
	}
	public static void Unload(){
		Stages.Clear ();
	}
	public static void Load(){		
		StageFile[] m_Stages = Resources.LoadAll<StageFile> ("GameData/Stage/StageFile");
		for (int i = 0; i < m_Stages.Length; i++) {
			Stages [m_Stages [i].ID] = m_Stages [i];
		}
	}
	public static void UnloadTextures(){
		foreach (StageFile fs in Stages.Values) {
			fs.Unload ();
		}
	}
	public static bool CheckStageUnlock(int id){
		foreach (var value in Stages.Values) {
			if (value.ID == id) {
				// Linear scan by ID; an unknown ID returns false.
				return value.Unlock;
			}
		}
		return false;
	}
	public static List<StageFile> GetStageLs(){
		List<StageFile> aa = new List<StageFile> ();
		foreach (var value in Stages.Values) {
			// Test stages are listed only in the editor, whether unlocked or not; other stages are
			// listed only when unlocked.
			if (value.isTestStage) {
				if(Application.isEditor){
					aa.Add (value);
				}
			}else if (value.Unlock) {
				aa.Add (value);
			}
		}
		return aa;
	}
	public static void UnlockStage(int id){
		// Dictionary indexing throws KeyNotFoundException for an ID that was never registered.
		Stages [id].Unlock = true;
	}
	public static void UnlockAllStage(){
		foreach (var value in Stages.Values) {			
			value.Unlock = true;
		}
	}
	public static void LoadXml( XmlNode xml ){
		Dictionary<int,StageFile> GetGuys = Stages;
		foreach (XmlNode node in NodeXml.GetNodes(xml,"StageLs/Stage")) {
			int GUID = (int)NodeXml.GetNodeVal (node, "ID");
			// Each saved ID must already be in Stages, or the indexer throws KeyNotFoundException.
			GetGuys[GUID].LoadXML (node);
		}
	}
	public static NodeXml XmlData(){
		List<NodeXml> xmlS = new List<NodeXml> ();
		foreach (var i in Stages.Values) {
			// Only unlocked, non-test stages are saved, so locked stages are left out of the XML.
			if (i.Unlock && !i.isTestStage) {
				xmlS.Add (i.XmlData ());
			}
		}
		NodeXml stageLs = new NodeXml ("StageLs", xmlS);
		return new NodeXml ("StageSys",new NodeXml[]{stageLs});
	}
	public static void Clear(){
		foreach (var value in Stages.Values) {
			value.Init ();
		}
	}
}
