/*
 * Creates speech bubbles over game objects. Each Play overload forwards to DoPlay on the instance
 * stored in Awake. DoPlay clones the Asset template under this transform, converts the world start
 * point to UI space through Cam, and hands the rest to the clone. Clear destroys every bubble
 * except the template.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遊戲中物件身上的對話機
/// </summary>
public class GameTalkBubble : MonoBehaviour
{
	static GameTalkBubble Main;

	public GameTalkBubbleSub Asset;

	public Camera Cam;

	void Awake()
	{
		Main = this;
	}

	GameTalkBubbleSub DoPlay(string text, float MaxWidth, Vector3 start, Vector3 endPort, float EndTime, Transform link)
	{
		start = ViewInfo.WorldToUiView(Cam, start);
		start.z = 0;

		// The clone is activated explicitly so that its Update runs even when the template itself
		// is inactive.
		GameObject obj = Instantiate(Asset.gameObject);
		obj.SetActive(true);
		GameTalkBubbleSub scr = obj.GetComponent<GameTalkBubbleSub>();
		scr.transform.SetParent(transform);
		scr.transform.localScale = Vector3.one;
		scr.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

		scr.Play(text, MaxWidth, start, endPort, EndTime, link);

		return scr;
	}

	public static GameTalkBubbleSub Play(string text, float MaxWidth, Vector3 start, Vector2 endPort, float EndTime)
	{
		return Main.DoPlay(text, MaxWidth, start, endPort, EndTime, null);
	}
	public static GameTalkBubbleSub Play(string text, float MaxWidth, Vector3 start, Vector2 endPort, float EndTime, Transform link)
	{
		return Main.DoPlay(text, MaxWidth, start, endPort, EndTime, link);
	}
	public static GameTalkBubbleSub Play(string text, float MaxWidth, Vector3 start, float EndTime)
	{
		// The default end point is in fractions of the UI view: 0.5 of the width and 0.75 of the
		// scaled height. GameTalkBubbleSub.Play turns these into coordinates.
		return Play(text, MaxWidth, start, new Vector2(0.5f, 0.75f), EndTime, null);
	}

	public static void Clear()
	{
		Main.DoClear();
	}

	void DoClear()
	{
		GameTalkBubbleSub[] SubLS = GetComponentsInChildren<GameTalkBubbleSub>(true);
		foreach (GameTalkBubbleSub sub in SubLS) {
			// The template can be found among the children, including inactive ones, so it is
			// skipped to keep it available for later copies.
			if (sub != Asset)
				Destroy(sub.gameObject);
		}
	}
}
