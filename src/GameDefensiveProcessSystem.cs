/*
 * Runs a defence mode: StartDefensive starts one spawner coroutine per unit group, and each keeps
 * an ally or enemy group topped up at random viewport positions. Live counts are kept per prefab
 * name, and they drop when a spawned unit's checker component is disabled. AddProgress advances a
 * counter; on reaching the maximum, End plays a three-second cutscene on the defended unit and
 * Stop halts every coroutine, the spawners included. While isDefensive is true, GameAdvance skips
 * its end check and UnitForward countdowns freeze.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameDefensiveProcess : GameBattleProcess
{
	private static GameDefensiveProcess main;

	/// <summary>
	/// Keyed by prefab name, so ally and enemy groups that share a prefab name share one count.
	/// </summary>
	static Dictionary<string, int> UnitCount = new Dictionary<string, int>();

	public static float ProgressNow = 0.0f;
	public static float ProgressMax = 0.0f;

	public static List<GameDefensiveProcessUnits> ProcessAllys = null;
	public static List<GameDefensiveProcessUnits> ProcessEnemys = null;

	public static bool isDefensive = false;
	static TargetableObject Defensive;

	/// <summary>
	/// Before StartDefensive sets a maximum, this is 0/0, which yields NaN for floats.
	/// </summary>
	public static float ProcessRate { get { return ProgressNow / ProgressMax; } }

	List<TargetableObject> createLs = new List<TargetableObject>();

	void Awake()
	{
		main = this;
	}

	public static void StartDefensive(TargetableObject def, int progressMax, List<GameDefensiveProcessUnits> ally,
		List<GameDefensiveProcessUnits> enemy, float time, bool flip)
	{
		// main is assigned in Awake and the coroutines run on it.
		main.StartCoroutine(main.DoDebut(def, progressMax, ally, enemy, time, flip));
	}

	IEnumerator DoDebut(TargetableObject def, int progressMax, List<GameDefensiveProcessUnits> ally,
		List<GameDefensiveProcessUnits> enemy, float time, bool flip)
	{
		isPlaying = true;

		Defensive = def;
		ProgressNow = 0.0f;
		ProgressMax = progressMax;
		UI_DefensiveModeProgress.Play(flip);

		// Spawners start one frame after the progress UI; isDefensive is only set after they are
		// launched.
		yield return 0;

		foreach (GameDefensiveProcessUnits u in ally)
		{
			StartCoroutine(CheckUnits(u, true));
		}

		foreach (GameDefensiveProcessUnits u in enemy)
		{
			StartCoroutine(CheckUnits(u, false));
		}

		isDefensive = true;
		isPlaying = false;
	}

	IEnumerator End(float time)
	{
		// Order: clear enemies, cut to the defended unit and send it "Upgrade", wait time plus 0.5
		// s, restore the allies and advance, then Stop the spawners and kill the enemies once
		// more.
		isPlaying = true;
		JumpSystem.Cancel();
		ProgressNow = 0.0f;

		ScreenEffect.PlayMovieEffect(true, time / 2);
		ManaSystem.SetActive(false);
		Enemys.KillAll();
		game.DisplayBattleUI(false);

		GameAdvance.isForward = false;
		StageCamera.LookAt(Defensive.transform);
		GameAdvance.Stop();
		// 冻结我方已经在场上的部分
		GameAISystem.StopAIGroup("Ally");
		Defensive.AI.OnForcedEvent("Upgrade");
        
		{
			float t = 0.0f;
			while (t < time)
			{
				yield return 0;
				t += Time.deltaTime;
			}
		}

		StageCamera.ClearLookAt ();
        
		ScreenEffect.PlayMovieEffect(false, 0.5f);
		{
			float t = 0.0f;
			while (t < 0.5f)
			{
				yield return 0;
				t += Time.deltaTime;
			}
		}

		GameAISystem.PalyAIGroup("Ally");
		GameAdvance.Play();
		GameAdvance.isForward = true;
		ManaSystem.SetActive(true);
		game.DisplayBattleUI(true);

		Stop();
		Enemys.KillAll();
		isPlaying = false;
	}

	public static void Stop()
	{
		main.StopAllCoroutines();
		isDefensive = false;
	}

	IEnumerator CheckUnits(GameDefensiveProcessUnits units, bool isAlly)
	{
		// Resets the count for this prefab name each time a group starts.
		UnitCount[units.Enemys.name] = 0;
		// Starting at TimeCreate makes the first batch spawn on the first frame after
		// TimeStartWait.
		float createTime = units.TimeCreate;
		{
			float t = 0.0f;
			while (t < units.TimeStartWait)
			{
				yield return 0;
				t += Time.deltaTime;
			}
		}

		while (true)
		{
			if (UnitCount[units.Enemys.name] < units.MaxCount)
			{
				createTime += Time.deltaTime;
				if (createTime >= units.TimeCreate)
				{
					createTime = 0.0f;
					// The int overload of Random.Range excludes its maximum, so counts run from
					// CreateCountMin to CreateCountMax-1.
					int count = UnityEngine.Random.Range(units.CreateCountMin, units.CreateCountMax);
					// Caps the batch at the remaining room: MaxCount 5 with 3 alive and a roll of
					// 4 spawns 2.
					count = Mathf.Min(units.MaxCount - UnitCount[units.Enemys.name], count);
					CreateUnit(units.ScreenPortMin, units.ScreenPortMax, units.Enemys, count, isAlly);
				}
			}
			yield return 0;
		}
	}

	void CreateUnit(float portMin, float portMax, TargetableObject unit, int count, bool isAlly)
	{
		// The count is raised before spawning, so the cap holds for the whole batch.
		UnitCount[unit.name] += count;
		createLs.Clear();
		createLs.Add(unit);

		for (int a = 0; a < count; a++)
		{
			float x = UnityEngine.Random.Range(portMin, portMax);
			// x is a horizontal viewport fraction turned into a world position, with height fixed
			// at 2.
			Vector3 pos = StageCamera.GetWolrdPosByViewport(Vector2.right * x);
			pos.y = 2.0f;
			if (isAlly)
			{
				// The checker goes on the first unit of each spawned team and reports that unit's
				// object name when disabled.
				Enemys.AddAlly(createLs, pos).Units[0].gameObject.AddComponent<GameDefensiveProcessCheckEnemyDie>();
			}
			else
			{
				Enemys.SummonEnemys(createLs, pos).Units[0].gameObject.AddComponent<GameDefensiveProcessCheckEnemyDie>();
			}
		}
	}

	public static void OnUnitDie(string name)
	{
		// Any disable of a checked object lowers the count, and the name must already be a key or
		// the indexer throws.
		UnitCount[name]--;
	}

	public static void AddProgress()
	{
		// Progress is ignored outside defence mode and never exceeds ProgressMax.
		if (!isDefensive)
		{
			return;
		}

		ProgressNow = Mathf.Min(ProgressNow + 1, ProgressMax);
		// End starts when the maximum is reached and resets ProgressNow to 0 itself.
		if (ProgressNow == ProgressMax && isDefensive)
		{
			main.StartCoroutine(main.End(3.0f));
		}
	}
}

/// <summary>
/// Inspector settings for one spawner: viewport fraction range, prefab, live cap, batch size range
/// with an exclusive maximum, initial delay and seconds between batches.
/// </summary>
[Serializable]
public class GameDefensiveProcessUnits
{
	public float ScreenPortMin;
	public float ScreenPortMax;

	public TargetableObject Enemys;

	public int MaxCount;
	public int CreateCountMin;
	public int CreateCountMax;

	public float TimeStartWait;
	public float TimeCreate;
}

public class GameDefensiveProcessCheckEnemyDie : MonoBehaviour
{
	/// <summary>
	/// Reports the object name so the defence mode can free a slot for that prefab.
	/// </summary>
	void OnDisable()
	{
		GameDefensiveProcess.OnUnitDie(name);
	}
}
