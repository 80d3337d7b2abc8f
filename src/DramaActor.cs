/*
 * Wraps a unit for cutscenes so drama steps have one handle to move, animate, fade and re-equip
 * it. Init must run first, because it binds the animator, Projection and UnitSkin that almost
 * every method uses. Movement goes through Projection, while looped moves and the scale and alpha
 * fades run as coroutines on this behaviour.
 */
using UnityEngine;
using System.Collections;

public class DramaActor : MonoBehaviour
{
	Animator ani;
	public Vector2 StartPos;

	public DramaActorData Actor;

	/// <summary>
	/// With Actor set, a spawned copy supplies the components and this object only marks where it
	/// spawns. Without Actor, this object's own components are used and its Projection forces are
	/// cancelled.
	/// </summary>
	public void Init()
	{
		if (Actor != null) {
			GameObject actor = (GameObject)Instantiate(Actor.gameObject,transform.position,Actor.transform.rotation);
			actor.transform.SetParent(transform.parent);
			ani = actor.GetComponent<Animator>();
			pj = actor.GetComponent<Projection>();
			skin = actor.GetComponent<UnitSkin>();
		}else{
			ani = GetComponent<Animator>();
			pj = GetComponent<Projection>();
			skin = GetComponent<UnitSkin>();
			pj.CancelForce();
		}
	}

	/// <summary>
	/// Reads and writes the Projection's transform, which belongs to the spawned copy when Actor is
	/// set.
	/// </summary>
	public Vector3 Position
	{
		get{
			return pj.transform.position;
		}
		set{
			pj.transform.position = value;
		}
	}

	#region 預設表演素材

	public void SetDisplay(bool diaplay)
	{
		foreach(Renderer r in pj.GetComponentsInChildren<Renderer>())
		{
			r.enabled = diaplay;
		}
	}

	public void WeaponDisplay(bool display){
		if (skin == null)
			return;
		skin.SetWeaponDisplay (display);
	}

	public void SetWeaponLeft(PaperDollFitting weapon){
		if (skin == null)
			return;
		skin.Skin_WeaponL = weapon;
		skin.SetEquip ();
	}

	public void SetWeaponRight(PaperDollFitting weapon){
		if (skin == null)
			return;
		skin.Skin_WeaponR = weapon;
		skin.SetEquip ();
	}

	public void PlayAction(string action,float time)
	{
		// Sets playback speed to the inverse of 95% of time, floored at 0.01 so the division stays
		// finite. For example, time 2 gives a speed of 1/1.9, about 0.53.
		time = Mathf.Max (time*0.95f,0.01f);
		ani.speed = 1.0f/time;
		ani.CrossFade (action, 0.01f);
	}

	public void SetDefaulAnimationSpeed()
	{
		ani.speed = 1;
	}

	public void Move(Vector3 pos,bool jump,float time,bool face)
	{
		pos.z = Position.z;
		pj.Move (pos,jump,time,face,true);
	}

	public void LoopMove(Vector3 pos,bool jump,float time,bool face,string action,float movePort,int LoopTime)
	{
		StartCoroutine (LoopMoveCoro (pos, jump, time, face,action,movePort,LoopTime));
	}

	IEnumerator LoopMoveCoro(Vector3 pos,bool jump,float time,bool face,string action,float movePort,int LoopTime)
	{
		// Splits time into LoopTime equal hops, each moving for the movePort share and resting for
		// the rest. For example, time 4, movePort 0.5 and LoopTime 2 give 1 s of moving and 1 s of
		// rest per hop.
		float moveTime = time*movePort/LoopTime;
		float stayTime = time*(1-movePort)/LoopTime;
		Vector3 StartPos = Position;
		Vector3 MovePos = (pos - StartPos) / LoopTime;

		for (int i = 0 ; i < LoopTime ; i++) {
			// Keeps the actor's current depth for every hop target.
			StartPos.z = Position.z;
			StartPos += MovePos;
			pj.Move (StartPos, jump, moveTime, face, true);
			PlayAction (action,moveTime);
			for (float j = 0; j < moveTime+stayTime ; j+=Time.deltaTime) {
				yield return 0;
			}
		}
		SetDefaulAnimationSpeed();
	}

	public void ScaleFade(float start,float end,float time,bool abs)
	{
		StartCoroutine ( ScaleFadeCoro (start,end,time,abs) );
	}

	IEnumerator ScaleFadeCoro(float start,float end,float time,bool abs)
	{
		// With abs both scales are absolute. Otherwise both are multiples of the current scale,
		// read once here.
		Vector3 StartScale = (abs)?(Vector3.one*start):(ani.transform.localScale*start);
		Vector3 EndScale = (abs)?(Vector3.one*end):(ani.transform.localScale*end);
		for (float i = 0 ; i < time ; i += Time.deltaTime) {
			ani.transform.localScale = Vector3.Lerp (StartScale,EndScale,i/time);
			yield return 0;
		}
		ani.transform.localScale = EndScale;
	}

	public void AlphaFade(float start,float end,float time)
	{
		StartCoroutine ( AlphaFadeCoro (start,end,time) );
	}

	IEnumerator AlphaFadeCoro(float start,float end,float time)
	{
		for (float i = 0 ; i < time ; i += Time.deltaTime) {
			SetAlpha(Mathf.Lerp(start,end,i/time));
			yield return 0;
		}
		SetAlpha (end);
	}

	void SetAlpha(float alpha)
	{
		// Overwrites each child material colour with white, so any tint is lost and only alpha
		// changes.
		foreach (Renderer r in ani.GetComponentsInChildren<Renderer> ()) {
			Color c = Color.white;
			c.a = alpha;
			r.material.color = c;
		}
	}

	public void Face(string face)
	{
		if (skin != null) {
			skin.SetFace(face);
		}
	}

	public void Dir(Vector3 face)
	{
		pj.DoFace (face);
	}

	public void SetGravity(float g)
	{
		pj.Gravity.Gravity = Vector3.up * g;
		pj.CancelForce ();
	}
	#endregion

	Projection pj;
	UnitSkin skin;
}
