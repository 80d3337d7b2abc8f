/*
 * Base trap that subclasses extend through its hooks. On enable it starts a repeating tip
 * particle. Its switch methods run PlayTrap, call OnSwitchKeep every frame while the switch is on,
 * and run StopTrap on release.
 */
using UnityEngine;
using System.Collections;

public class Trap : DmgableObj {
	private ParticleSystem TrapTip;

	public string	Key;

	public bool isTrapTip = true;

	private void Awake(){
		Vector3 P = transform.position;
		P.z = -55f;
		// Spawns the tip particle from Resources as a child of the trap, at z -55.
		GameObject O = ObjectPool.Create (Resources.Load<GameObject> ("UI_Gizmo/TrapTip") , P);
		O.transform.parent = transform;
		TrapTip = O.GetComponent<ParticleSystem> ();
	}

	protected override void PlayTip(){
		if( TrapSystem.isDisplayTrapTip){
			TrapTip.Play ();
		}
		// Reschedules itself every 1.5 seconds whether or not the tip is shown, so turning
		// TrapSystem.isDisplayTrapTip back on resumes the particles.
		Invoke ("PlayTip" , 1.5f);
	}

	public override void OnEnable(){
		base.OnEnable ();
		if (isTrapTip) {
			PlayTip ();
		}
	}

	//被動陷阱行為
	public virtual void PlayTrap(){
	}
	public virtual void StopTrap(){
	}

	//主動

	//按鈕感測
	private bool isSwitchOn;

	public virtual void OnSwitchStart(){
		PlayTrap ();
		isSwitchOn = true;

		// Stopping first keeps a single Keep loop when OnSwitchStart is called again before
		// OnSwitchEnd.
		StopCoroutine ("Keep");
		StartCoroutine ("Keep");
	}

	public virtual void OnSwitchKeep(){
	}

	public virtual void OnSwitchEnd(){
		StopTrap ();
		isSwitchOn = false;
	}

	IEnumerator Keep(){
		while( isSwitchOn ){
			OnSwitchKeep ();
			yield return 0;
		}
	}
}
