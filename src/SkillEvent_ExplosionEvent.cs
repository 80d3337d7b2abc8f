/*
 * Plays a timed sequence of explosions while the stage is darkened. Each entry in ExplosionEvents
 * is created in turn, with optional bullet time, then the coroutine waits that entry's Delay
 * before moving to the next. CreateExplosion works out where each entry starts: at the caster, at
 * an enemy, or at the view centre. It can move the caster there, then scales damage by the
 * caster's LifeCount through PowerOfCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_ExplosionEvent:SkillEvent {
	public enum AttackEventStart{
		Who,Target,ViewCenter
	}
	[System.Serializable]
	public class ExplosionEvent{
		public ExplosionBase ExplosionObject;
		public float DamageScale;
		public float BulletScale;
		public GameUnitState AttachState;
		public float AttachStateRate;
		public string ForceEvent = string.Empty;
		public float ShakeTime = 1;
		public float ShakePower = 0.05f;

		public AttackEventStart StartPosition;

		public bool AttackGround = true;
		public float Delay = 0.5f;
		public MaxMin Konkback = new MaxMin ();
		public MaxMin Xoffset = new MaxMin ();
		public void Shake(){
			if (ShakeTime > 0) {
				StageCamera.Shake (ShakeTime, ShakePower);
			}
		}
	}
	public List<ExplosionEvent> ExplosionEvents = new List<ExplosionEvent> ();
	public float SensorRange = 16;
	public Vector2 StartOffset;
	public bool MoveToTarget;
	public float[] PowerOfCount = new float[]{ 1, 1, 1 };

	public override void DoEvent (GameUnitValue val, float DamageScale)
	{
		SkillMotion (val);
		Instance.StartCoroutine (AttackCoroutine (val, DamageScale));
	}

	IEnumerator AttackCoroutine(GameUnitValue val, float DamageScale){
		// A random suffix gives each cast its own key, so darkness and bullet time from
		// overlapping casts are set and cancelled separately.
		string key = name+Random.Range(0,9999999);
		StageLighting.SetDark (key);
		foreach (var i in ExplosionEvents) {
			CreateExplosion (val, DamageScale, i);
			if (i.BulletScale > 0) {
                BulletTime.SetValue(key,i.BulletScale);
			}
			if (i.Delay != 0) {
				float t =  0;
                while (t < i.Delay)
                {
                    yield return 0;
                    t += Time.deltaTime;
                }
            }
            // Bullet time set by one entry ends once that entry's wait is over.
            BulletTime.Cancel(key);
		}
		StageLighting.CancleDark (key);
	}




	bool CreateExplosion( GameUnitValue val, float DamageScale, ExplosionEvent E){
		var Unit = val.Unit;
		// Returns false without exploding when the caster's unit is gone.
		if (Unit == null) {
			return false;
		}
		var Targets = GameAISystem.GetOtherGroupAI (Unit.AI, SensorRange);
		Vector3 startPos = Vector3.zero;
		if (E.StartPosition == AttackEventStart.Who) {
			startPos = val.transform.position;
		} else if (E.StartPosition == AttackEventStart.Target) {
			if (Targets.Count > 0) {
				// A locked target wins over a random pick, but only when some enemy is within
				// SensorRange.
				if (TargetSystem.LockTarget != null) {
					startPos = TargetSystem.LockTarget.transform.position;
				} else {
					startPos = Targets [Random.Range (0, Targets.Count)].Unit.transform.position;
				}
			} else {
				startPos = Unit.transform.position;
			}
		}else if(val.Group=="Ally"){
			startPos = StageCamera.main.transform.position;
			startPos.y = 2;
		}else{
			startPos = Unit.transform.position;
		}
		startPos += (Vector3)StartOffset;
		// The caster is moved before AttackGround flattens y and before Xoffset is added, so it
		// lands at the offset point, not at ground level.
		if (MoveToTarget) {
			val.Unit.transform.position = startPos;
		}
		E.Shake ();
		if (E.AttackGround) {
			startPos.y = 2;
		}
		startPos.x += E.Xoffset.GetValue ();
		int lifecount = val.LifeCount;
		// LifeCount is clamped into PowerOfCount's bounds; with the default three entries a
		// LifeCount of 5 uses index 2, and a negative one uses index 0.
		lifecount = Mathf.Clamp (lifecount, 0, PowerOfCount.Length-1);
		// Damage is TotalDamage times the cast DamageScale times the entry's DamageScale times the
		// PowerOfCount factor; knockback is rolled from Konkback.
		E.ExplosionObject.CreateAI (Unit, startPos, val.TotalDamage* (DamageScale * E.DamageScale*PowerOfCount[lifecount]),E.Konkback.GetValue(), Vector3.zero, E.AttachState, E.AttachStateRate);
		return true;
	}
}
