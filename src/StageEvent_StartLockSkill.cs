/*
 * Sets the static SkillSystem.SkillLock once the base start hook has run.
 */
using UnityEngine;

public class StageEvent_StartLockSkill : StageEvent {
	protected override void OnStageStart (Data_Stage stage)
	{
		base.OnStageStart (stage);
		SkillSystem.SkillLock = true;
	}
}
