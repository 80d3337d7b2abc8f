/*
 * Runs a staged spear strike on every enemy within 32 units. One spear rises from the caster to a
 * point above the camera centre, and is then replaced there by one spear per target. If there are
 * fewer than three targets, extra ground points are added until there are three spears. The spears
 * fan out, dive onto their points and trigger explosions there; then each original target takes
 * one hit and all spears are destroyed. Bullet time and darkness keyed "OdinSpear" last through
 * the rise and fan-out phases only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_OdinSpear : SkillEvent {
	public Projection Spear;
	public ExplosionBase ExplosionEvent;
	public ParticleSystem SplitEffect;
	public ParticleSystem ExplosionEffect;
	public float TimeSpearUp = 1;
	public float TimeSplit = 0.5f;
	public float TimeSpearDown = 1;
	public bool isSkill = true;
	public override void DoEvent (GameUnitValue val, float QteDmg)
	{
		Instance.StartCoroutine (AttackCoroutine (val, QteDmg));
	}

	IEnumerator AttackCoroutine(GameUnitValue val, float QteDmg){
		List<GameAI> targetLs = GameAISystem.GetOtherGroupLs_NoneLock (val.Unit.AI, 32);
		List<Vector3> trsLs = new List<Vector3>();
		List<Projection> spearLs = new List<Projection> ();
		Vector3 StartPos = val.Unit.transform.position + Vector3.up * 0.5f;
		Vector3 center = StageCamera.main.transform.position;
		center.y = 7.5f;
		BulletTime.SetValue ("OdinSpear", 0.5f);
		StageLighting.SetDark ("OdinSpear");
		GameObject startSpear = ObjectPool.Create (Spear.gameObject, StartPos);
		startSpear.GetComponent<Projection> ().Move_Pj (center, 0, TimeSpearUp, false);
		startSpear.GetComponent<Projection> ().LookAt2D (center);
		{float i=0 ;while (i < TimeSpearUp){yield return 0;i+=Time.deltaTime;}}
		DestroyImmediate (startSpear);
		PlayEffect (center);
		{
			for (int i = 0; i < targetLs.Count; i++) {
				GameObject obj = ObjectPool.Create (Spear.gameObject, center);
				trsLs.Add (targetLs [i].transform.position);
				spearLs.Add (obj.GetComponent<Projection>());
			}
		}
		// Pads the aim list to at least three points: the centre, then 6 units left, then 6 units
		// right, all at height 2; a single real target gets only the left and right points added.
		if (trsLs.Count == 0) {
			Vector3 pos = new Vector3 (center.x, 2, center.z);
			trsLs.Add (pos);
			GameObject obj = ObjectPool.Create (Spear.gameObject, center);
			spearLs.Add (obj.GetComponent<Projection>());
		}
		if (trsLs.Count == 1) {
			Vector3 pos = new Vector3 (center.x-6, 2, center.z);
			trsLs.Add (pos);
			GameObject obj = ObjectPool.Create (Spear.gameObject, center);
			spearLs.Add (obj.GetComponent<Projection>());
		}
		if (trsLs.Count == 2) {
			Vector3 pos = new Vector3 (center.x+6, 2, center.z);
			trsLs.Add (pos);
			GameObject obj = ObjectPool.Create (Spear.gameObject, center);
			spearLs.Add (obj.GetComponent<Projection>());
		}

		StageCamera.Shake (TimeSplit, 0.05f);
		for (int i = 0; i < spearLs.Count; i++) {
			Vector3 tpos = center;
			// Spreads the spears horizontally around the centre: weight is 2 × (n − 1), so with n
			// = 3 the offsets come out as −2, −0.67 and 0.67.
			float weight = (spearLs.Count - 1) * 2;
			tpos.x += weight / spearLs.Count * i - weight / 2;
			Projection pj = spearLs [i];
			// The fan-out reuses TimeSpearUp; TimeSplit only sets how long the camera shakes.
			pj.Move_Pj (tpos, 0, TimeSpearUp, true);
			pj.LookAt2D (trsLs [i]);
		}
		{float i=0 ;while (i < TimeSpearUp){ yield return 0;i+=Time.deltaTime;}}
		BulletTime.Cancel ("OdinSpear");
		StageLighting.CancleDark ("OdinSpear");
		for (int i = 0; i < spearLs.Count; i++) {
			Vector3 tpos = trsLs[i];
			tpos.y = 2;
			Projection pj = spearLs [i];
			pj.Move_Pj (tpos, 1, TimeSpearDown, true);
			pj.LookAt2D (tpos);
		}
		{float i=0 ;while (i < TimeSpearDown+0.05f){ yield return 0;i+=Time.deltaTime;}}
		{
			for (int i = 0; i < trsLs.Count; i++) {
				Vector3 expPos = spearLs [i].transform.position;
				PlayExplosion (expPos);
			}
		}
		{
			// Damage goes only to the targets collected at the start; padding points get
			// explosions but no hits.
			for (int i = 0; i < targetLs.Count; i++) {
				Damage dmg = val.TotalDamage * QteDmg;
				HitInfo hit = HitInfo.Get (val.Unit, targetLs [i].Unit);
				hit.isSkill = isSkill;
				hit.damage = dmg;
				OnUnitGetHit.Main (hit);
			}
		}
		StageCamera.Shake (1, 0.05f);
		for (int i = 0; i < spearLs.Count; i++) {
			DestroyImmediate (spearLs [i].gameObject);
		}
	}

	/// <summary>
	/// Moves the shared split particle system to pos at depth −55 and replays it.
	/// </summary>
	void PlayEffect(Vector3 pos){
		pos.z = -55f;
		SplitEffect.transform.position = pos;
		SplitEffect.Play ();
	}
	/// <summary>
	/// Each explosion is a pooled copy at ground height 2, sent Kill after 2 seconds by a coroutine
	/// on this component.
	/// </summary>
	void PlayExplosion(Vector3 pos){
		pos.z = -55f;
		pos.y = 2;
		GameObject exp = ObjectPool.Create (ExplosionEffect.gameObject, pos);
		exp.GetComponent<ParticleSystem>().Play ();
		StartCoroutine (DelDelay (exp, 2));
	}
	IEnumerator DelDelay(GameObject obj, float delayTime){
		{float i=0 ;while (i < delayTime){ yield return 0;i+=Time.deltaTime;}}
		obj.SendMessage ("Kill");
	}
}
