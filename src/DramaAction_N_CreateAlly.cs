/*
 * While a game runs, adds Enemy as an ally at a view-relative start point, gives it a DramaActor,
 * optionally mirrors it and walks it to MoveTo over MoveTime; Wait holds for MoveTime. A pending
 * static SkillDmg scales the hero's damage into the new unit's damage once, then is reset to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaAction_N_CreateAlly:DramaAction{

	public EnemyUnit Enemy;

	public bool FaceFlipOnCreate;

	public Vector2 Pos;

	public Vector2 start = new Vector2(1.1f, 0);
	public Vector2 MoveTo   = new Vector2(0.5f, 0);
	public float MoveTime   =1;
	public bool isJump      = true;
	public bool isDirection = true;
	public string Motion    ="move";
	public float MoveStepPort=0.9f;
	public int MotionLoopTimes=1;
	public bool Wait =true;

	public static float SkillDmg = 0;
	public override IEnumerator Action(){
		if(Game.isGameStart){

			var camStart   = (Vector2)StageCamera.main.transform.position - ViewInfo.ScreenWorldSize/2;
			// x runs 0..1 from the view's left edge to its right, so 1.1 starts just past the
			// right edge; y runs 0..1 from 2 units above the view's bottom to its top.
			var create =  camStart + new Vector2(ViewInfo.ScreenWorldSize.x * start.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*start.y);
			var moveTo =  camStart + new Vector2(ViewInfo.ScreenWorldSize.x * MoveTo.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*MoveTo.y);

			var ls = new List<TargetableObject>(); ls.Add (Enemy);
			var enemy = Enemys.AddAlly (ls, create);
			var actor = enemy.EnemyUnits[0].gameObject.AddComponent<DramaActor>();


			if(SkillDmg>0){
				enemy.EnemyUnits[0].Value.UnitDamage = AllyUnit.Hero.Value.UnitDamage * SkillDmg;
				SkillDmg = 0;
			}

			if(FaceFlipOnCreate){
				var scale = actor.transform.localScale;
				scale.x *= -1;
				actor.transform.localScale = scale;
			}

			actor.Init ();

			actor.LoopMove(moveTo, isJump, MoveTime, isDirection, Motion, MoveStepPort, MotionLoopTimes);

		}

		if(Wait){
			for(float i=0; i<MoveTime; i+= Time.deltaTime){
				yield return 0;
			}
		}
	}



	public override float TimeLength {
		get {
			return Wait ? MoveTime : 0;
		}
	}

	public override bool Skipable {
		get {
			return false;
		}
	}
}
