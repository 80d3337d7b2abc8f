/*
 * Manages the enemy side of a stage from a single instance stored in Mono by Start. All static
 * members go through Mono, so Start must run first. Create clears old content and places random
 * monster groups and fixed monsters along the stage length. It scales their strength and leaves
 * every team inactive until EnemyTeam.CheckActive wakes it. Summons join Teams, while allied
 * summons go to OurTeam. Both are refused after game over, and Units offers a per-frame cache of
 * active living enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemys : MonoBehaviour
{

	static float EnemyLayerMax = -0;
	static float EnemyLayerMin = -4;
	/// <summary>
	/// Random depth between 0 and -4, used as the z of each new team or summon.
	/// </summary>
	static float EnemyLayer { get { return Random.Range(EnemyLayerMax, EnemyLayerMin); } }


	private static Enemys Mono;

	/// <summary>
	/// All enemy teams
	/// </summary>
	public List<EnemyTeam> Teams = new List<EnemyTeam>();

	/// <summary>
	/// Our summoner team
	/// </summary>
	public List<EnemyTeam> OurTeam = new List<EnemyTeam>();

	/// <summary>
	/// Only Teams is checked, not OurTeam; with no teams the result is true.
	/// </summary>
	public static bool isAllEnemyDie
	{
		get
		{
			for (int i = 0; i < Mono.Teams.Count; i++)
				if (!Mono.Teams[i].isAllDead)
					return false;
			return true;
		}
	}

	static int UnitsCnt;
	static List<TargetableObject> UnitsLs = new List<TargetableObject>();

	public static List<TargetableObject> Units
	{
		get
		{
			// The list is rebuilt at most once per frame and shared between callers.
			if (Time.frameCount != UnitsCnt)
			{
				// 清空
				if (UnitsLs.Count > 0)
					UnitsLs.Clear();
				// 重新獲取
				// 遍歷隊伍
				for (int i = 0; i < Mono.Teams.Count; i++)
				{
					EnemyTeam team = Mono.Teams [i];
					// 還沒啟動
					if (!team.isActiveAndEnabled)
						continue;
					// 全滅了
					if (team.isAllDead)
						continue;

					// 把所有 alive 的Unit 添加到 UnitsLs
					for (int j = 0; j < team.Units.Count; j++)
					{
						TargetableObject u = team.Units [j];
						if (u.isActiveAndEnabled && !u.isDead)
							UnitsLs.Add(u);
					}
				}
				UnitsCnt = Time.frameCount;
			}
			return UnitsLs;
		}
	}

	public static List<TargetableObject> Units_DisableAndEnable
	{
		get
		{
			// A new list is built on every call, including units of inactive teams.
			List<TargetableObject> ret = new List<TargetableObject>();
			// 遍歷隊伍
			for (int i = 0; i < Mono.Teams.Count; i++)
			{
				EnemyTeam team = Mono.Teams [i];
				// 全滅了
				if (team.isAllDead)
					continue;

				// 把所有 alive 的Unit 添加到 ret
				for (int j = 0; j < team.Units.Count; j++)
				{
					TargetableObject u = team.Units [j];
					if (!u.isDead)
						ret.Add(u);
				}
			}
			return ret;
		}
	}

	public static int Count
	{
		get
		{
			// Counts living units in Teams, active or not; OurTeam is not counted.
			int ret = 0;
			for (int i = 0; i < Mono.Teams.Count; i++)
			{
				var team = Mono.Teams[i];
				for (int j = 0; j < team.Units.Count; j++)
					if (!team.Units[j].isDead)
						ret++;
			}
			return ret;
		}
	}

	// Use this for initialization
	void Start()
	{
		Mono = this;
	}

	public void Create(Data_Stage stage, StageGroup _group)
	{
		Clear();
		// Get Difficulty Team numbers
		List<EnemyTeam> teams = stage.GetMonsterGroups();

		var screenwidth = ViewInfo.ScreenWorldSize.x;
		// Teams spread over the stage length minus one screen width, or the whole length when the
		// stage is not wider than the screen. With length 100, screen 20 and 3 teams, the offset
		// is 20. The second team then sits at 40 + 16 with up to ±10 of random jitter when not
		// flipped.
		var lengthwidth = stage.Length - screenwidth;
		if (lengthwidth <= 0)
			lengthwidth = stage.Length;
		var teamOffset = lengthwidth / (teams.Count + 1);

		int addIndex = 1;
		// 對應數量加入Unit 並且設定位置
		foreach (var team in teams)
		{
			float posX = teamOffset * addIndex;
			if (!Game.isFlip)
			{
				posX += 16;
				posX += teamOffset * Random.Range(-1f, 1f) * 0.5f;
			}
			else
				posX -= teamOffset * Random.Range(-1f, 1f) * 0.5f;
			Vector3 pos = new Vector3(posX, 2, EnemyLayer);
			team.transform.position = pos;
			team.transform.SetParent(transform);
			Teams.Add(team);

			team.SetStageStrength(stage, _group);
			// Teams start inactive and are only switched on by EnemyTeam.CheckActive.
			team.gameObject.SetActive(false);
			++addIndex;
		}

		// Fields Monster
		foreach (var fm in stage.FiexdMonsters)
		{
			// A fixed monster's MapPosition is a fraction of the stage length, mirrored when
			// flipped together with the offset's x; 0.3 on length 100 flipped gives x 70.
			GameObject team = new GameObject("Team", new System.Type[] { typeof(EnemyTeam) });
			var position = fm.MapPosition;
			var offest = (Vector3)fm.Offest;
			if (Game.isFlip)
			{
				position = 1 - position;
				offest.x *= -1;
			}
			var pos = new Vector3(stage.Length * position, 2, EnemyLayer);
			pos += offest;

			team.transform.position = pos;
			var t = team.GetComponent<EnemyTeam>();
			// The cast requires fm.enemy to be an EnemyUnit.
			var u = (EnemyUnit)t.AddUnit(fm.enemy);
			u.PlayDramaOnDebut = fm.PlayDramaOnDebut;
			u.PlayDramaOnDie = fm.PlayDramaOnDie;
			t.transform.SetParent(transform);
			t.SetStageStrength(stage, _group);
			Teams.Add(t);
			team.SetActive(false);
		}

		// Preloads skins for every team just created, inactive ones included.
		PreLoadSkin();
	}

	void PreLoadSkin()
	{
		foreach (var t in Teams)
		{
			foreach (var skin in t.GetComponentsInChildren<UnitSkin>())
				skin.PreLoad();
		}
	}

	/// <summary>
	/// Kill all enemies
	/// </summary>
	public static void KillAll()
	{
		for (int i = 0; i < Mono.Teams.Count; i++)
		{
			var team = Mono.Teams[i];
			// Only units in EnemyUnits are killed; other TargetableObjects in a team are left as
			// they are.
			for (int j = 0; j < team.EnemyUnits.Count; j++)
				team.EnemyUnits[j].Kill();
		}
	}

	public static void KillAllys()
	{
		for (int i = 0; i < Mono.OurTeam.Count; i++)
		{
			var team = Mono.OurTeam[i];
			for (int j = 0; j < team.EnemyUnits.Count; j++)
				team.EnemyUnits[j].Kill();
		}
	}

	/// <summary>
	/// Summon enemy to this scene
	/// </summary>
	/// <param name="list">List of unit that we want to summon</param>
	/// <param name="pos">Position of summon</param>
	/// <returns>The team that will join to Enemy team</returns>
	public static EnemyTeam SummonEnemys(List<TargetableObject> list, Vector3 pos)
	{
		return SummonEnemys(list, pos, false);
	}

	public static EnemyTeam SummonEnemys(List<TargetableObject> list, Vector3 pos, bool dropItem)
	{
		pos.z = EnemyLayer;
		// The team object sits at the ally focus while each summoned unit is placed at pos;
		// dropItem false marks the units as summons.
		GameObject GO_Team = new GameObject("Summon" + Random.Range(0, 99999), new System.Type[] { typeof(EnemyTeam) });
		GO_Team.transform.position = Allys.AllyFocus;
		EnemyTeam team = GO_Team.GetComponent<EnemyTeam>();
		for (int i = 0; i < list.Count; i++)
		{
			var u = list[i];
			var unit = team.AddUnit(u);
			GameAISystem.AddAI(unit.AI);
			unit.transform.position = pos;
			unit.isSummon = !dropItem;
			unit.AI.Play();
		}
		// After game over AddTeam destroys the team, yet the same reference is still returned.
		AddTeam(team);
		return team;
	}

	/// <summary>
	/// 增加一個單位的友軍
	/// </summary>
	/// <param name="obj"></param>
	public static TargetableObject AddAlly(TargetableObject obj, Vector3 pos)
	{
		var list = new List<TargetableObject>();
		list.Add(obj);
		var team = AddAlly(list, pos);
		// Returns the single clone made from obj, the first unit of the new team.
		return team.Units[0];
	}

	public static EnemyTeam AddAlly(List<TargetableObject> list, Vector3 pos)
	{
		pos.z = EnemyLayer;
		GameObject GO_Team = new GameObject("Summon" + Random.Range(0, 99999), new System.Type[] { typeof(EnemyTeam) });
		GO_Team.transform.position = Allys.AllyFocus;
		EnemyTeam team = GO_Team.GetComponent<EnemyTeam>();
		for (int i = 0; i < list.Count; i++)
		{
			var u = list[i];
			var unit = team.AddUnit(u);
			// Group "Ally" puts these units on the player's side; their team goes to OurTeam, so
			// it never counts toward isAllEnemyDie.
			unit.Value.Group = "Ally";
			GameAISystem.AddAI(unit.AI);
			unit.isSummon = true;
			unit.transform.position = pos;
			unit.AI.Play();
		}
		if (!Game.isGameOver)
		{
			Mono.OurTeam.Add(team);
			team.transform.SetParent(Mono.transform);
			team.SetStageStrength(Game.main.Stage, Game.main.Group);
		}
		else
			Destroy(team.gameObject);
		return team;
	}

	public static void AddTeam(EnemyTeam team)
	{
		if (!Game.isGameOver)
		{
			Mono.Teams.Add(team);
			team.transform.parent = Mono.transform;
			team.SetStageStrength(Game.main.Stage, Game.main.Group);
		}
		else
			Destroy(team.gameObject);
	}

	/// <summary>
	/// Clear ths instance.
	/// </summary>
	public void Clear()
	{
		Teams.Clear();
		OurTeam.Clear();
		// Destroys every child of this object, which includes all teams created, summoned or
		// added.
		foreach (Transform go in transform)
			Destroy(go.gameObject);
	}
}
