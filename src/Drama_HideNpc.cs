/*
 * Fades an NPC's renderers out while it should be hidden and back in when it should show, checking
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class Drama_HideNpc : MonoBehaviour
{
	[System.NonSerialized]
	public bool isHide;
	public bool isNotConnectHide;

	public Mission DisplayMission;

	/// <summary>
	/// The NPC is hidden until DisplayMission, if set, is complete. It is also hidden while offline
	/// when isNotConnectHide is set, during the beginner guide, and while any drama plays.
	/// </summary>
	bool display
	{
		get{
			if(DisplayMission != null && !DisplayMission.isComplete)
				return false;
			if(isNotConnectHide && !HeroG_Server.isLogin)
				return false;
			if(UI_BeginnerGuide.isPlayBeginnerGuide)
				return false;
			return !DramaSystem.isPlayng;
		}
	}

	void Update()
	{
		// isHide flips as the fade starts, so each change of display starts exactly one 0.5 s
		// fade.
		if (isHide && display) {
			isHide = false;
			StartCoroutine(FadeReneder(0,1,0.5f));
		}
		else if (!isHide && !display) {
			isHide = true;
			StartCoroutine(FadeReneder(1,0,0.5f));
		}
	}

	IEnumerator FadeReneder(float start_Alpha,float end_Alpha,float time)
	{
		for(float i = 0 ; i < time ; i+=Time.deltaTime)
		{
			float alpha = Mathf.Lerp(start_Alpha,end_Alpha,i/time);

			foreach(Renderer r in GetComponentsInChildren<Renderer>())
			{
				Color c = Color.white;
				c.a = alpha;
				r.material.color = c;
			}
			yield return 0;
		}

		foreach(Renderer r in GetComponentsInChildren<Renderer>())
		{
			Color c = Color.white;
			c.a = end_Alpha;
			r.material.color = c;
		}
	}
}
