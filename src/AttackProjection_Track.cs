/*
 * Projectile that weaves in a sine wave toward its end point and, once any enemy is in
 * TrackDistance, homes on the nearest one until it is within AttackRange or Life runs out. Hits
 * come only through OnEnd, which calls OnEnd on every path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackProjection_Track : AttackProjection
{
	private GameAI target;	
	public float ProjectSpeed = 10f;	
	public float TrackDistance = 5f;	
	public float Life = 5f;	
	public float WaveTime = 1f;	
	public float WaveDistance = 1f;	
	/// <summary>
	/// Shared by both phases, so Life is counted from launch, not from when tracking starts.
	/// </summary>
	private float TimeCount;

	public override AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg, float KonkBack, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate, bool isSpecialEfficacy, float triggerFactor)
	{
		start.z = (end.z = -9.9f);
		AttackProjection attackProjection = base.CreateAI(who, start, end, dmg, KonkBack, AddForce, AttachState, AttachStateRate, isSpecialEfficacy, triggerFactor);
		AttackProjection_Track move = attackProjection.GetComponent<AttackProjection_Track>();
        move.SpecialEfficacy = isSpecialEfficacy;
        move.TriggerFactor = triggerFactor;
		move.isImpactHit = this.isImpactHit;
		move.LifeTime = 0f;
		// The pooled clone starts with no target and a zeroed timer.
		move.target = null;
		move.TimeCount = 0f;
		move.StartCoroutine(move.MoveTo(start, end, dmg, KonkBack, AddForce, AttachState, AttachStateRate));
		return move;
	}
	
	private IEnumerator MoveTo(Vector3 start, Vector3 end, Damage dmg, float KonkBack, Vector3 addForce, GameUnitState AttachState, float AttachStateRate)
	{
		bool isFindTarget = false;
		Quaternion rota90 = Quaternion.Euler(0f, 0f, 90f);
		Vector3 pevPos = base.transform.position;
		float count = 0f;
		// The straight leg lasts distance / ProjectSpeed.
		while (count < Vector2.Distance(start, end) / this.ProjectSpeed)
		{
			Vector3 move = (end - start).normalized * this.ProjectSpeed * Time.deltaTime;
			move.z = 0f;
			// Sideways offset from rotating the direction 90 degrees about z; amplitude is
			// WaveDistance, and with WaveTime 1 one full wave takes 2 s.
			Vector3 wave = rota90 * ((end - start).normalized * (Mathf.Sin(this.TimeCount * 3.14159274f * this.WaveTime) * this.WaveDistance));
			wave.z = 0f;
			// pevPos holds the unwaved path and the wave is added on top each frame, so offsets do
			// not build up.
			pevPos += move;
			Vector3 Pos = pevPos + wave;
			base.transform.position = Pos;
			List<GameAI> Targets = GameAISystem.GetOtherGroupAI(this.Who, this.TrackDistance);
			if (Targets.Count > 0)
			{
				// Picks the candidate nearest the current position.
				this.target = Targets[0];
				float dis = Vector2.Distance(this.target.Position, Pos);
				if (Targets.Count > 1)
				{
					for (int i = 1; i < Targets.Count; i++)
					{
						float num2 = Vector2.Distance(Targets[i].Position, Pos);
						if (num2 < dis)
						{
							this.target = Targets[i];
							dis = num2;
						}
					}
				}
				isFindTarget = true;
				// Tracking takes over, and isFindTarget stops this coroutine from calling OnEnd
				// too.
				base.StartCoroutine(this.Track(start, end, dmg, KonkBack, addForce, AttachState, AttachStateRate));
				break;
			}
			yield return 0;
			this.TimeCount += Time.deltaTime;
			count += Time.deltaTime;
		}
		if (!isFindTarget)
		{
			this.OnEnd(addForce, AttachState);
		}
		yield break;
	}

	private IEnumerator Track(Vector3 start, Vector3 end, Damage dmg, float KonkBack, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate)
	{
		bool isFindTarget = false;
		Quaternion rota90 = Quaternion.Euler(0f, 0f, 90f);
		Vector3 pevPos = base.transform.position;
		// With Life 5, a projectile that spent 1 s on the straight leg tracks for at most 4 s
		// more.
		while (this.TimeCount < this.Life)
		{
			if (this.target == null)
			{
				// A destroyed target ends tracking, and OnEnd still runs below.
				break;
			}
			Vector3 tPos = this.target.transform.position;
			tPos.z = 0f;
			Vector3 thisPos = base.transform.position;
			thisPos.z = 0f;
			// Distance is taken before this frame's move, so the hit test uses the previous
			// position.
			float dis = Vector2.Distance(tPos, thisPos);
			Vector3 move = (tPos - thisPos).normalized * this.ProjectSpeed * Time.deltaTime;
			move.z = 0f;
			Vector3 wave = rota90 * ((tPos - thisPos).normalized * (Mathf.Sin(this.TimeCount * 3.14159274f * this.WaveTime) * this.WaveDistance));
			wave.z = 0f;
			pevPos += move;
			base.transform.position = pevPos + wave;
			if (dis < this.AttackRange)
			{
				isFindTarget = true;
				this.OnEnd(AddForce, AttachState);
				break;
			}
			yield return 0;
			this.TimeCount += Time.deltaTime;
		}
		if (!isFindTarget)
		{
			this.OnEnd(AddForce, AttachState);
		}
		yield break;
	}
}
