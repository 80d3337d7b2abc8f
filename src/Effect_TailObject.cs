/*
 * Trail particles that follow a linked object every frame. Once the link is destroyed or inactive,
 * emission stops, and after DelDelay seconds of that the trail destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Effect_TailObject : MonoBehaviour
{
	float DelCount;
	public float DelDelay = 1;

	public void Play(GameObject Link)
	{
		StartCoroutine (play (Link));
	}

	IEnumerator play(GameObject Link)
	{
		GetComponent<ParticleSystem>().Play ();
		while (true) {
			yield return 0;

			if(Link != null)
				transform.position =  Link.transform.position;

			if(Link == null || !Link.activeInHierarchy)
			{
				GetComponent<ParticleSystem>().Stop ();
				DelCount += Time.deltaTime;
				if(DelCount >= DelDelay)
				{
					Del ();
				}
			}
		}
	}

	void Del()
	{
		DelCount = 0;
		Destroy (gameObject);
	}
}
