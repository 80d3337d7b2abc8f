/*
 * Trap that snaps shut on the first living AI to enter Area. A polling coroutine checks positions
 * while the trap is open. Hit shakes the trap, closes it, and damages and pushes every active AI
 * inside. It then waits CD seconds and reopens. isOpen gates the polling, so the trap cannot fire
 * again until Open finishes its 0.25-second animation.
 */
using UnityEngine;
using System.Collections;

public class Trap_AnimalTrap : Trap {
	//區域偵測
	public Collider2D	Area;
	private Animator animator;

	public Vector3 addForce;

	public bool isOpen = true;
	public float CD = 3f;
	public bool isLoop = true;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		StartCoroutine (CheckCollider ());
		// A trap placed closed runs Hit at once and opens only after CD.
		if (isOpen) {
			StartCoroutine (Open ());
		} else {
			StartCoroutine (Hit ());
		}
	}

	IEnumerator CheckCollider(){
		while (true) {
			// Waits about 0.1 seconds of frames between scans.
			for (float i = 0f; i < 0.1f; i+=Time.deltaTime) {
				yield return 0;
			}

			if (isOpen) {
				for (int i = 0; i < GameAISystem.AIList.Count; i++) {
					GameAI ai = GameAISystem.AIList [i];
					if (ai == null) {
						continue;
					}
					// Dead units are skipped here, while Hit below checks only isActiveAndEnabled.
					if (ai.isDead) {
						continue;
					}
					if (Area.OverlapPoint (ai.transform.position)) {
						isOpen = false;
						StartCoroutine (Hit ());
						// Stops at the first AI found; Hit then handles every AI in the area.
						break;
					}
				}
			}
		}
	}

	void OnBoardDown(){
		StartCoroutine (Open ());
	}

	//回復成開啟狀態
	IEnumerator Open(){
		animator.CrossFade("AnimalTrap_Open" , .25f);
		for (float i = 0f; i < 0.25f; i+= Time.deltaTime) {
			yield return 0;
		}
		isOpen = true;
	}

	//夾到東西後的行為
	IEnumerator Hit(){
		Vector3 shake = Vector3.left * 0.1f;
		for (float i = 0f; i < 0.50f; i+= Time.deltaTime) {
			// Moves only on odd frames, flipping the direction after each move.
			if (Time.frameCount % 2 == 0) {
			} else {
				transform.position += shake;
				shake *= -1f;
			}
			yield return 0;
		}
		// Shake starts leftward and flips after each move, so a positive shake means an odd number
		// of moves left the trap 0.1 to the left. Adding it returns the trap to its start.
		if (shake.x > 0f) {
			transform.position += shake;
		}

		animator.CrossFade("AnimalTrap_Close" , 0.05f);

		for (float i = 0f; i < 0.05f; i+=Time.deltaTime) {
			yield return 0;
		}

		for (int i = 0; i < GameAISystem.AIList.Count; i++) {
			GameAI ai = GameAISystem.AIList[i];
			if (ai == null) {
				continue;
			}
			if (!ai.isActiveAndEnabled) {
				continue;
			}
			if (Area.OverlapPoint (ai.transform.position)) {
				HitInfo hit = HitInfo.Get (GetComponent<TargetableObject> () , ai.Unit);
				// Dmg is inherited. Each hit also has knockback 2 and, when the AI has pj, a push
				// of addForce.
				hit.damage = Dmg;//造成傷害
				hit.KonkBack = 2f;
				OnUnitGetHit.Main (hit);
				if (ai.pj != null) {
					ai.pj.AddForce (addForce , addForce.magnitude , addForce.magnitude , 1f);
				}
			}
		}

		StageCamera.Shake (0.2f , 0.05f);
		Sound.Play ("Explosion02" , transform.position);

		// isOpen stays false through the cooldown, so the polling loop cannot retrigger.
		yield return new WaitForSeconds (CD);

		StartCoroutine (Open ());
	}
}
