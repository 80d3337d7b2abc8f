/*
 * Runs the cutscenes of a chase encounter: the chaser's entrance, its defeat and its win, each a
 * coroutine started through static methods on the instance stored in Start. The entrance and win
 * sequences pause the advance loop and ally AI for time seconds with the camera on the chaser,
 * then restore the UI, mana and forward movement. The entrance also switches GameAI.isPlayGameAI
 * off until its final fade ends. The defeat sequence only hides the HP bar and waits, and the win
 * sequence ends by calling Allys.KillAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameChaseProcess : GameBattleProcess
{
    private static GameChaseProcess main;


    void Start()
    {
        main = this;
    }

    /// <summary>
    /// Boss出场
    /// </summary>
    public static void Debut(EnemyUnit boss, float time)
    {
        // main is assigned in Start, so these static methods require Start to have run.
        main.StartCoroutine(main.DoDebut(boss, time));
    }

    /// <summary>
    /// Boss死亡
    /// </summary>
    public static void Die(EnemyUnit boss, float time)
    {
        main.StartCoroutine(main.DoDie(boss, time));
    }

    /// <summary>
    /// 追击者胜利
    /// </summary>
    public static void Lose(EnemyUnit boss, float time)
    {
        main.StartCoroutine(main.DoLose(boss, time));
    }

    IEnumerator DoDie(EnemyUnit boss, float time)
    {
        // Only hides the boss HP bar and holds isPlaying for time seconds.
        isPlaying = true;
        UI_BossHp.SetViewable(false);

        {
            float t = 0.0f;
            while (t < time)
            {
                yield return 0;
                t += Time.deltaTime;
            }
        }

        isPlaying = false;
    }

    IEnumerator DoDebut(EnemyUnit boss, float time)
    {
        isPlaying = true;
        // Global AI stays off for the entire entrance, including the 0.5 s fade after the advance
        // loop restarts.
        GameAI.isPlayGameAI = false;
        JumpSystem.Cancel();
        ScreenEffect.PlayMovieEffect(true, time / 2);
        ManaSystem.SetActive(false);
        game.DisplayBattleUI(false);

        UI_BossHp.SetBoss(boss);
        UI_BossHp.SetViewable(true);
        GameAdvance.isForward = false;
        StageCamera.LookAt(boss.transform);
        GameAdvance.Stop();
       
        GameAISystem.StopAIGroup("Ally");

        {
            float t = 0.0f;
            while (t < time)
            {
                yield return 0;
                t += Time.deltaTime;
            }
        }

        // Ally AI resumes before the advance loop restarts; only the ally group is stopped here,
        // not the chaser's.
        GameAISystem.PalyAIGroup("Ally");
        GameAdvance.Play();

        UI_BossHp.StartUpdate();
        StageCamera.ClearLookAt();
        GameAdvance.isForward = true;
        ManaSystem.SetActive(true);
        game.DisplayBattleUI(true);

        ScreenEffect.PlayMovieEffect(false, 0.5f);
        {
            float t = 0.0f;
            while (t < 0.5f)
            {
                yield return 0;
                t += Time.deltaTime;
            }
        }

        GameAI.isPlayGameAI = true;
        isPlaying = false;
    }

    IEnumerator DoLose(EnemyUnit boss, float time)
    {
        // The HP bar is hidden, but StartUpdate is still called after the wait.
        isPlaying = true;
        JumpSystem.Cancel();
        ScreenEffect.PlayMovieEffect(true, time / 2);
        ManaSystem.SetActive(false);
        game.DisplayBattleUI(false);

        UI_BossHp.SetViewable(false);
        GameAdvance.isForward = false;
        StageCamera.LookAt(boss.transform);
        GameAdvance.Stop();

        GameAISystem.StopAIGroup("Ally");

        {
            float t = 0.0f;
            while (t < time)
            {
                yield return 0;
                t += Time.deltaTime;
            }
        }

        UI_BossHp.StartUpdate();
        StageCamera.ClearLookAt();
        GameAdvance.isForward = true;
        ManaSystem.SetActive(true);
        game.DisplayBattleUI(true);

        // Allys.KillAll runs after the UI and forward movement are restored.
        Allys.KillAll();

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
