/*
 * Pooled record of one hit or heal, passed from its source to the handlers. Get reuses a queued
 * instance or builds one, and Recover resets it to the field defaults and queues it for the next
 * Get.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitInfo
{
	public HitInfo(TargetableObject who, TargetableObject target)
	{
		Who = who;
		Target = target;
	}

	public TargetableObject
		Who,
		Target;

	public bool
		isHitTarget,
		AbsoluteKonkBackDir,//绝对对象攻击位置方向
		Effect_BigImpact,
		SpecialEfficacy,

		isSkill,
		KillTarget;

	public GameUnitState AttachState;

	static Damage zeroDmg = new Damage(0, 0);

	public Damage damage = new Damage(0, 0);

	public float
		TriggerFactor = 1,//触发系数
		OutPoint,
		Percentage,
		KonkBack,
		MissRate,
		IgnoringDefense,
		AttachStateRate;

	//标签：附加类型
	public List<AttributeLabels> Tags = new List<AttributeLabels>();

	static Queue<HitInfo> queue = new Queue<HitInfo>();

	//是否可以被反击
	public bool CanBeCounter = true;

	public static HitInfo Get(TargetableObject who, TargetableObject target)
	{
		if (queue.Count > 0)
		{
			HitInfo info = queue.Dequeue();
			info.Who = who;
			info.Target = target;
			return info;
		}
		return new HitInfo(who, target);
	}

	/// <summary>
	/// The caller must drop its reference after this, since the same object will be handed out
	/// again.
	/// </summary>
	public static void Recover(HitInfo info)
	{
		info.Reset();
		queue.Enqueue(info);
	}

	public void AddTag(AttributeLabels tag)
	{
		Tags.Add(tag);
	}

	public bool ContainTag(AttributeLabels tag)
	{
		return Tags.Contains(tag);
	}

	/// <summary>
	/// Must mirror the field initialisers, including TriggerFactor 1 and CanBeCounter true, or a
	/// reused instance would differ from a new one.
	/// </summary>
	void Reset()
	{
		Who = Target = null;
		AttachState = null;
		damage = zeroDmg;
		Tags.Clear();

		AttachStateRate = Percentage = KonkBack = MissRate = IgnoringDefense = OutPoint = 0;
		TriggerFactor = 1;

		isHitTarget = AbsoluteKonkBackDir = Effect_BigImpact = SpecialEfficacy = isSkill = KillTarget = false;
		CanBeCounter = true;
	}
}
