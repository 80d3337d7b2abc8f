/*
 * Touchable character that loops its child DevelopersAI_Action components and, when tapped, shows
 * the next line of talk, with a one-second cooldown.
 */
using System.Collections;
using UnityEngine;

public class DevelopersAI : TouchableObject
{
	private DevelopersAI_Action[] Actions;

	public int[] Talks;

	private int TalkTag;

	private float cd;

	private void Awake()
	{
		Actions = GetComponentsInChildren<DevelopersAI_Action>();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(Play());
	}

	/// <summary>
	/// Each action is initialised with this object's position, Projection and Animator. The actions
	/// then run one after another, each awaited to the end, forever. With no actions the coroutine
	/// ends.
	/// </summary>
	private IEnumerator Play()
	{
		DevelopersAI_Action[] actions = Actions;
		foreach (DevelopersAI_Action act in actions)
		{
			act.Init(base.transform.position, GetComponent<Projection>(), GetComponent<Animator>());
		}
		if (actions.Length == 0)
		{
			yield break;
		}
		while (true)
		{
			actions = Actions;
			foreach (DevelopersAI_Action act2 in actions)
			{
				yield return StartCoroutine(act2.Action());
			}
		}
	}

	private IEnumerator WaitCD()
	{
		// cd starts at 1 and drops by frame time until it reaches 0.
		for (cd = 1f; cd > 0f; cd -= Time.deltaTime)
		{
			yield return 0;
		}
	}

	/// <summary>
	/// Taps are ignored while cd is positive. The lines cycle, so with 3 Talks the taps show 0, 1,
	/// 2, 0.
	/// </summary>
	public override void OnInputDown()
	{
		if (!(cd > 0f))
		{
			GetComponent<Animator>().CrossFade("Talk", 0.1f, 1);
			GameTalkBubble.Clear();
			Vector3 viewpoint = StageCamera.Cam.WorldToViewportPoint(base.transform.position) + Vector3.up * 0.4f;
			GameTalkBubble.Play(Language.GetText(Talks[TalkTag]), 200f, base.transform.position, viewpoint, 1.5f, base.transform);
			TalkTag++;
			if (TalkTag == Talks.Length)
			{
				TalkTag = 0;
			}
			StartCoroutine(WaitCD());
		}
	}
}
