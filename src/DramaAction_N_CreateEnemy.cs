/*
 * While a game runs, summons Enemy at a view-relative start point, passing CanDropItem, gives it a
 * DramaActor, stores PlayDramaOnKill as its PlayDramaOnDie, optionally mirrors it and walks it to
 * MoveTo over MoveTime. Wait holds for MoveTime, and the step cannot be skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaAction_N_CreateEnemy:DramaAction{

	public EnemyUnit Enemy;
	public bool FaceFlipOnCreate;
	public Vector2 Pos;
	public Drama PlayDramaOnKill;
	public bool CanDropItem = true;

	public Vector2 start = new Vector2(1.1f, 0);
	public Vector2 MoveTo   = new Vector2(0.5f, 0);
	public float MoveTime   =1;
	public bool isJump      = true;
	public bool isDirection = true;
	public string Motion    ="move";
	public float MoveStepPort=0.9f;
	public int MotionLoopTimes=1;
	public bool Wait =true;

	public override IEnumerator Action(){
		if(Game.isGameStart){

			var camStart   = (Vector2)StageCamera.main.transform.position - ViewInfo.ScreenWorldSize/2;
			// For example, a 16 by 10 view with start (1.1, 0) puts the unit 17.6 right of the
			// view's left edge and 2 above its bottom.
			var create =  camStart + new Vector2(ViewInfo.ScreenWorldSize.x * start.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*start.y);
			var moveTo =  camStart + new Vector2(ViewInfo.ScreenWorldSize.x * MoveTo.x, 2 + (ViewInfo.ScreenWorldSize.y - 2)*MoveTo.y);


			var ls = new List<TargetableObject>(); ls.Add (Enemy);
			var enemy =  Enemys.SummonEnemys(ls, create, CanDropItem);
			var actor = enemy.EnemyUnits[0].gameObject.AddComponent<DramaActor>();

			enemy.EnemyUnits[0].PlayDramaOnDie = PlayDramaOnKill;

			// Mirrors the unit by negating its local x scale.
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

	public override bool Skipable {
		get {
			return false;
		}
	}

	public override float TimeLength {
		get {
			return Wait ? MoveTime : 0;
		}
	}
}
