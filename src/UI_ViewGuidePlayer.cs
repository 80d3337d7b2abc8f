/*
 * Holds serializable conditions for playing a beginner guide once. Check returns early unless the
 * guide key is nonzero, no current egg exists when CheckEggIsHatching is set, and any mission is
 * accepted. Each item count must also reach its minimum, and each collection count and technology
 * level must match exactly.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class UI_ViewGuidePlayer{
	public int BeginnerGuideKey;
	public Mission AcceptMission;
	public HasItem[] ContainsItem;
	[System.Serializable]
	public class HasItem{
		public Data_Item Item;
		public int count;
	}
	public IC[] IC_Checks;
	[System.Serializable]
	public class IC{
		public InformationCollection ic;
		public int equal;
	}
	public Tec[] Technology_Checks;
	[System.Serializable]
	public class Tec{
		public Data_Technology tec;
		public int level;
	}
	public bool CheckEggIsHatching;

	bool isPlay=false;
	public void Check(){
		if(isPlay)return;
		if(BeginnerGuideKey==0)return;

		if(CheckEggIsHatching){
			if(EggSystem.CurrentEgg!=null)return;
		}

		if(AcceptMission!=null){
			if(!AcceptMission.isAccept){
				return;
			}
		}

		foreach(var i in ContainsItem){
			if(ItemSystem.ItemCount(i.Item.ID)<i.count){
				return;
			}
		}

		foreach(var i in IC_Checks){
			if(i.ic.Count!=i.equal){
				return;
			}
		}

		foreach(var i in Technology_Checks){
			if(i.level!=i.tec.Level){
				return;
			}
		}
		isPlay=true;
		UI_BeginnerGuide.Play(BeginnerGuideKey);
	}
}
