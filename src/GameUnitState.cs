/*
 * Base for effects kept as components on a unit. Attach, called on a configured instance, either
 * refreshes a state with the same Key already on the target, resetting its duration and stacking
 * up to MaxCount, or copies itself onto the target, binds host and source, applies value
 * overrides, shows effects and calls OnStateStart. Subclasses override the virtual hooks and start
 * timers with PlayDuration and PlayCycleEvent; StateEnd removes the colour and effects, runs
 * OnStateEnd and destroys the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class GameUnitState : MonoBehaviour {
	protected GameUnitValue Value;//this State Object Host GameValue
	protected GameUnitValue From;//State From Whom
	public GameUnitStateTag StateTag;
	public int MaxCount = 1;
	public int Key;
	public Color StartEffectColor = Color.white;
	public GameObject StartEffect;

	public string InfoEngine;
	public GameObject AttachEffect;
	public bool		isSetColor;
	public Color	SetColor = Color.white;

	public GameObject EndEffect;
	
	protected List<GameObject> EffectObjects = new List<GameObject>();

	public string DisplayMsg = string.Empty;
	public Color MsgColor = Color.white;

	int _CurrentCount = 1;
	protected int CurrentCount{
		set{
			_CurrentCount = value;
		}
		get{
			return _CurrentCount;
		}
	}
	private float DurationTimeCount;
	
	/// <summary>
	/// Does nothing on an inactive component or a time of zero or less, so such a state has no
	/// timed end.
	/// </summary>
	protected void PlayDuration(float durationTime){
		if(!isActiveAndEnabled)return;
		if(durationTime > 0){
			StartCoroutine(DurationTimeHandler(durationTime));
		}
	}
	
	protected void PlayCycleEvent(float cycleTime){
		if(!isActiveAndEnabled)return;
		if(cycleTime > 0){
			StartCoroutine(CycleEventHandler(cycleTime));
		}
	}

	public virtual void OnStateStart(){
	}
	public virtual void OnStateEnd(){
	}
	public virtual void OnThisHitSomeone(TargetableObject who,HitInfo hit){
	}
	public virtual void OnSomeonHitThis(TargetableObject who,HitInfo hit)
	{
	}
	public virtual void OnThisKillSomeone(TargetableObject who,HitInfo hit){
	}
	public virtual void OnSomeoneKillThis(TargetableObject who,HitInfo hit){
	}
	
	public virtual void OnCycleEvent(){
	}
	public virtual void OnCountUpdate(){
	}
	public virtual void OnUnitDead(){
	}
	public virtual void OnAllyUnitDead(){
	}
	/// <summary>
	/// Unless overridden, this hook ends the state.
	/// </summary>
	public virtual void OnAllAllyUnitDead(){
		StateEnd();
	}
	public virtual void OnHitInfoHandle(HitInfo hit){
	}
	public virtual void OnGetHitHandle(HitInfo hit){
		
	}

	public GameUnitState Attach(Component target,GameUnitValue _from){
		return Attach(target,_from,new Dictionary<string, float>());
	}
	/// <summary>
	/// Returns the state now on the target, the existing one with this Key or the new copy, so
	/// callers can keep using it.
	/// </summary>
	public GameUnitState Attach(Component target,GameUnitValue _from,Dictionary<string,float> valueSetting){
		//確認是否已有相同狀態
		GameUnitState[] states = target.GetComponents<GameUnitState>();
		GameUnitState sameKeyState = null;
		for(int i=0;i < states.Length;i++){
			if(states[i].Key == Key)
			{
				sameKeyState = states[i];
				break;
			}
		}
		if(sameKeyState != null){
			//已有相同狀態
				sameKeyState.SetValue(valueSetting);
			// Reapplying resets elapsed time, so the running DurationTimeHandler restarts its
			// countdown without a second coroutine.
			sameKeyState.DurationTimeCount = 0;
			//檢查能否疊加
			if(sameKeyState.CurrentCount < MaxCount){
				sameKeyState.CurrentCount ++;
				sameKeyState.From = _from;
			}
			//更新
			sameKeyState.OnCountUpdate();
		}else{
			//新增
			GameUnitState gus = ComponentUtility.CopyComponent(this,target.gameObject);
			gus.Value = target.GetComponent<GameUnitValue>();
			// A target without its own GameUnitValue uses the value its TargetableObject points
			// to.
			if(gus.Value == null)gus.Value = target.GetComponent<TargetableObject>().Value;
			gus.From = _from;
			// AttachEffect
			gus.AttachEffectArt();
			gus.SetValue(valueSetting);
			//開始
			gus.OnStateStart();
			// A new state also gets OnCountUpdate after OnStateStart, so count-driven logic sees
			// the starting count of 1.
			gus.OnCountUpdate();
			if(isSetColor)gus.DrawColor(SetColor);
			sameKeyState = gus;
			if(DisplayMsg.Length > 0){
				Vector3 pos = target.transform.position;
				if(gus.Value.Team != null)pos = gus.Value.Team.Focus;
				DamageDisplay.Display(DisplayMsg,pos,MsgColor,true);
			}
		}
		return sameKeyState;
	}
	private TargetableObject _unit;
	private TargetableObject Unit{
		get{
			if(_unit == null)_unit = GetComponent<TargetableObject>();
			return _unit;
		}
	}
	/// <summary>
	/// Colour is removed by Key before OnStateEnd, then effects are returned to the pool, and only
	/// then is the component destroyed, which also stops its coroutines.
	/// </summary>
	protected void StateEnd(){
		if(isSetColor){
			TargetableObject unit = Unit;
			if(unit != null)unit.RemoveColor(Key);
		}
		OnStateEnd();
		DettachEffectArt();
		Destroy(this);
	}
	public void Remove(){
		StateEnd();
	}
	private void DrawColor(Color c){
		TargetableObject unit = Unit;
		if(unit != null)unit.DrawColor(Key,c);
	}
	/// <summary>
	/// Loops until the component is destroyed, firing OnCycleEvent each CycleEventTime seconds;
	/// while DramaSystem.isPlayng is set no time is counted, so the cycle pauses.
	/// </summary>
	IEnumerator CycleEventHandler(float CycleEventTime){
		while(true){
			float i = 0;
			while(i < CycleEventTime){
				yield return 0;
				i+= DramaSystem.isPlayng ? 0 : Time.deltaTime;

			}
			OnCycleEvent();
		}
	}
	/// <summary>
	/// Overrides public int and float fields by name through reflection, e.g. a DurationTime entry
	/// of 5 sets DurationTime to 5; int fields take the truncated value, so 2.7 becomes 2, and
	/// other field types only log a warning.
	/// </summary>
	protected virtual void SetValue(Dictionary<string,float> valueSetting){
		Type t = GetType();
		System.Reflection.FieldInfo[] fields = t.GetFields();
		foreach(System.Reflection.FieldInfo f in fields){
			foreach(KeyValuePair<string,float> pair in valueSetting){
				if(pair.Key == f.Name){
					float value = pair.Value;
					if(f.FieldType == typeof(int)){
						f.SetValue(this,(int)value);
					}else if(f.FieldType == typeof(float)){
						f.SetValue(this,value);
					}else{
						Debug.LogWarning("StateSetWarning");
					}
					break;
				}
			}
		}
	}
	
	void AttachEffectArt(){
		if(AttachEffect == null)return;
		//若為我方，會有多個角色，則艦隊內所有角色附加效果物件。
		float Zpos = -9.9f;
		AllyTeam team = GetComponent<AllyTeam>();
		if(team != null)
			foreach(AllyUnit unit in team.Units){
				if(!unit.isDead){
					Vector3 pos = unit.transform.position;
					pos.z = Zpos;
					// The start effect is only spawned for team members; a host without AllyTeam
					// gets none.
					if(StartEffect != null){
						GameObject start = ObjectPool.Create(StartEffect,pos);
						start.GetComponentInChildren<SpriteRenderer>().color = StartEffectColor;
						start.transform.SetParent(unit.transform);
					}
					GameObject obj = ObjectPool.Create(AttachEffect,pos);
					obj.transform.SetParent(unit.transform);
					EffectObjects.Add(obj);
				}
			}
		else{	
			//若為他方，只附加在目標身上。
			Vector3 pos = transform.position;
			pos.z = Zpos;
			GameObject obj = ObjectPool.Create(AttachEffect,pos);
			obj.transform.SetParent(transform);
			EffectObjects.Add(obj);
		}
	}
	void DettachEffectArt(){
			for(int i = 0;i < EffectObjects.Count;i++){
				GameObject obj = EffectObjects[i];
				if(EndEffect != null){
					GameEffect.Create(EndEffect,obj.transform.position);
				}
				obj.GetComponent<ObjectPoolRecovery>().Kill();
			}
			EffectObjects.Clear();
	}
	IEnumerator DurationTimeHandler(float DurationTime){
		DurationTimeCount = 0;
		while(DurationTimeCount < DurationTime){
			yield return 0;
			DurationTimeCount+= Time.deltaTime;
		}
		StateEnd();
	}
}
