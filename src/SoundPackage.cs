/*
 * Each of the four methods plays its named clip through Sound.Play at the object's position and,
 * when isChick is set, also tries a SoundChick sound there.
 */
using UnityEngine;

public class SoundPackage : MonoBehaviour {
	public string Hurt = "Hurt";
	public string Die = "Die";
	public string Attack = "Attack";
	public string Move = "Move";
	public bool isChick = false;
	
	void Start () {
	
	}
	void Sound_Hurt () {
		Sound.Play(Hurt, transform.position);
		if(isChick)SoundChick.Play(transform.position);
	}
	void Sound_Die () {
		Sound.Play(Die, transform.position);
		if(isChick)SoundChick.Play(transform.position);
	}
	void Sound_Attack () {
		Sound.Play(Attack, transform.position);
		if(isChick)SoundChick.Play(transform.position);
	}
	void Sound_Move () {
		Sound.Play(Move, transform.position);
		if(isChick)SoundChick.Play(transform.position);
	}
}
