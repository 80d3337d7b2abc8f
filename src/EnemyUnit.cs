/*
 * Represents an enemy unit with a boss flag, a minimap icon, dramas on debut and death, kill
 * statistics and a monster-book entry. Death-tagged hits kill normal enemies outright and multiply
 * damage on bosses. Die records statistics, notifies OnBossDie for bosses and flags the death
 * drama. That drama plays only later, from OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class EnemyUnit : TargetableObject
{
	public bool isBoss;
	public Sprite MiniMapIcon;
	[System.NonSerialized]
	public Drama PlayDramaOnDie;
	[System.NonSerialized]
	public Drama PlayDramaOnDebut;
	public MonsterBook MonsterData;

	bool playDrama;

	public List<string> KillInformation = new List<string>();

	public bool isDisplayHp = true;

	AIFight fight
	{
		get { return GetComponent<AIFight>(); }
	}

	void Start()
	{
		// Without an AI, the AIFight component is switched off.
		if (AI == null)
			fight.enabled = false;
		if (PlayDramaOnDebut != null)
			StartCoroutine(DebutDramaCoro());
	}

	IEnumerator DebutDramaCoro()
	{
		// Polls every frame until the camera is within 7.5 units on the XY plane.
		while (Vector2.Distance(StageCamera.main.transform.position, transform.position) > 7.5f)
			yield return 0;
		DramaSystem.Play(PlayDramaOnDebut);
	}

	/// <summary>
	/// His team.
	/// </summary>
	public EnemyTeam Team
	{
		get
		{
			return transform.parent.GetComponent<EnemyTeam>();
		}
	}

	public void BattleStart()
	{
		if (!isDead && AI != null)
			AI.Play();
	}

	public void BattleEnd()
	{
		AI.Stop();
	}

	public override void OnHit(HitInfo hit)
	{
		if (isDead)
			return;
		// A Death-tagged hit multiplies damage by 10 on a boss and kills any other enemy outright.
		if (hit.Tags.Contains(AttributeLabels.Death))
		{
			if (isBoss)
				hit.damage *= 10;
			else
				hit.KillTarget = true;
		}
		base.OnHit(hit);
	}

	public void FreezeAI(float time)
	{
		// Raises FreezeTime to at least time, so a longer freeze already running is kept.
		if (AI == null)
			this.fight.FreezeTime = Mathf.Max(this.fight.FreezeTime, time);
	}

	public override void OnCure(HitInfo hit)
	{
		var heal = Value.Cure(hit);
		if (heal > 0)
			TargetableObject.DisplayDamage(heal, transform.position, Color.green);
		HandleState(hit);
	}

	public void Kill()
	{
		if (isDead)
			return;
		// Uses a self-inflicted hit through OnHit, so the usual death path applies.
		HitInfo hit = HitInfo.Get(this, this);
		hit.KillTarget = true;
		OnHit(hit);
	}

	public override void Die(HitInfo hit)
	{
		base.Die(hit);
		foreach (var info in KillInformation)
			InformationCollectionSystem.Collection(info, 1);

		if (isBoss)
		{
			OnBossDie.Main(this);
		}
		// Read by OnDisable, which plays the death drama when the object is disabled after dying;
		// bosses never play it there.
		this.playDrama = true;

		if (MonsterData != null)
			MonsterBookSystem.KillEnemy(MonsterData);
	}

	public void OnDisable()
	{
		if (playDrama && PlayDramaOnDie != null && !isBoss)
			DramaSystem.Play(PlayDramaOnDie);
	}
}
