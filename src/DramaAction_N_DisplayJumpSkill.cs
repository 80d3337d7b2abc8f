/*
 * Adds the jump skill, makes skills viewable, then yields one frame; never skippable.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_DisplayJumpSkill:DramaAction{


	public override IEnumerator Action(){
		SkillSystem.Main.Add ("Skill_Jump");
		SkillSystem.SetViewable (true);

		yield return 0;
	}

	public override bool Skipable {
		get {
			return false;
		}
	}
}
