/*
 * Runs one bubble's life as a state machine driven by Update. Play sizes the text, computes the
 * target position, records starting alphas and enters In. In moves the bubble from start to target
 * and grows its base over 0.25 s. Stay holds for EndTime seconds, or indefinitely when EndTime is
 * 0 until FadeOut is called. Out fades all alphas over 0.2 s and then destroys the object. When a
 * Link is set, SetPos replaces the x each frame with that transform's on-screen x, so the bubble
 * follows it sideways.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遊戲中物件身上的對話機子物件
/// </summary>
public class GameTalkBubbleSub : MonoBehaviour
{
	public Image Base, Frame;
	public Mask mask;
	public Text MyText, TextShadow;
	public GameObject NextTip;

	//移入移出時間
	float GotoTime = 0.25f, FadeOutTime = 0.2f;
	//單行高度
	float Height = 45;
	//預設分散值
	float safeWidth = 25, maxWidth = 270;
	//起始點、前往位置
	Vector2 Pos_Start, Pos_to;

	//進行時間
	float Time_In, Time_Stay, Time_Out;
	//停滯時間
	float In_Time_End;

	float InitBaseAlpha, InitTextAlpha, InitShadowAlpha, InitFrameAlpha;

	/// <summary>
	/// The default value is Start, which Update ignores, so nothing moves until Play sets In.
	/// </summary>
	BubbleState state;

	Transform Link;

	public enum BubbleState
	{
		Start, In, Stay, Out
	}

	public void SetColor(Color c)
	{
		Base.color = Frame.color = c;
		// A fully transparent colour also turns the mask off.
		mask.enabled = c.a != 0;
		InitBaseAlpha = c.a;
	}

	public void Play(string text, float MaxWidth, Vector2 start, Vector2 end, float EndTime, Transform link)
	{
		Link = link;

		// An EndTime of 0 means the bubble waits for FadeOut, so the next-tip marker is shown only
		// then.
		NextTip.SetActive(EndTime == 0);
		In_Time_End = EndTime;

		maxWidth = MaxWidth;

		TextShadow.text = MyText.text = text;
		float preWidth = MyText.preferredWidth;
		// A short line keeps its own width at a height of 45; for example, preferred width 180 is
		// below 270, so the box is 180×45. Longer text has its width fixed to maxWidth first, so
		// preferredHeight is then measured with wrapping at that width.
		if (MyText.preferredWidth < maxWidth) {
			MyText.rectTransform.sizeDelta = new Vector2(preWidth, Height);
		} else {
			MyText.rectTransform.sizeDelta = new Vector2(maxWidth, Height);
			float preHeight = MyText.preferredHeight;
			MyText.rectTransform.sizeDelta = new Vector2(maxWidth, preHeight);
		}
		TextShadow.rectTransform.sizeDelta = MyText.rectTransform.sizeDelta;

		Vector2 camSize = ViewInfo.UiViewScale;
		Pos_Start = start;
		// For example, a UiViewScale of (800,600), a HeightScale of 1 and end (0.5,0.75) give a
		// target of (400,450).
		Pos_to = new Vector2(camSize.x * end.x, camSize.y * CameraViewSetter.HeightScale * end.y);

		InitBaseAlpha = Base.color.a;
		InitTextAlpha = MyText.color.a;
		InitShadowAlpha = TextShadow.color.a;
		InitFrameAlpha = Base.color.a;

		SetPos(Pos_Start);
		// The base starts at 1×1 and is grown to full size during In.
		Base.rectTransform.sizeDelta = Vector2.one;
		state = BubbleState.In;
	}

	public void FadeOut()
	{
		state = BubbleState.Out;
	}

	void Update()
	{
		switch (state) {
			case BubbleState.In:
				In();
				break;
			case BubbleState.Stay:
				Stay();
				break;
			case BubbleState.Out:
				Out();
				break;
		}
	}

	void In()
	{
		Time_In = Mathf.Min(GotoTime, Time_In + Time.deltaTime);
		float value = Time_In / GotoTime;
		SetPos(Vector2.Lerp(Pos_Start, Pos_to, value));

		// The full size is the text size plus 25 on each axis plus 20 more on the width; for
		// example, 180×45 text gives a 225×70 base.
		Base.rectTransform.sizeDelta = Vector2.Lerp(Vector2.one, MyText.rectTransform.sizeDelta + Vector2.one * safeWidth + Vector2.right * 20, value);

		if (Time_In >= GotoTime) {
			state = BubbleState.Stay;
		}
	}
	void Stay()
	{
		SetPos(Pos_to);

		if (In_Time_End == 0) {
			return;
		}

		Time_Stay = Mathf.Min(In_Time_End, Time_Stay + Time.deltaTime);

		if (Time_Stay >= In_Time_End) {
			state = BubbleState.Out;
		}
	}
	void Out()
	{
		Time_Out = Mathf.Min(FadeOutTime, Time_Out + Time.deltaTime);
		// The value falls from 1 to 0; at Time_Out 0.1 it is 0.5, so every alpha is at half its
		// starting value.
		float value = 1 - Time_Out / FadeOutTime;

		Color BaseC = Base.color;
		Color TextC = MyText.color;
		Color ShadowC = TextShadow.color;
		Color FrameC = Frame.color;

		BaseC.a = InitBaseAlpha * value;
		TextC.a = InitTextAlpha * value;
		ShadowC.a = InitShadowAlpha * value;
		FrameC.a = InitFrameAlpha * value;

		Base.color = BaseC;
		MyText.color = TextC;
		TextShadow.color = ShadowC;
		Frame.color = FrameC;

		SetPos(Pos_to);

		if (Time_Out >= FadeOutTime) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Only x follows the link; y keeps the value passed in.
	/// </summary>
	void SetPos(Vector3 pos)
	{
		if (Link != null) {
			pos.x = ViewInfo.WorldToUiView(StageCamera.Cam, Link.position).x;
		}
		pos.z = 0;

		Base.rectTransform.anchoredPosition3D = pos;
	}
}
