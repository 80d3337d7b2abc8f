/*
 * Boss controller. Debut plays an intro, then the boss idles 2 or 3 seconds, draws an attack from
 * SkillDice, plays an optional wind-up, and plays the attack animation stretched to a set time
 * while its timed events fire. It then goes back to Idle. Child weakness parts pass hits to
 * OntHit. When Hp reaches zero, all coroutines and invokes stop, Die runs, and Win follows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBoss : MonoBehaviour
{
	[System.Serializable]
	public class BossAttack
	{
		public string Name;

		public float Weight;

		public string StateName;

		public float time;

		public BossAttackPreMotion PreMotion;

		public List<BossAttackEvent> Events;
	}

	[System.Serializable]
	public class BossAttackPreMotion
	{
		public string PlayState;

		public GameObject TipObj;

		public float time;

		public string SoundPlay = string.Empty;
	}

	[System.Serializable]
	public class BossAttackEvent
	{
		public float TimeScale;

		public GameObject CreateObject;

		public float ShakeTime;

		public float ShakeScale;

		public Projection CreatePorjection;

		public Transform ProjectionEndPos;

		public float ProjectionTime;

		public float ProjectionJump;

		public float DmgPower;

		public Collider2D Area;

		public List<BossSummonData> SummonList;

		public string SoundPlay = string.Empty;
	}

	[System.Serializable]
	public class BossSummonData
	{
		public EnemyUnit Unit;

		public List<Transform> StartPosition;

		public Vector3 AddForce;

		public float ForcePoewer;
	}

	public Animator ani;

	public List<BossAttack> Attacks = new List<BossAttack>();

	public float DebutTimes;

	public List<BossAttackEvent> DebutEvents;

	public bool isDead;

	public float MaxHp = 100f;

	public float Hp;

	public Damage Dmg;

	public string PlayMusic = "Boss_Dragon";

	public string SoundDead = string.Empty;

	private List<EnemyBossWeakness> _weakness;

	private WeightDice<BossAttack> SkillDice = new WeightDice<BossAttack>();

	/// <summary>
	/// On first read, collects the child weakness components and points each at this boss. Parts
	/// added later are never picked up.
	/// </summary>
	private List<EnemyBossWeakness> Weakness
	{
		get
		{
			if (_weakness == null)
			{
				_weakness = new List<EnemyBossWeakness>();
				EnemyBossWeakness[] componentsInChildren = GetComponentsInChildren<EnemyBossWeakness>();
				foreach (EnemyBossWeakness enemyBossWeakness in componentsInChildren)
				{
					_weakness.Add(enemyBossWeakness);
					enemyBossWeakness.Target = this;
				}
			}
			return _weakness;
		}
	}

	/// <summary>
	/// Builds a new "Group" GameObject with an EnemyTeam at Allys.AllyFocus on every read, with the
	/// weakness parts as its units.
	/// </summary>
	protected EnemyTeam WeaknessTeam
	{
		get
		{
			EnemyTeam enemyTeam = new GameObject("Group")
			{
				transform = 
				{
					position = Allys.AllyFocus
				}
			}.AddComponent<EnemyTeam>();
			foreach (EnemyBossWeakness item in Weakness)
			{
				enemyTeam.Units.Add(item);
			}
			return enemyTeam;
		}
	}

	/// <summary>
	/// Resets Hp and isDead, and adds each attack to SkillDice with its Weight.
	/// </summary>
	private void OnEnable()
	{
		Hp = MaxHp;
		isDead = false;
		foreach (BossAttack attack in Attacks)
		{
			SkillDice.Add(attack, attack.Weight);
		}
	}

	public void Debut()
	{
		StartCoroutine(DoDebut());
	}

	/// <summary>
	/// Hides mana and skills and shows the boss HP bar. After one frame it starts the Debut state.
	/// A second frame wait lets the transition begin, so the target state's length can be read.
	/// </summary>
	private IEnumerator DoDebut()
	{
		ani.gameObject.SetActive(true);
		JumpSystem.Cancel();
		ManaSystem.SetActive(false);
		SkillSystem.SetViewable(false);
		UI_BossHp.SetViewable(true);
		yield return 0;
		Music.Stop(1f);
		ani.CrossFade("Debut", 0.1f);
		OnBossFind.Main(this);
		yield return 0;
		AnimatorStateInfo info = ani.IsInTransition(0) ? ani.GetNextAnimatorStateInfo(0) : ani.GetCurrentAnimatorStateInfo(0);
		float length = info.length;
		// Scales the clip to last DebutTimes. For example, a 2 s clip with DebutTimes 4 plays at
		// speed 0.5.
		ani.speed = length / DebutTimes;
		foreach (BossAttackEvent ev in DebutEvents)
		{
			StartCoroutine(DoAttackEvent(ev, DebutTimes));
		}
		for (float timer = 0f; timer < DebutTimes; timer += Time.deltaTime)
		{
			yield return 0;
		}
		// After the intro, the weakness team joins the enemies, mana and skills return, and boss
		// music starts.
		Enemys.AddTeam(WeaknessTeam);
		OnBossFind.OnBossStart(this);
		ManaSystem.SetActive(true);
		SkillSystem.SetViewable(true);
		UI_BossHp.StartUpdate();
		Music.Play(PlayMusic, 0f);
		Idle();
	}

	/// <summary>
	/// Resets the speed set by a stretched animation. Random.Range with ints excludes 4, so Next
	/// runs after 2 or 3 seconds.
	/// </summary>
	private void Idle()
	{
		ani.CrossFade("Idle", 0.1f);
		ani.speed = 1f;
		Invoke("Next", Random.Range(2, 4));
	}

	private void Next()
	{
		StartCoroutine(DoAttack(SkillDice.Cast()));
	}

	/// <summary>
	/// Returns the damage so the weakness part can display it. isDead makes the death branch run
	/// once. StopAllCoroutines and CancelInvoke cut any running attack and the pending Next before
	/// Die. Later hits still reduce Hp.
	/// </summary>
	public float OntHit(HitInfo hit)
	{
		float damage = hit.damage.GetDamage();
		SendMessage("Sound_Hurt", SendMessageOptions.DontRequireReceiver);
		Hp -= damage;
		if (Hp <= 0f && !isDead)
		{
			isDead = true;
			SpriteShine[] componentsInChildren = GetComponentsInChildren<SpriteShine>();
			foreach (SpriteShine spriteShine in componentsInChildren)
			{
				spriteShine.gameObject.SetActive(false);
			}
			StopAllCoroutines();
			CancelInvoke();
			Die();
			JumpSystem.Cancel();
			FallingSystem.Cancel();
			SkillSystem.SetViewable(false);
			ManaSystem.SetActive(false);
			// Win cancels this slow-down by the same "BossDie" key.
			BulletTime.SetValue("BossDie", 0.5f);
			Music.Stop(2f);
			if (SoundDead != string.Empty)
			{
				Sound.Play(SoundDead);
			}
			Invoke("Win", 2.5f);
		}
		return damage;
	}

	private void Win()
	{
		UI_BossHp.SetViewable(false);
		ManaSystem.SetActive(true);
		BulletTime.Cancel("BossDie");
		SkillSystem.SetViewable(true);
		Music.Play("Win", 0f);
	}

	/// <summary>
	/// Empty hook, and subclasses play their death animation here.
	/// </summary>
	public virtual void Die()
	{
	}

	/// <summary>
	/// Waits time × TimeScale, then fires each set part in order: sound, copy of an activated
	/// object, camera shake, projection, area damage and summons.
	/// </summary>
	private IEnumerator DoAttackEvent(BossAttackEvent e, float time)
	{
		for (float timer = 0f; timer < time * e.TimeScale; timer += Time.deltaTime)
		{
			yield return 0;
		}
		if (e.SoundPlay != string.Empty)
		{
			Sound.Play(e.SoundPlay);
		}
		if (e.CreateObject != null)
		{
			GameObject obj = e.CreateObject;
			GameObject newObj = (GameObject)Object.Instantiate(obj, obj.transform.position, obj.transform.rotation);
			newObj.SetActive(true);
		}
		if (e.ShakeTime > 0f)
		{
			StageCamera.Shake(e.ShakeTime, e.ShakeScale);
		}
		if (e.CreatePorjection != null)
		{
			Projection pjObj = e.CreatePorjection;
			GameObject newPjObj = (GameObject)Object.Instantiate(pjObj.gameObject, pjObj.transform.position, pjObj.transform.rotation);
			Projection Pj = newPjObj.GetComponent<Projection>();
			// For example, ProjectionTime 0.25 on a 4 s attack gives a 1 s flight and lifetime.
			float pjTime = time * e.ProjectionTime;
			Pj.LifeTime = pjTime;
			Pj.Move(e.ProjectionEndPos.position, e.ProjectionJump, pjTime);
			newPjObj.SetActive(true);
		}
		if (e.DmgPower > 0f)
		{
			// Hits every ally unit whose position lies inside Area with Dmg scaled by DmgPower.
			Damage dmg = Dmg * e.DmgPower;
			foreach (AllyTeam allyTeam in AllyTeam.Teams.Values)
			{
				foreach (AllyUnit unit in allyTeam.Units)
				{
					if (e.Area.OverlapPoint(unit.transform.position))
					{
						HitInfo hit = HitInfo.Get(null, unit);
						hit.damage = dmg;
						OnUnitGetHit.Main(hit);
					}
				}
			}
		}
		if (e.SummonList.Count <= 0)
		{
			yield break;
		}
		// All units from one event share one new team at AllyFocus.
		EnemyTeam team = new GameObject("Summon", typeof(EnemyTeam))
		{
			transform = 
			{
				position = Allys.AllyFocus
			}
		}.GetComponent<EnemyTeam>();
		foreach (BossSummonData sum in e.SummonList)
		{
			TargetableObject unit2 = team.AddUnit(sum.Unit);
			Transform startposition = sum.StartPosition[Random.Range(0, sum.StartPosition.Count)];
			unit2.transform.position = startposition.position;
			Projection component = unit2.GetComponent<Projection>();
			if (component != null)
			{
				component.AddForce(sum.AddForce, sum.ForcePoewer, sum.ForcePoewer, 1f);
			}
		}
		Enemys.AddTeam(team);
	}

	/// <summary>
	/// Any tip object is hidden again once the wind-up ends.
	/// </summary>
	private IEnumerator DoAttack(BossAttack attack)
	{
		if (attack.PreMotion.time > 0f)
		{
			ani.CrossFade(attack.PreMotion.PlayState, 0.1f);
			if (attack.PreMotion.TipObj != null)
			{
				attack.PreMotion.TipObj.SetActive(true);
			}
			if (attack.PreMotion.SoundPlay != string.Empty)
			{
				Sound.Play(attack.PreMotion.SoundPlay);
			}
			for (float timer = 0f; timer < attack.PreMotion.time; timer += Time.deltaTime)
			{
				yield return 0;
			}
			if (attack.PreMotion.TipObj != null)
			{
				attack.PreMotion.TipObj.SetActive(false);
			}
		}
		ani.CrossFade(attack.StateName, 0.1f);
		yield return 0;
		// Same one-frame wait as the debut, so the new state's length is read before setting the
		// speed.
		AnimatorStateInfo info = ani.IsInTransition(0) ? ani.GetNextAnimatorStateInfo(0) : ani.GetCurrentAnimatorStateInfo(0);
		float length = info.length;
		ani.speed = length / attack.time;
		foreach (BossAttackEvent ev in attack.Events)
		{
			StartCoroutine(DoAttackEvent(ev, attack.time));
		}
		// Idle follows after attack.time, whether or not every event has fired.
		for (float timer2 = 0f; timer2 < attack.time; timer2 += Time.deltaTime)
		{
			yield return 0;
		}
		Idle();
	}
}
