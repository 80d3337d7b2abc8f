/*
 * Sends a tap on a living TargetableObject to TargetSystem with a click sound, and tells
 * TargetSystem when this component is disabled.
 */
using UnityEngine;
public class UnitTarget : TouchableObject {
	private TargetableObject SetTarget;
	#region Input Callbacks
	public void Start(){
		SetTarget=GetComponent<TargetableObject>();
	}
	
	public override void OnInputDown()
	{
		if(SetTarget==null)return;
		if(SetTarget.isDead==true)return;
		
		Sound.Play("UiIn");
		TargetSystem.TargetClick(SetTarget);
	}
	public override void OnDisable(){
		base.OnDisable ();
		TargetSystem.DisableObj(SetTarget);
	}
	#endregion
}
