/*
 * Ranged attack: Attack faces the target and stores it, then after time×CreateTimeScale
 * MakeProjection applies a recoil and spawns CreateCount pooled projectiles. Each projectile gets
 * the damage, a jittered landing point, a random jump height and the target list. Damage and
 * targets are read when the projectiles spawn, after AIFight has set them.
 */
using UnityEngine;

public class AIAttackProjectionJump : AIAttack {
	public GameObject ProjectionObj;
	public float ProjectionJumpMin =1;
	public float ProjectionJumpMax =1;
	public float ProjectionTime = 0.5f;
	public float ProjectionDelayLife = 1.2f;
	public float ShootBack;
	public float ProjectionOffset = 1;
	public float CreateTimeScale = 0.5f;
	public bool AttackGround = true;
	public int CreateCount = 1;
	public Vector3 CreateOffset = Vector3.zero;
	Vector3 Target;

	public override void Attack (Vector3 target,float time) {
		// With AttackGround on, the aim point is moved to height 2, the ground height AIFight also
		// uses for targets.
		if(AttackGround)target.y = 2;
		Vector3 dash = target-transform.position;
		projection.DoFace(dash);
		Target = target;
		// With time 1 and CreateTimeScale 0.5, the projectiles spawn 0.5 seconds later.
		Invoke ("MakeProjection",time*CreateTimeScale);
	}
	void MakeProjection () {
		if(ProjectionObj==null)return;
		// Pushes the shooter opposite to its facing, so a ShootBack of 0 adds no recoil.
		projection.AddForce(-projection.FaceForward*ShootBack,ShootBack*2,ShootBack*2,0);
		Vector3 CreateOffs = CreateOffset;
		// Scales the offset's x by the facing x so the spawn point follows the facing side: an
		// offset x of 1 with FaceForward.x of -1 becomes -1.
		CreateOffs.x = CreateOffs.x*projection.FaceForward.x;
		CreateOffs = CreateOffs + transform.position;


		for (int i = 0; i < CreateCount; i++) {
			GameObject ins = ObjectPool.Create(ProjectionObj,CreateOffs);
			Projection proj = ins.GetComponent<Projection>();
			if(proj!=null){
				proj.SetDamage(damage);
				// Each projectile draws its own sideways jitter within ±ProjectionOffset and its
				// own jump height between ProjectionJumpMin and ProjectionJumpMax.
				proj.Move(Target+Vector3.left*Random.Range(-ProjectionOffset,ProjectionOffset),
				          Random.Range(ProjectionJumpMin,ProjectionJumpMax),ProjectionTime);
				proj.SetTargets(Targets_Trs);
				// Lifetime is never shorter than the flight: 0.5 × max(1, 1.2) = 0.6 seconds.
				proj.LifeTime = ProjectionTime*Mathf.Max(1,ProjectionDelayLife);
			}
		}
	}
}
