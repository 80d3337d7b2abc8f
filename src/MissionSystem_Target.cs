/*
 * Mission targets: one passes once an information counter reaches a required count and can reset
 * that counter on completion; the other passes when the server reports a confirmed mail.
 */
using UnityEngine;

public class MissionTarget_InformationCollection : MissionTarget {
	public InformationCollection ICObject;
	public int Count;
	public bool ResetIC = true;
	public override string Info(){
		return ICObject.Info + "(" + Mathf.Min(Count,ICObject.Count) + "/" + Count + ")";
	}
	public override void OnLoad(Mission mission){
	}
	public override bool Check(){
		return ICObject.Count >= Count;
	}
	public override void OnComplete(){
		if(ResetIC)ICObject.Count = 0;
	}
}

public class MissionTarget_EmailRig : MissionTarget {
	
	public override string Info(){
		return Language.GetText(27009);
	}
	
	public override bool Check(){
		return HeroG_Server.isReallyMail;
	}
}
