/*
 * Serialized choice of a drama target kind plus one event per group: events on a single actor,
 * events on a troop, and events that need no target.
 */
using UnityEngine;

public class DramaTarget : MonoBehaviour
{
	public DramaT Target;
	public DramaE_Target Event_Target;
	public DramaE_Troop Event_Troop;
	public DramaE_NoneTarget Event_NoneTarget;

	public DramaActor SelectTarget;

	public enum DramaT{
		Sys,
		Hero,
		AnyAlly,
		CustomActor,
		Troop,
	}

	public enum DramaE_Target{
		Move,Action,Direct,Face,Talk,Symbol,
		Effect,Display,Gravity,Teleport,SetWeapon,
		Scale,Alpha
	}

	public enum DramaE_Troop{
		Move,Teleport
	}

	public enum DramaE_NoneTarget
	{
		Wait,
		Aside,
		Shake,
		Light,
		MoveCam,
		Texture,
		BlackScreem,
		CreateEnemy,
		CreateAlly,

		DisplayHpBar,
		DisplayJumpSkill,
	}
}
