/*
 * Spreads another state on hits: with ThisHitSomeone_Target it tries to attach AttachState to the
 * unit hit, with SomeHitThis_This to its own host. A success is followed by an AttachStateCD
 * cooldown that Update counts down, and the values this state was set with are passed on to the
 * attached one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class GameUnitState_AttachState : GameUnitState {

	public GameUnitState AttachState;
	public float AttachStateCD = 0;
	public float AttachRate = 0.1f;
	public enum AttType{
		ThisHitSomeone_Target = 0,
		SomeHitThis_This = 1
	}
	public AttType AttachType;
	public bool attachInValueGameObject = true;
	float CDcount = 0;
	
	Dictionary<string, float> ValSet = new Dictionary<string, float>();

	public override void OnThisHitSomeone (TargetableObject who,HitInfo hit){
		if(AttachType != AttType.ThisHitSomeone_Target)return;
		// The chance is AttachRate multiplied by the resistance of the unit hit and by
		// the hit's TriggerFactor, e.g. 0.1 * 0.5 * 1 gives 0.05.
		float rate = TargetResistance(who) * hit.TriggerFactor;
		// CDcount exactly 0 means ready; Update clamps it at 0 so this comparison is reached.
		if(CDcount == 0 && UnityEngine.Random.Range(0f,1f) <= rate){
			if(attachInValueGameObject)
				AttachState.Attach(who.Value,Value,ValSet);
			else AttachState.Attach(who,Value,ValSet);
			CDcount = AttachStateCD;
		}
	}
	public override void OnSomeonHitThis (TargetableObject who, HitInfo hit){
		if(AttachType != AttType.SomeHitThis_This)return;
		// Here the chance uses the host's own resistance and ignores TriggerFactor.
		float rate = TargetResistance(Value.Unit);
		if(CDcount == 0 && UnityEngine.Random.Range(0f,1f) <= rate){
			if(attachInValueGameObject)
				AttachState.Attach(Value,Value,ValSet);
			else AttachState.Attach(this,Value,ValSet);
			CDcount = AttachStateCD;
		}
	}
	protected override void SetValue(Dictionary<string,float> valueSetting){
		base.SetValue(valueSetting);
		ValSet = valueSetting;
	}
	void Update(){
		if(CDcount > 0)CDcount = Mathf.Max(0,CDcount - Time.deltaTime);
	}
	float TargetResistance(TargetableObject who){
		if(who == null)return 0;
		if(AttachState == null)return 0;
		float rate = AttachRate;
		GameUnitState_ElementDef[] defs = who.GetComponents<GameUnitState_ElementDef>();
		for(int i = 0;i < defs.Length;i++){
			if(defs == null)continue;
			// Each resistance component listing AttachState's tag multiplies the chance, e.g. 0.1
			// with two components at 0.5 gives 0.025.
			if(defs[i].DefStates.Contains(AttachState.StateTag))rate*= defs[i].StateResistance;
		}
		return rate;
	}
}
