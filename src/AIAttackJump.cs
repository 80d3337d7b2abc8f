using UnityEngine;

public class AIAttackJump : AIAttack {
	public float WeaponLength;
	public float HeightOffset;
	public float JumpHeight = 1;
	public float JumpTimeScale = 0.5f;
	public float RandomRange = 0.5f;
	public float MinExplosionY = 2.75f;
	public GameObject ExplosionObj;
	Vector3 ExplosionPosition;
	Vector3 gravity;
	float lastY;
	float Ydeff;
	public bool AttackGround = true;
	public override void Attack(Vector3 target, float time) {
		Vector3 dash = target - transform.position;
		projection.DoFace(dash);
		
		if (this.AttackGround) {
			target.y = 2;
		}
		
		// Stops WeaponLength short so the weapon, not the body, lands on the target.
		target -= projection.FaceForward * this.WeaponLength;
		float randRange = this.RandomRange / 2;
		target += Vector3.left * Random.Range(-randRange, randRange);
			
		projection.Move (target, this.JumpHeight, time*this.JumpTimeScale);
		// Gravity is switched off during the scripted jump and restored in MakeExplosion, which runs
		// even if the unit was disabled meanwhile.
		gravity = projection.Gravity.Gravity;
		projection.Gravity.Gravity = Vector3.zero;
		Invoke ("MakeExplosion", time*this.JumpTimeScale);
	}

	/// <summary>
	/// Runs when the jump ends; if the object was disabled first, only gravity is restored.
	/// </summary>
	void MakeExplosion () {
		projection.Gravity.Gravity = gravity;
		if(!(isActiveAndEnabled))return;
		// Carries the last frame's vertical speed, the Ydeff measured in Update, into the gravity
		// force so the fall goes on smoothly.
		projection.Gravity.GraviteForce.y = Ydeff/Time.unscaledDeltaTime;
		// The explosion spawns only when the landing is low enough, not when it ends high up.
		if (transform.position.y <= this.MinExplosionY) {
			this.ExplosionPosition = transform.position+(projection.FaceForward*WeaponLength);
			this.ExplosionPosition.z = -10;
			this.ExplosionPosition += Vector3.up*this.HeightOffset;
			if(this.ExplosionObj==null)
				return;
			GameObject ins = ObjectPool.Create(this.ExplosionObj, this.ExplosionPosition);
			ins.hideFlags = HideFlags.DontSave;
		}
	}
	/// <summary>
	/// Stores the height change since the last frame for MakeExplosion.
	/// </summary>
	void Update () {
		Ydeff = transform.position.y-lastY;
		lastY = transform.position.y;
	}
}
