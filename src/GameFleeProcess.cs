/*
 * Holds the flee-mode flag and runs the flee encounter's cutscenes through static methods on the
 * instance stored in Start. GameAdvance reads isFlee to widen the stage-end zone to 5 units, and
 * UnitForward reads it to freeze move countdowns. Debut pauses the advance loop and ally AI for
 * time seconds, then turns fleeing on; Die turns it off and ends with StageClear. A UI button
 * flips the flag through ChaneFleeState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameFleeProcess : GameBattleProcess
{	
    private static GameFleeProcess main;

	/// <summary>
	/// When set by Debut, CheckProcess may end the stage in the end zone even mid-fight, as long as
	/// allies survive.
	/// </summary>
	public static bool isGoEnd = false;

    /// <summary>
    /// Forwards to the instance field, so any read or write before Start has assigned main throws a
    /// NullReferenceException.
    /// </summary>
    public static bool isFlee
    {
        get
        {
            return main._isFlee;
        }
        set
        {
            main._isFlee = value;
        }
    }
    public bool _isFlee = true;

	public Sprite DoFleeIcon;
	public Sprite StopFleeIcon;
	public UnityEngine.UI.Image FleeBtnIcon;
	public GameObject FleeBtn;

    void Start()
    {
        main = this;
    }

	void Update()
	{
	}

	public static void Clear()
	{
		isFlee = false;
	}

	/// <summary>
	/// The icon shows the action the button will take next: the stop icon while fleeing.
	/// </summary>
	public void ChaneFleeState()
	{
		_isFlee = !_isFlee;
		FleeBtnIcon.sprite = _isFlee ? StopFleeIcon : DoFleeIcon;
	}

	/// <summary>
	/// Boss出场
	/// </summary>
	public static void Debut(EnemyUnit boss, string music, float time, bool GoEnd)
	{
		main.StartCoroutine (main.DoDebut (boss, music, time, GoEnd));
	}

	/// <summary>
	/// Boss死亡
	/// </summary>
	public static void Die(EnemyUnit boss, float time)
	{
		// Fleeing is cleared right away; StartCoroutine has already run DoDie up to its first
		// yield.
		main.StartCoroutine(main.DoDie(boss, time));
		isFlee = false;
	}

	public static void SetFlee(bool flee)
	{
		isFlee = flee;
	}

	IEnumerator DoDebut(EnemyUnit boss, string music, float time, bool GoEnd)
	{
		isPlaying = true;
        // Music stops unconditionally here, unlike the boss version, which checks BgmNoneStop.
        isGoEnd = GoEnd;
		JumpSystem.Cancel ();
		ScreenEffect.PlayMovieEffect(true, time / 2);
		ManaSystem.SetActive (false);
        foreach (AllyUnit p in Allys.Units)
            p.GetComponent<Projection> ().CancelForce ();
		game.DisplayBattleUI (false);

		UI_BossHp.SetBoss (boss);
		UI_BossHp.SetViewable (true);
		Music.Stop(time / 2.0f);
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

		Music.Play(music, 0);
		StageCamera.ClearLookAt();
		ScreenEffect.PlayMovieEffect (false, 0.5f);
        // Fleeing starts as the fade begins, 0.5 s before ally AI and the advance loop resume.
        isFlee = true;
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

		UI_BossHp.StartUpdate();
		GameAdvance.isForward = true;
		ManaSystem.SetActive(true);
		game.DisplayBattleUI(true);

		isPlaying = false;
	}
	
	IEnumerator DoDie(EnemyUnit boss, float time)
	{
		// Same shape as the boss death, but it always ends in StageClear and never resumes
		// advancing.
		isPlaying = true;
		JumpSystem.Cancel ();
        FallingSystem.Cancel ();
		game.DisplayBattleUI(false);
		ScreenEffect.PlayMovieEffect(true, time / 2);
		BulletTime.SetValue("BossDie", 0.5f);
		Music.Stop(time);
		GameAdvance.Stop();
		StageCamera.LookAt(boss.transform);
		yield return 0;
		{
			float t = 0.0f;
			while (t < time)
			{
				yield return 0;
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

		isPlaying = false;
		game.StageClear();
	}
}
