/*
 * Pooled projectile that carries an attacker, damage and status payload, keeps each enabled
 * instance in a static list, and tests for hits while it flies. CreateAI runs on a prefab and
 * copies the payload onto a pooled clone; subclasses then move the clone and start CheckHit or
 * their own motion. CheckHit snapshots the AI list, hits each enemy in AttackRange once, and
 * finishes through OnEnd, which spawns the explosion, fades the sprite over DealyKill and places
 * the end effect. ClearProjection lets other code empty and detonate opposing projectiles near a
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackProjection : Projection
{
	public List<AttributeLabels> Tags = new List<AttributeLabels>();
	public float AttackRange = 0f;
	public bool OneHit = false;
	/// <summary>
	/// Fraction of the flight time before hit checks start: with a time of 2 and 0.25, checks begin
	/// after 0.5 s.
	/// </summary>
	public float TrackAttackPort = 0f;
	public bool isSkill = false;
	public bool isImpactHit = false;
	public float DealyKill = 0f;
	public GameObject EndEffect;	
	protected GameAI Who;	
	protected float StateRate = 0f;	
	protected float KonkBack;	
	protected bool SpecialEfficacy = false;	
	protected Damage Dmg = new Damage(0, 0);	
	public ExplosionBase MakeExplosion;	
	public float ExplosionShake = 0f;	
	protected float TriggerFactor = 1;	
	private bool isDetonated = false;	
	/// <summary>
	/// Each CheckHit takes a new number, so a running loop can tell that a hit started a newer
	/// check.
	/// </summary>
	private int checkHitRun;
	/// <summary>
	/// Added in OnEnable and removed in OnDisable.
	/// </summary>
	public static List<AttackProjection> ActiveAttackProjections = new List<AttackProjection>();	
	private List<GameAI> AIList = new List<GameAI>();	
	private List<GameAI> DelAIList = new List<GameAI>();	
	/// <summary>
	/// One shared list, cleared and refilled on each ClearProjection call, so a caller's result is
	/// overwritten by the next call.
	/// </summary>
	public static List<Vector3> ClearPosLs = new List<Vector3>();
	public static List<Vector3> ClearProjection(Vector2 pos, float dis, string who)
	{
		AttackProjection.ClearPosLs.Clear();
		for (int i = 0; i < AttackProjection.ActiveAttackProjections.Count; i++)
		{
			// Projectiles without an owner or from the caller's group are left alone.
			if (!(AttackProjection.ActiveAttackProjections[i].Who == null))
			{
					if(AttackProjection.ActiveAttackProjections[i].Who.Group!=who)
					{
						if(Vector2.Distance(pos,AttackProjection.ActiveAttackProjections[i].transform.position)<=dis)
						{
							// Busting zeroes the payload before Detonated makes CheckHit call
							// OnEnd, so any explosion it spawns carries zero damage and knockback.
							ActiveAttackProjections[i].Busting();
							ActiveAttackProjections[i].Detonated();
							ClearPosLs.Add(AttackProjection.ActiveAttackProjections[i].transform.position);
						}
					}
			}
		}
		return AttackProjection.ClearPosLs;
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		AttackProjection.ActiveAttackProjections.Add(this);
	}
	
	public void Busting()
	{
		// The chained assignment sets all four values to 0.
		this.KonkBack = (this.StateRate = (this.Dmg.Max = (this.Dmg.Min = 0f)));
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		AttackProjection.ActiveAttackProjections.Remove(this);
	}
	
	public AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg)
	{
		return CreateAI(who, start, end, dmg, 0, Vector3.zero, null, 0);
	}
	public AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg, float konkBack, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate)
	{
		// Takes SpecialEfficacy and TriggerFactor from this prefab.
		return CreateAI(who, start, end, dmg, konkBack, AddForce, AttachState, AttachStateRate, SpecialEfficacy, TriggerFactor);
	}
	public virtual AttackProjection CreateAI(GameAI who, Vector3 start, Vector3 end, Damage dmg, float konkBack, Vector3 AddForce, GameUnitState AttachState, float AttachStateRate, bool isSpecialEfficacy, float triggerFactor)
	{
		// Called on the prefab; the clone is configured here, while start, end, AddForce and
		// AttachState are left to subclasses, which pass them on to movement and CheckHit.
		GameObject gameObject = ObjectPool.Create(base.gameObject, start);
		AttackProjection component = gameObject.GetComponent<AttackProjection>();
		component.Who = who;
		component.Dmg = dmg;
		component.StateRate = AttachStateRate;
		component.KonkBack = konkBack;
		component.TriggerFactor = triggerFactor;
		component.SpecialEfficacy = isSpecialEfficacy;
		return component;
	}

	public static void ClearAll()
	{
		AttackProjection[] array = FindObjectsOfType<AttackProjection>();
		for (int i = 0; i < array.Length; i++)
		{
			AttackProjection attackProjection = array[i];
			attackProjection.Kill();
		}
	}
	
	protected virtual void OnHit(GameAI target, Vector3 AddForce, GameUnitState AttachState)
	{
		// Without an explosion the target is hit directly, and isImpactHit is cleared so only the
		// first hit carries the big-impact flag.
		if (this.MakeExplosion == null)
		{
			HitInfo hitInfo = HitInfo.Get(this.Who.Unit, target.Unit);
            for (int i = 0; i < this.Tags.Count; i++)
            {
                hitInfo.AddTag(this.Tags[i]);
            }
			hitInfo.KonkBack = this.KonkBack;
			hitInfo.damage = this.Dmg;
			hitInfo.isSkill = this.isSkill;
			hitInfo.Effect_BigImpact = this.isImpactHit;
            hitInfo.AttachState = AttachState;
            hitInfo.AttachStateRate = this.StateRate;
            hitInfo.SpecialEfficacy = this.SpecialEfficacy;
            hitInfo.TriggerFactor = this.TriggerFactor;
			OnUnitGetHit.Main(hitInfo);
			this.isImpactHit = false;
		}
		else
		{
			// With an explosion, the explosion stands in for the direct hit and the projectile is
			// killed at once.
			if (this.ExplosionShake > 0f)
			{
				StageCamera.Shake(0.5f, this.ExplosionShake);
			}
            this.MakeExplosion.SetSpecialEfficacy(SpecialEfficacy, TriggerFactor);
			this.MakeExplosion.CreateAI(this.Who.Unit, base.transform.position, this.Dmg, this.KonkBack, AddForce, AttachState, this.StateRate);
			this.Kill();
		}
	}
	private IEnumerator DoDelayKill(float time)
	{
		float count = 0f;
		// With a time of 0 the loop never runs and Kill happens at once.
		while (count < time)
		{
			this.alpha(time, count);
			yield return 0;
			count += Time.deltaTime;
		}
		this.Kill();
		yield break;
	}
	protected virtual void OnEnd(Vector3 AddForce, GameUnitState AttachState)
	{
		if (this.MakeExplosion != null)
		{
			if (this.ExplosionShake > 0f)
			{
				StageCamera.Shake(0.5f, this.ExplosionShake);
			}
            this.MakeExplosion.SetSpecialEfficacy(SpecialEfficacy, TriggerFactor);
			this.MakeExplosion.CreateAI(this.Who.Unit, base.transform.position, this.Dmg, this.KonkBack, AddForce, AttachState, this.StateRate);
		}
		// StartCoroutine needs an active object, so an inactive one skips the fade and kill.
		if (base.gameObject.activeInHierarchy)
		{
			base.StartCoroutine(this.DoDelayKill(this.DealyKill));
		}
		if (this.EndEffect != null)
		{
			Vector3 position = base.transform.position;
			// The end effect is placed at a fixed height of 2.
			position.y = 2f;
			if (this.ExplosionShake > 0f)
			{
				StageCamera.Shake(0.5f, this.ExplosionShake);
			}
			GameEffect.Create(this.EndEffect, position);
		}
	}
	
	protected IEnumerator CheckHit(float time, Vector3 end, Vector3 AddForce, GameUnitState AttachState)
	{
		int run = ++this.checkHitRun;
		this.AIList.Clear();
		this.DelAIList.Clear();
		// The snapshot skips null entries; AIs added later are not hit by this check.
		for (int i = 0; i < GameAISystem.AIList.Count; i++)
		{
			if (!(GameAISystem.AIList[i] == null))
			{
				this.AIList.Add(GameAISystem.AIList[i]);
			}
		}
		this.isDetonated = false;
		float count = 0f;
		while (count < time)
		{
			// Checked once per frame, so a detonation takes effect on the next frame.
			if (this.isDetonated)
			{
				this.OnEnd(AddForce, AttachState);
				break;
			}
			if (count > time * TrackAttackPort)
			{
				for (int j = 0; j < this.AIList.Count; j++)
				{
					GameAI ai = this.AIList[j];
					if (!(ai == null))
					{
                        if (ai.isActiveAndEnabled)
                        {
                            // Distance is measured in 2D, and AIs in the owner's group are
                            // skipped.
                            if (Vector2.Distance(base.transform.position, ai.transform.position) <= this.AttackRange && ai.Group != this.Who.Group)
                            {
                                this.OnHit(ai, AddForce, AttachState);
                                this.DelAIList.Add(ai);
                                // A hit that started a new check (a bounce) leaves the lists to it.
                                if (run != this.checkHitRun)
                                {
                                    break;
                                }
                                if (this.OneHit)
                                {
                                    this.Kill();
                                    break;
                                }
                            }
                        }
					}
				}
				// Hit AIs leave the snapshot, so each target is hit at most once per check.
				for (int j = 0; j < this.DelAIList.Count; j++)
				{
					this.AIList.Remove(this.DelAIList[j]);
				}
			}
			if (base.transform.position.y < 2f)
			{
				// Sets count to time so that, after the yield adds deltaTime, the loop ends and
				// OnEnd runs.
				count = time;
			}
			yield return 0;
			count += Time.deltaTime;
		}
		// OnEnd runs once: either inside the loop on detonation or here.
		if (!this.isDetonated)
		{
			this.OnEnd(AddForce, AttachState);
		}
		yield break;
	}
	private void alpha(float total, float current)
	{
		// Opacity stays unchanged until current/total reaches FadeOut, then falls linearly to 0:
		// with total 1, FadeOut 0.6 and current 0.8, num is 0.4, num2 is 0.2, and alpha is half of
		// initAlpha.
		if (current / total < this.FadeOut)
		{
			return;
		}
		float num = total - this.FadeOut * total;
		float num2 = current - this.FadeOut * total;
		Color color = this.sprite.color;
		color.a = this.initAlpha * (1f - num2 / num);
		this.sprite.color = color;
	}
	public void Detonated()
	{
		this.isDetonated = true;
	}
}
