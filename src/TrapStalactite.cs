/*
 * Stalactite trap. DoPlay shakes the trap by up to ±0.05 on x and y for TipTime seconds, restores
 * its position and enables the projection. It then checks every frame for ally positions inside
 * area. Each ally found is hit once with knockback 2 and a clone of Dmg, which Play(Damage) must
 * have stored beforehand.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 鐘乳石陷阱
/// </summary>
public class TrapStalactite : Trap
{
	public Collider2D area;
	public Projection PjObj;
	public ParticleSystem ParticleObj;

	public float TipTime = 1f;

	List<TargetableObject> hitLs = new List<TargetableObject>();

	void Play()
	{
		StartCoroutine(DoPlay());
	}
	public void Play(Damage dmg)
	{
		Dmg = dmg;
	}

	IEnumerator DoPlay()
	{
		// Cancels every pending Invoke on this behaviour before the sequence starts.
		CancelInvoke();

		Vector3 InitPos = transform.position;

		Sound.Play("Explosion02", transform.position);

		ParticleObj.Play();

		for (float i = 0; i < TipTime; i += Time.deltaTime) {
			float RandomX = Random.Range(-1f, 1f) * 0.05f;
			float RandomY = Random.Range(-1f, 1f) * 0.05f;
			transform.position = InitPos + new Vector3(RandomX, RandomY, 0);
			yield return 0;
		}

		transform.position = InitPos;

		Sound.Play("Fall", transform.position);

		PjObj.enabled = true;

		// The check repeats every frame until area becomes null or the coroutine stops.
		while (true) {
			if (area == null) {
				break;
			}
			foreach (AllyUnit ally in Allys.Units) {
				// hitLs is never cleared, so an ally can take at most one hit from this trap
				// instance.
				if (hitLs.Contains(ally)) {
					continue;
				}
				if (area.OverlapPoint(ally.transform.position)) {
					HitInfo hit = HitInfo.Get(GetComponent<TargetableObject>(), ally);
					hit.KonkBack = 2;
					hit.damage = Dmg.Clone();
					OnUnitGetHit.Main(hit);
					hitLs.Add(ally);
				}
			}
			yield return 0;
		}
	}
}
