/*
 * Fires one or more projectiles at enemies near the caster. DoEvent plays the skill motion, then
 * starts a coroutine on the shared Instance. That coroutine calls CreateProjection Count times and
 * waits Delay seconds of frame time after each shot. Each shot aims at a random enemy within
 * Range, picks its start point from StartPosition, and passes both points to AtkPj along with the
 * scaled damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_CreateProjection:SkillEvent {
	public Projection ProjectionObj;
	public AttackProjection AtkPj;
	public bool Keep;
	public enum AttackEventStart {
		This, Target,ViewCenter
	}
	public AttackEventStart StartPosition;
	public Vector2 StartOffset;


	public float DmgMultiple = 1;
	public float Range = 14;
	public float RandomRange;
	public int Count = 1;
	public string SoundCreate = string.Empty;
	public bool AttackGround = true;
	public float Delay = 0.1f;
	public override void DoEvent (GameUnitValue val, float DamageScale)
	{
		SkillMotion (val);
		Instance.StartCoroutine (AttackCoroutine (val, DamageScale));
	}

	IEnumerator AttackCoroutine(GameUnitValue val,  float DamageScale){
		for (int i = 0; i < Count; i++) {
			bool cast = CreateProjection (val, DamageScale);
			if (Delay != 0) {
				float t = 0;
                while (t < Delay)
                {
                    yield return 0;
                    t += Time.deltaTime;
                }
            }
			if (Keep && !cast) {
				i--;
			}
		}

	}




	bool CreateProjection( GameUnitValue val,  float DamageScale){
		List<GameAI> Targets = GameAISystem.GetOtherGroupAI (val.Unit.AI, Range);

		Vector3 targetPos = Vector3.zero;
		Vector3 startPos = Vector3.zero;
		if (Targets.Count > 0) {
			targetPos = Targets [Random.Range (0, Targets.Count)].Unit.transform.position;
		} else {
			// With no enemy in range the shot still fires, aimed 4 units to the right of the
			// caster.
			targetPos = val.Unit.transform.position + Vector3.right * 4;
		}
		if (StartPosition == AttackEventStart.This) {
			startPos = val.Unit.transform.position;
		} else if (StartPosition == AttackEventStart.Target) {
			startPos = targetPos;
		} else {
			startPos = StageCamera.main.transform.position;
			startPos.y = 2;
		}
		if(SoundCreate != string.Empty){
			Sound.Play (SoundCreate);
		}
		// Both points are put at the same depth of -9.9, so the whole flight stays on one plane.
		targetPos.z = startPos.z = -9.9f;
		// Spreads the aim horizontally by up to RandomRange either way; for example RandomRange 2
		// and a roll of 0.5 moves the target 1 unit left.
		targetPos += Vector3.left * Random.Range (-1f, 1f) * RandomRange;
		if (AttackGround) {
			targetPos.y = 2;
		}
		startPos += (Vector3)StartOffset;
		// Damage is the caster's total damage times DmgMultiple times this cast's DamageScale.
		AtkPj.CreateAI (val.Unit.AI,startPos, targetPos, val.TotalDamage* DmgMultiple * DamageScale);
		return true;
	}
}
