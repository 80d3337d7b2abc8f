/*
 * At stage start, plays a sound and fills the skill system with a jump skill, then the hero's
 * saved skill or Default_HeroSkill, then each team's class skill.
 */
using UnityEngine;

public class StageEvent_LoadSkill_Teach : StageEvent {
	public Data_Skill Default_HeroSkill;
	public Data_Skill Default_UnitSkill;
	protected override void OnStageStart (Data_Stage stage)
	{
		var SkillSys = SkillSystem.Main;
		Sound.Play ("RuneGet");
		SkillSys.Add ("Skill_Jump");
		if (MainData.Skill != null) {
			SkillSys.Add (MainData.Skill, AllyTeam.Hero.Value);
		} else {
			// Default skills are run through OnSkillInit before being added; skills taken from
			// saved data or class links are added as they are.
			Default_HeroSkill.OnSkillInit (AllyTeam.Hero.Value);
			SkillSys.Add (Default_HeroSkill, AllyTeam.Hero.Value);
		}
		for (int i = 0; i < Allys.Teams.Count; i++) {
			if (Allys.Teams [i].ClassLink.Skill != null) {
				SkillSys.Add (Allys.Teams [i].ClassLink.Skill, Allys.Teams [i].Value);
			}else if(Allys.Teams[i].type != AllyTeamType.Hero){
				Default_UnitSkill.OnSkillInit (Allys.Teams [i].Value);
				SkillSys.Add (Default_UnitSkill, Allys.Teams [i].Value);
			}
		}
	}
}
