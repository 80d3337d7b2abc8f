/*
 * Spawns a trail effect that follows this object on the first Update after each enable. OnDisable
 * re-arms it, so re-enabling spawns a new trail.
 */
using UnityEngine;

public class Effect_TailLink : MonoBehaviour
{
	public Effect_TailObject Tail;

	bool play = true;

	void Update()
	{
		if (play) {
			Play();
			play = false;
		}
	}

	void Play()
	{
		GameObject t = (GameObject)Instantiate(Tail.gameObject,transform.position,Tail.transform.rotation);
		Effect_TailObject obj = t.GetComponent<Effect_TailObject>();
		obj.Play(gameObject);
	}

	void OnDisable()
	{
		play = true;
	}
}
