/*
 * Represents an ally unit that passes its stats, states, affixes, healing, hits and revival to its
 * AllyTeam, and keeps only its own Dead flag. Move hands the position change to the required
 * Projection component. It also starts a coroutine that scales the animator speed to the move
 * duration. BattleStart and BattleEnd start and stop the unit's AI, and the end-of-battle event
 * depends on Game state.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(Projection))]
public class AllyUnit : TargetableObject
{
	public static AllyUnit Hero;

	[System.NonSerialized]
	public bool Dead;

	public AllyTeam Team;
	public override bool isDead { get { return Dead; } }

	/// <summary>
	/// Falls back to the base value when no team is assigned; States and AffixList have no such
	/// fallback and read Team directly.
	/// </summary>
	public override GameUnitValue Value
	{
		get
		{
			if (Team != null)
				return Team.Value;
			return base.Value;
		}
	}

	public override GameUnitState[] States
	{
		get
		{
			return Team.GetComponents<GameUnitState>();
		}
	}

	public override System.Collections.Generic.List<GameAffixInstance> AffixList
	{
		get
		{
			return Team.affixList;
		}
	}

	Projection projection
	{
		get { return GetComponent<Projection>(); }
	}

	void Start()
	{
	}

	/// <summary>
	/// Does nothing while the component is disabled; the jump argument is not passed on.
	/// </summary>
	public void Move(Vector3 pos, float jump, float time)
	{
		if (!enabled)
			return;
		projection.Move(pos, true, time, true);
		StartCoroutine(MoveSpeed(time));
	}

	IEnumerator MoveSpeed(float time)
	{
		var ani = GetComponent<Animator>();
		ani.CrossFade("move", 0.05f);
		// Speed is the inverse of the duration, so a 0.5 second move plays the "move" clip at
		// speed 2.
		float speed = 1.0f / time;
		ani.speed = speed;
		for (float i = 0; i < time;)
		{
			yield return 0;
			i +=Time.deltaTime;
		}
		// Resets to 1 only if the speed is still the one set here, so a later overlapping move
		// keeps its own speed.
		if (ani.speed == speed)
			ani.speed = 1;
	}

	public void BattleStart()
	{
		if (AI != null)
			AI.Play();
	}

	public void BattleEnd()
	{
		if (AI != null)
		{
			// While the game is still running the AI is simply stopped; otherwise a happy or
			// crying win event is forced on it according to Game.WinState.
			if (Game.isGameStart)
				AI.Stop();
			else if (Game.WinState == BattleWinState.Happy)
				AI.OnForcedEvent("Win_Happy");
			else
				AI.OnForcedEvent("Win_Cry");
		}
	}

	public override void OnCure(HitInfo hit)
	{
		Team.Cure(hit);
		HandleState(hit);
	}

	public override void OnHit(HitInfo hit)
	{
		if (isDead)
			return;
		// A unit with a team takes its hit through Team.OnHit, and states and KonkBack apply only
		// when the result is not a miss.
		if (Team)
		{
			var ret = Team.OnHit(this, hit);
			if (!ret.isMiss)
			{
				HandleState(hit);
				KonkBack(hit);
			}
		}
		else
			base.OnHit(hit);
	}

	protected override void HandleState(HitInfo hit)
	{
		if (Invincible)
			return;
		// Attaches with probability AttachStateRate times TriggerFactor, so 0.5 and 0.6 give 30%;
		// an attacker is required because its Value is passed to Attach.
		if (hit.AttachState != null
			&& UnityEngine.Random.Range(0f, 1f) <= hit.AttachStateRate * hit.TriggerFactor
			&& hit.Who != null)
			hit.AttachState.Attach(this, hit.Who.Value);
	}

	public override void Revive(TargetableObject who)
	{
		Team.Revive(who);
	}

	public override void Die(HitInfo hit)
	{
		// Target and Dead are set before base.Die runs, so the base logic already sees this unit
		// as the dead target.
		hit.Target = this;
		Dead = true;
		base.Die(hit);
	}
}
