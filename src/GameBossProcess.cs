/*
 * Stages the boss entrance and boss death sequences as coroutines started through static Debut and
 * Die on the instance stored in Start. Both pause the advance loop, hide the battle UI, point the
 * camera at the boss, wait the given time in scaled seconds, and then restore; the inherited
 * isPlaying flag is raised for the whole sequence. After the death sequence, the stage either
 * clears or resumes advancing, depending on isKillBossClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBossProcess : GameBattleProcess
{
	private static GameBossProcess main;
	void Start()
	{
		main = this;
	}

	/// <summary>
	/// Boss出场
	/// </summary>
	public static void Debut(EnemyUnit boss, string music, float time)
	{
		// main is assigned in Start, so this requires Start to have run.
		main.StartCoroutine(main.DoDebut(boss, music, time));
	}

	/// <summary>
	/// Boss死亡
	/// </summary>
	public static void Die(EnemyUnit boss, float time)
	{
		main.StartCoroutine(main.DoDie(boss, time));
	}

	IEnumerator DoDie(EnemyUnit boss, float time)
	{
		isPlaying = true;
		// Cancels jumps, falls, explosions and projections so nothing carries on during the death
		// sequence; bullet time is registered under the key "BossDie" and cancelled with the same
		// key.
		JumpSystem.Cancel ();
        FallingSystem.Cancel ();
        ExplosionBase.ClearAll ();
        AttackProjection.ClearAll ();
		game.DisplayBattleUI(false);
		ScreenEffect.PlayMovieEffect(true, time / 2);
		BulletTime.SetValue("BossDie", 0.5f);

		// Music only fades out when killing the boss clears the stage; otherwise the group BGM is
		// restarted later.
		if (game.Stage.isKillBossClear)
		{
			Music.Stop(time);
		}

		GameAdvance.Stop();
		StageCamera.LookAt(boss.transform);
		yield return 0;
		{
			float t = 0.0f;
			while (t < time)
			{
                yield return 0;
				// KillAll is repeated every frame for the whole duration, not only once.
				Enemys.KillAll();
				t += Time.deltaTime;
			}
		}

		StageCamera.ClearLookAt ();
		UI_BossHp.SetViewable (false);

		ManaSystem.SetActive(true);
		BulletTime.Cancel("BossDie");
		SkillSystem.SetViewable(true);

		ScreenEffect.PlayMovieEffect(false, 0.49f);
		{
			float t = 0.0f;
			while (t < 0.5f)
			{
				yield return 0;
				t += Time.deltaTime;
			}
		}

		// Waits for the boss's death drama to finish before the final 1.5 s pause.
		if (boss.PlayDramaOnDie != null)
		{
			DramaSystem.Play(boss.PlayDramaOnDie);
			while (DramaSystem.isPlayng)
			{
				yield return 0;
			}
		}

		{
			float t = 0.0f;
			while (t < 1.5f)
			{
				yield return 0;
				t += Time.deltaTime;
			}
		}

		if (game.Stage.isKillBossClear)
		{
			game.StageClear();
		}
		else
		{
			if (!game.Group.BgmNoneStop)
			{
				Music.Play(game.Group.Bgm, 1.0f);
			}

			// Living allies get "MoveCenter" and a one-second head start before the advance loop
			// is restarted.
			foreach (AllyTeam at in Allys.Teams)
			{
				foreach (AllyUnit au in at.Units)
				{
					if (au.isDead)
					{
						continue;
					} else {
                        au.GetComponent<GameAI>().OnForcedEvent("MoveCenter");
                    }
				}
			}

			{
				float t = 0.0f;
				while (t < 1.0f)
				{
					yield return 0;
					t += Time.deltaTime;
				}
			}

			GameAdvance.Play();
			game.DisplayBattleUI(true);
		}
		isPlaying = false;
	}

	IEnumerator DoDebut(EnemyUnit boss, string music, float time)
	{
		// Both the boss's AI group and the ally group are stopped for the intro and restarted
		// after time seconds, before GameAdvance.Play.
		isPlaying = true;
		JumpSystem.Cancel ();
        FallingSystem.Cancel ();
		ScreenEffect.PlayMovieEffect(true, time / 2);
		ManaSystem.SetActive (false);
        foreach (AllyUnit p in Allys.Units)
            p.GetComponent<Projection>().CancelForce();
		game.DisplayBattleUI (false);

		UI_BossHp.SetBoss (boss);
		UI_BossHp.SetViewable (true);
		if (!game.Group.BgmNoneStop)
		{
			Music.Stop(time / 2.0f);
		}
		// isForward is cleared here and set again only after the advance loop restarts, so
		// UnitInView doesn't clamp during the intro.
		GameAdvance.isForward = false;
		StageCamera.LookAt(boss.transform);
		GameAdvance.Stop();
        //停止播放boss动作
        GameAISystem.StopAIGroup (boss.Group, boss.AI);
        // 冻结我方目前停止在场上的部分单位(以保证能看完boss准备动画)
        GameAISystem.StopAIGroup ("Ally");

        {
            float t = 0.0f;
            while (t < time)
            {
                yield return 0;
                t += Time.deltaTime;
            }
        }

        GameAISystem.PalyAIGroup ("Ally");
        GameAISystem.PalyAIGroup (boss.Group);;
		GameAdvance.Play();

		UI_BossHp.StartUpdate ();
		StageCamera.ClearLookAt ();
		GameAdvance.isForward = true;
		ManaSystem.SetActive (true);
		game.DisplayBattleUI (true);
		if (!game.Group.BgmNoneStop)
		{
			Music.Play(music, 0);
		}

		ScreenEffect.PlayMovieEffect(false, 0.5f);
		{
			float t = 0.0f;
			while (t < 0.5f)
			{
                yield return 0;
				t += Time.deltaTime;
			}
		}
		isPlaying = false;
	}
}
