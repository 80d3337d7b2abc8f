/*
 * Delivers a screen-wide strike after a short windup. The windup shows an optional effect and
 * plays sounds, and slows time to 0.25 with the stage darkened for Delay seconds. It can then
 * clear enemy grass near the strike point. Next, up to Comble rounds hit every enemy within Range
 * below height RangeY, with CombleDelay seconds between rounds. Each hit carries the tags,
 * fixed-direction knockback and an optional chance to attach a state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_FullScreenAttack: SkillEvent {
	public float Range = 16;
	public float KonkBack;
	public Vector3 Offest;
	public float Delay = 0.1f;
	public float ShakeTime = 1;
	public float ShakePower = 0.05f;
	public float KonkBackTime = 0.5f;
	public string SoundStart = string.Empty;
	public string SoundHit = string.Empty;
	public int Comble = 1;
	public float CombleDelay = 0.5f;
    public GameObject Effect;
    public bool RemoveGrass;
    public List<AttributeLabels> Tags;
    public GameUnitState AttachState;
    public float AttachStateRate;
    public float RangeY = 100;
	public override void DoEvent (GameUnitValue val, float QteDmg)
	{
		SkillMotion (val);
		Instance.StartCoroutine (AttackCoroutine (val, QteDmg));
	}

	IEnumerator AttackCoroutine(GameUnitValue val, float QteDmg){
		// Allies strike from the camera centre; any other group strikes from its own unit's
		// position.
		Vector3 StartPos =  StageCamera.main.transform.position;
		if (val.Group != "Ally") {
			StartPos = val.Unit.transform.position;
		}
		StartPos.y = 2;
		StartPos += Offest;
		if (Effect != null) {
			GameEffect.Create (Effect.name, StartPos);
		}
		if(SoundStart != string.Empty){
			Sound.Play (SoundStart);
		}
		BulletTime.SetValue (name, 0.25f);
		StageLighting.SetDark (name);
		{float t=0;
			while (t < Delay)
            {
                yield return 0;
                t += Time.deltaTime;
            }
		}
		if(SoundHit != string.Empty){
			Sound.Play (SoundHit);
		}
		BulletTime.Cancel (name);
		StageLighting.CancleDark (name);
		if (RemoveGrass) {
			foreach (var G in FindObjectsOfType<EnemyGrass> ()) {
				// Grass within 9 units of the strike point (measured on x and y only) is removed
				// once, before any hits land.
				if (Vector2.Distance (StartPos, G.transform.position) < 9) {
					G.KillByObj ();
				}
			}
		}

		// Each round re-reads TotalDamage and re-queries enemies, and stops early once the caster
		// is null or dead.
		for (int i = 0; i < Comble; i++) {
			if (val == null) {
				break;
			}
			if (val.isDead) {
				break;
			}
			if (ShakeTime > 0) {
				StageCamera.Shake (ShakeTime, ShakePower);	
			}
			Damage dmg = val.TotalDamage * QteDmg;
			if (val.Unit != null) {
				List<GameAI> units = GameAISystem.GetOtherGroupLs_NoneLock (val.Unit.AI, Range);
				for (int j = 0; j < units.Count; j++) {
					GameAI target = units [j];

					if (target.Group != val.Group) {
						// Only targets whose height is below RangeY are hit; the default of 100
						// limits little.
						if (target.Unit.transform.position.y < RangeY) {
							HitInfo hit = HitInfo.Get (val.Unit, target.Unit);
							for (int k = 0; k < Tags.Count; k++) {
								hit.AddTag (Tags [k]);
							}
							hit.damage = dmg;
							hit.KonkBack = KonkBack;
							hit.AbsoluteKonkBackDir = true;
							hit.isSkill = true;
							OnUnitGetHit.Main (hit);
							// AttachStateRate is a chance from 0 to 1: a value of 0.3 attaches the
							// state on roughly 30% of hits.
							if (AttachState != null && Random.Range (0f, 1f) <= AttachStateRate) {
								AttachState.Attach (target, val);
							}
						}
					}
				}
			}
			{float t=0;
				while (t < CombleDelay)
                {
                    yield return 0;
                    t += Time.deltaTime;
                }
			}
		}

	}
}
