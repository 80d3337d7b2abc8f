/*
 * Drives stage progression: a coroutine started by Play ticks every ForwardEventTime seconds,
 * activates enemy teams near the camera, pulls teams with a living unit in view into the static
 * fight list, and then either checks whether the fight is over or walks the allies forward. Moves
 * are issued by MoveTo as timed UnitForward commands, which FixedUpdate expires one by one while
 * also clamping units to the stage and firing position-triggered stories. Static state
 * (isFighting, isForward, FightTeams, Storys, ForwardPosition) is shared with the boss, chase,
 * flee and defensive processes. The static entry points go through the instance stored in Awake,
 * so Awake must run before Play or Stop.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameAdvance : MonoBehaviour
{
	//当前关卡
	public Game game;
	//单利
	private static GameAdvance main;
	//是否正在运行
	private bool isPlay = false;
	//敌人系统
	public Enemys EnemySys;
	//我方系统
	public Allys allys;
	//下一关提示
	public GameObject NextTip;
	/// <summary>
	/// True between OnNextStart and OnNextEnd; during that span the advance loop skips all its work
	/// and CheckProcess returns false.
	/// </summary>
	private bool isNexting;

	/// <summary>
	/// Set by AddBattleTarget and cleared only by FightEnd; while true, the loop checks for battle
	/// end instead of advancing.
	/// </summary>
	public static bool isFighting = false;	// 战斗中标识
	/// <summary>
	/// Gates both AllyAdvance in the loop and the position clamping in UnitInView; the process
	/// classes switch it off during cutscenes.
	/// </summary>
	public static bool isForward = false;
	/// <summary>
	/// Pending position-triggered stories; CheckStory removes each one as it plays, so a story
	/// fires at most once per LoadStory.
	/// </summary>
	public static List<Data_Stage.StoryObj> Storys = new List<Data_Stage.StoryObj>();

	static List<EnemyTeam> FightTeams = new List<EnemyTeam>();

	//移动速度
	private float ForwardSpeed = 2.5f;
	/// <summary>
	/// Both the tick period of the advance coroutine and the time budget of one advance step.
	/// </summary>
	private float ForwardEventTime = 0.75f;
	/// <summary>
	/// Passed to each UnitForward; the remainder ForwardEventTime - MoveTime (0.25 s) is the window
	/// for the random start delays in MoveTo.
	/// </summary>
	private float MoveTime = 0.5f;

	private List<UnitForward> forwardCmd = new List<UnitForward>();
	private List<EnemyTeam> DelEnemyTeam = new List<EnemyTeam>();
	/// <summary>
	/// Scratch lists, so that FightTeams and forwardCmd are not modified while they are being
	/// iterated.
	/// </summary>
	private List<UnitForward> DelUnitForward = new List<UnitForward>();

	/// <summary>
	/// Last destination that MoveTo gave each ally, read back through GetUnitPos.
	/// </summary>
	static Dictionary<TargetableObject, Vector3> ForwardPosition = new Dictionary<TargetableObject, Vector3>();

	/// <summary>
	/// 战斗焦点
	/// </summary>
	public static Vector3 EnemyFocus
	{
		// Uses the locked target if there is one; otherwise it averages every living, active unit
		// in a fight team that is not wiped out and lies within 16 units of the ally focus. For
		// example, qualifying units at x=10 and x=14 give x=12. Vector3.zero is returned when no
		// unit qualifies.
		get
		{
			//锁定了目标
			if (TargetSystem.LockTarget != null)
			{
				return TargetSystem.LockTarget.transform.position;
			}

			Vector3 ally = Allys.AllyFocus;
			Vector3 tmp = Vector3.zero;
			int tx = 0;
			for (int a = 0; a < FightTeams.Count; a++)
			{
				EnemyTeam team = FightTeams[a];
				if (team.isAllDead)
				{
					continue;
				}

				for (int b = 0; b < team.Units.Count; b++)
				{
					if (team.Units[b].isDead)
					{
						continue;
					}

					if (!team.Units[b].isActiveAndEnabled)
					{
						continue;
					}

					Vector3 pos = team.Units[b].transform.position;
					if (Vector3.Distance(pos, ally) < 16.0f)
					{
						tmp += pos;
						tx++;
					}
				}
			}

			if (tx == 0)
			{
				return Vector3.zero;
			}

			return tmp / tx;
		}
	}

	void Awake()
	{
		main = this;
	}

	/// <summary>
	/// Copies the stage's stories into the shared list, so the removals done by CheckStory leave
	/// stage.GameStorys untouched.
	/// </summary>
	public static void LoadStory(Data_Stage stage)
	{
		Storys.Clear();
		foreach (Data_Stage.StoryObj story in stage.GameStorys)
		{
			Storys.Add(story);
		}
	}

	public static void Play()
	{
		// Stopping first keeps a single advance loop running even when Play is called again.
		main.StopAllCoroutines();
		main.StartCoroutine(main.UpdateGameAdbance());
		main.isPlay = true;

		// The tip sits 2 units from the stage end in the direction of travel: near x=0 on a
		// flipped stage, otherwise at GameLength-2.
		if (Game.isFlip)
		{
			main.NextTip.transform.position = new Vector3(2, 6, 0);
		}
		else
		{
			main.NextTip.transform.position = new Vector3(Game.GameLength - 2, 6, 0);
		}
	}

	public static void Stop()
	{
		main.StopAllCoroutines();
		main.FightEnd();
		main.allys.BattleEnd();
		main.forwardCmd.Clear();
		main.isPlay = false;
		main.NextTip.SetActive(false);
	}

	public void Restart()
	{
		FightEnd();
		forwardCmd.Clear();
	}

	/// <summary>
	/// 推进线程
	/// </summary>
	IEnumerator UpdateGameAdbance()
	{
		// Order within a tick matters: activation and search run first and may set isFighting, and
		// only then does the loop choose between checking for battle end and advancing. The wait
		// adds up scaled Time.deltaTime, so slowing the time scale also slows the ticks.
		allys.BattleStart();

		while (true)
		{
			if (!isNexting)
			{
				ActiveEnemys();
				SearchEnemys();
				if (isFighting)
				{
					CheckBattleEnd();
				}
				else if (isForward)
				{
					AllyAdvance();
				}
			}

			float times = 0.0f;
			while (times < ForwardEventTime)
			{
				yield return 0;
				times += Time.deltaTime;
			}
		}
	}

	/// <summary>
	///  检查推进环节
	/// </summary>
	public bool CheckProcess()
	{
		// Returns true when the current stretch of the stage should end. The end zone is 2 units
		// from the stage end, or 5 while fleeing; for example, with GameLength 40 unflipped, an
		// ally focus at x=38.5 is past 38. Reaching the zone ends the stretch only when no fight
		// is on and the stage isn't advanced by a button; while fleeing with isGoEnd set and
		// allies alive, it ends even during a fight.
		if (GameDefensiveProcess.isDefensive)
		{
			return false;
		}

		if (isNexting)
		{
			return false;
		}

		bool isEnd = false;
		float x = allys.Focus.x;
		// The tip and the end check are only evaluated once stories are exhausted and no drama is
		// playing.
		if (isPlay && !DramaSystem.isPlayng && Storys.Count <= 0)
		{
			bool isPlayerInEnd = false;
			if (Game.isFlip)
			{
				isPlayerInEnd = x < (GameFleeProcess.isFlee ? 5.0f : 2.0f);
			}
			else
			{
				isPlayerInEnd = x > Game.GameLength - (GameFleeProcess.isFlee ? 5.0f : 2.0f);
			}

			if (isPlayerInEnd && !isFighting)
			{
				if (!game.Stage.isButtonNext)
				{
					isEnd = true;
				}
			}
			else if (isPlayerInEnd && GameFleeProcess.isFlee && GameFleeProcess.isGoEnd && !allys.isAllDead)
			{
				isEnd = true;
			}

			// Shows the tip when no fight is on and the group isn't at its last stage;
			// button-advanced stages show it regardless.
			NextTip.SetActive(!isFighting && !game.Group.isStageEnd && !game.Stage.isButtonNext);
			if (game.Stage.isButtonNext)
			{
				NextTip.SetActive(true);
			}
		}
		else
		{
			NextTip.SetActive(false);
		}

		return isEnd;
	}

	public void OnNextStart()
	{
		NextTip.SetActive(false);
		isNexting = true;
	}

	public void OnNextEnd()
	{
		isNexting = false;
	}

	/// <summary>
	/// 检查剧情自动播放
	/// </summary>
	public void CheckStory()
	{
		// Fires the first pending story whose trigger point the camera has passed. story.port is a
		// fraction of stage length clamped so the point stays 8 units from either edge: with
		// GameLength 40, a port of 0.1 becomes 0.2, and an unflipped camera at x=8 gives p=0.2 and
		// triggers it. Flipped stages compare against the mirrored fraction 1-s. At most one story
		// starts per call because of the break.
		if (!Game.isGameStart)
		{
			return;
		}

		if (Game.isAnimationPlaying)
		{
			return;
		}

		float x = StageCamera.main.transform.position.x;
		Data_Stage.StoryObj cur = null;
		for (int a = 0; a < Storys.Count; a++)
		{
			Data_Stage.StoryObj story = Storys[a];
			float s = Mathf.Clamp(story.port, 8.0f / Game.GameLength, (Game.GameLength - 8.0f) / Game.GameLength);
			float p = x / Game.GameLength;

			bool inPort = false;
			if (Game.isFlip)
			{
				inPort = p <= 1.0f - s;
			}
			else
			{
				inPort = p >= s;
			}

			if (inPort)
			{
				cur = story;
				break;
			}
		}

		if (cur != null)
		{
			Storys.Remove(cur);
			DramaSystem.Play(cur.Story);
		}
	}

	/// <summary>
	/// 检测游戏结束
	/// </summary>
	public bool CheckGameOver()
	{
		return allys.isAllDead;
	}

	//激活敌人
	void ActiveEnemys()
	{
		// Each team decides its own activation from the camera centre and a radius of 16.
		Vector3 viewCenter = StageCamera.main.transform.position;
		for (int a = 0; a < EnemySys.Teams.Count; a++)
		{
			EnemyTeam team = EnemySys.Teams[a];
			team.CheckActive(viewCenter, 16.0f); 
			
		}
	}

	//搜索敌人
	void SearchEnemys()
	{
		// A team joins the fight when it is active in the hierarchy, not already fighting, and has
		// any living unit within 8 units of the camera. Vector2.Distance drops z, so depth offsets
		// don't count.
		Vector3 viewCenter = StageCamera.main.transform.position;
		for (int a = 0; a < EnemySys.Teams.Count; a++)
		{
			EnemyTeam team = EnemySys.Teams[a];
			if (!team.gameObject.activeInHierarchy)
			{
				continue;
			}

			if (FightTeams.Contains(team))
			{
				continue;
			}

			for (int b = 0; b < team.Units.Count; b++)
			{
				TargetableObject anim = team.Units[b];
				if (anim.isDead)
				{
					continue;
				}

				//在视野范围内
				float distance = Vector2.Distance(anim.transform.position, viewCenter);
				if (distance <= 8.0f)
				{
					AddBattleTarget(team);
				}
			}
		}
	}

	//搜索战斗结束
	void CheckBattleEnd()
	{
		// Collects wiped-out teams first and removes them afterwards; FightEnd runs as soon as the
		// list becomes empty.
		DelEnemyTeam.Clear();

		for (int a = 0; a < FightTeams.Count; a++)
		{
			EnemyTeam team = FightTeams[a];
			if (team.isAllDead)
			{
				DelEnemyTeam.Add(team);
			}
		}

		for (int a = 0; a < DelEnemyTeam.Count; a++)
		{
			FightTeams.Remove(DelEnemyTeam[a]);
			if (FightTeams.Count <= 0)
			{
				FightEnd();
				break;
			}
		}
	}

	//我方单位推进
	void AllyAdvance()
	{
		// Targets a point 2.5 × 0.75 = 1.875 units past the lead ally in the travel direction, at
		// fixed height 2; for example, a lead at x=10 gives 11.875, or 8.125 on a flipped stage.
		Vector3 focus = allys.First;
		Vector3 targetPos = focus + Vector3.right * ForwardSpeed * ForwardEventTime * (Game.isFlip ? -1 : 1);
		targetPos.y = 2.0f;
		MoveTo(targetPos);
	}

	//添加战斗目标
	void AddBattleTarget(EnemyTeam enemy)
	{
		// The duplicate check keeps repeated calls from SearchEnemys (one per unit in range) from
		// adding a team twice.
		if (FightTeams.Contains(enemy))
		{
			return;
		}

		isFighting = true;
		FightTeams.Add(enemy);

		List<Transform> objs = new List<Transform>();
		for (int a = 0; a < FightTeams.Count; a++)
		{
			EnemyTeam team = FightTeams[a];
			for (int b = 0; b < team.Transfroms.Count; b++)
			{
				objs.Add(team.Transfroms[b]);
			}
		}
	}

	void FightEnd()
	{
		// Ending a fight regroups the living allies on their current focus.
		FightTeams.Clear();
		isFighting = false;
		MoveTo(allys.Focus);
	}

	void MoveTo(Vector3 pos)
	{
		// Replaces every pending command. Each living, enabled ally gets a random start delay
		// between 0.2·dt and dt (0.05–0.25 s) and a slot in a staggered line: the first slot is
		// pos + (0,0,5), and each next slot steps back against the travel direction by
		// offset/Units.Count and 0.15 further in z. With a screen 20 units wide and 4 units, the
		// step is 1.25, giving x offsets 0, -1.25, -2.5, -3.75. Skipped units don't consume a
		// slot, yet the step still divides by the full unit count.
		float dt = ForwardEventTime - MoveTime;
		float p = Game.isFlip ? -1.0f : 1.0f;
		forwardCmd.Clear();
		pos.z = 0;
		float offset = ViewInfo.ScreenWorldSize.x / 4;
		
		Vector3 target = Vector3.forward * 5.0f;
		Vector3 off = Vector3.left * (offset / Allys.Units.Count) * p;
		List<AllyUnit> list = Allys.Units;
		for (int a = 0; a < list.Count; a++)
		{
			AllyUnit unit = list[a];
			if (unit.isDead)
			{
				continue;
			}
			if (!unit.enabled)
			{
				continue;
			}

			float t = UnityEngine.Random.Range (dt * 0.2f, dt);
            Vector3 pos2 = pos + target;
            forwardCmd.Add (new UnitForward (unit, t, MoveTime, pos2));

			target += off + Vector3.forward * 0.15f;

            ForwardPosition [unit] = pos2;
		}
	}

	void FixedUpdate()
	{
		DelUnitForward.Clear();
		for (int a = 0; a < forwardCmd.Count; a++)
		{
			UnitForward f = forwardCmd[a];
			if (f.isTimesUp)
			{
				DelUnitForward.Add(f);
			}
		}
		for (int a = 0; a < DelUnitForward.Count; a++)
		{
			forwardCmd.Remove(DelUnitForward[a]);
		}

		UnitInView();
		CheckStory();
	}

	void UnitInView()
	{
		// Only active while advancing; allies are held within [0, GameLength] and fighting enemies
		// within [0.5, GameLength-0.5].
		if (!isForward)
		{
			return;
		}

		List<AllyUnit> allys = Allys.Units;
		for (int a = 0; a < allys.Count; a++)
		{
			AllyUnit ally = allys[a];
			if (ally == null)
			{
				continue;
			}

			if (ally.isDead)
			{
				continue;
			}

			Vector3 pos = ally.transform.position;
			if (pos.x < 0 || pos.x > Game.GameLength)
			{
				pos.x = Mathf.Clamp(pos.x, 0, Game.GameLength);
				ally.transform.position = pos;
			}
		}

		for (int a = 0; a < FightTeams.Count; a++)
		{
			EnemyTeam team = FightTeams[a];
			for (int b = 0; b < team.EnemyUnits.Count; b++)
			{
				EnemyUnit enemy = team.EnemyUnits[b];
				if (enemy.isDead)
				{
					continue;
				}

				if (!enemy.isActiveAndEnabled)
				{
					continue;
				}

				Vector3 pos = enemy.transform.position;
				if (pos.x < 0.5f || pos.x > Game.GameLength - 0.5f)
				{
					pos.x = Mathf.Clamp(pos.x, 0.5f, Game.GameLength - 0.5f);
					enemy.transform.position = pos;
				}
			}
		}
	}

    public static Vector3 GetUnitPos (TargetableObject t)
    {
        // Units that MoveTo never placed get a Vector3.zero entry stored and returned.
        if (!ForwardPosition.ContainsKey (t))
        {
            ForwardPosition [t] = Vector3.zero;
        }
        return ForwardPosition [t];
    }

	/// <summary>
	/// A delayed move order for one ally; its countdown field, time, is reduced by isTimesUp.
	/// </summary>
	public class UnitForward
	{
		public AllyUnit unit;
		public float time;
		public float MoveTime;

		public Vector3 pos;

		public UnitForward(AllyUnit u, float t, float mt, Vector3 p)
		{
			unit = u;
			time = t;
			pos = p;
			MoveTime = mt;
		}

		public bool isTimesUp
		{
			// The countdown is frozen while fleeing or defending, so the command stays queued. At
			// zero, a living unit whose GameAI has CompressionTimeScale > 0 receives the "Forward"
			// event. The inner if is the unbraced body of the isDead check, and dead units expire
			// without an event.
			get
			{
				if (GameFleeProcess.isFlee)
				{
					return false;
				}

				if (GameDefensiveProcess.isDefensive)
				{
					return false;
				}

				time -= Time.deltaTime;
                GameAI gameAi = unit.GetComponent<GameAI> ();
				if (time <= 0)
				{
					if (!unit.isDead)
                    //加速可能改变attackspeed
                    if (gameAi.CompressionTimeScale > 0f)
                        gameAi.OnForcedEvent("Forward");
					return true;
				}
				return false;
			}
		}
	}
}
