/*
 * Spawns a stage's NPCs for one level and destroys them on demand: LoadNpc rolls each entry's
 * spawn chance, places it along the stage, scales its damage, parents it here and starts its AI
 * with the stage's state timings. The static NpcList holds each spawned NPC until Clear, and
 * ClearNpc needs Start to have set Main.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameNpcSystem : MonoBehaviour {
	static	GameNpcSystem Main;
	public static List<GameObject> NpcList = new List<GameObject>();
	// Use this for initialization
	void Start () {
		Main = this;
	}
	public void LoadNpc(Data_Stage stage,int StageLv){
		float hw = ViewInfo.ScreenWorldSize.x;
		float StgLength = Mathf.Max( stage.Length , hw);
		foreach(Data_Stage.OtherObj OtherObj in stage.StageNpcs){
			if(OtherObj.SpawnLevel != StageLevel.All && OtherObj.SpawnLevel != (StageLevel)StageLv)
				continue;
			if(Random.Range(0f,1f)>OtherObj.SpawnRate)continue;

			// When flipped, the placement fraction is mirrored, e.g. 0.2 becomes 0.8, and the
			// offset's x is negated.
			float XportVal = Game.isFlip ? 1f - OtherObj.Xport : OtherObj.Xport;
			Vector3 offest = OtherObj.Offest;
			if(Game.isFlip)offest.x*=-1f;
			Vector3 pos = Vector3.right * ( StgLength * XportVal) + offest;
			pos.z = Random.Range(-4f,-6f);
			GameObject npc = (GameObject)GameObject.Instantiate(OtherObj.CreateObject,
				pos,
				OtherObj.CreateObject.transform.rotation);
			foreach(DmgableObj d in npc.GetComponentsInChildren<DmgableObj>()){
				d.SetDamageScale(stage.PropAtkScale);
				
			}
			npc.SetActive(true);
			npc.transform.SetParent(transform);
			NpcList.Add(npc);

			//set Npc State
			foreach(GameAI NpcAI in npc.GetComponentsInChildren<GameAI>()){
				foreach(Data_Stage.ValueSet valset in stage.NpcStateTimeSetting){
					NpcAI.SetStateTime(valset.ValueName,valset.ValueSetting);
				}
				NpcAI.Play();
			}
		}
	}
	public void Clear(){
		foreach(GameObject g in NpcList){
			GameObject.Destroy(g);
		}
		NpcList.Clear();
	}
	public static void ClearNpc(){
		Main.Clear();
	}
}
