/*
 * Animates a skill power card on UI images and text, with all timing on unscaled time. Play
 * activates the object and starts two coroutines. TextDown drops a "Power + N%" label into place.
 * DoPlay slides, shrinks and fades in the picture, then triggers the shake, a flash and the
 * diffusion effects. Update applies the decaying background shake and the picture tilt every frame
 * until Hide deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Effect_SkillPower_Card : MonoBehaviour {
	public UnityEngine.UI.Image Pic;
	public UnityEngine.UI.Image Symbol;
	public UnityEngine.UI.Image BG;
	public UnityEngine.UI.Text Score;
	public Vector2 StartOffset = new Vector2(1200f , 0f);
	public Vector2 InitSize;
	public Vector3 InitPos;
	public Color ShineColor = Color.white;
	public float ShineTime = 0.25f;
	public bool Swing;
	public Effect_TextureBlur[] Blurs;
	public Effect_TextureDiffusion[] Diffusions;

	
	float z;
	Vector2 initBgPos;
	float _shake;

	public void Play( float score , FallingSymbolRespond respond)
	{
		// While the card is already shown, further Play calls are ignored until Hide runs.
		if(gameObject.activeInHierarchy) return;
		
		_shake = 00f;
		Pic.rectTransform.anchoredPosition += new Vector2(1200f , 0f);
		gameObject.SetActive(true);
		initBgPos = BG.rectTransform.anchoredPosition;
		// The percentage is Lerp(MinPower, MaxPower, score) × 100. For example, Min 0.5, Max 1.5
		// and score 0.5 give 100%.
		StartCoroutine(TextDown(0.45f , Mathf.Lerp( respond.skill.attackEvent.MinPower , respond.skill.attackEvent.MaxPower , score) * 100f ));
		StartCoroutine(DoPlay( 0.3f , 1.5f ));
	}
	
	IEnumerator DoPlay( float playtime, float sizeScale )
	{
		Symbol.enabled = false;
		Color c = Color.white;

		// Blurs copy the picture's current position, which Play has just shifted by 1200 units.
		foreach (var t in Blurs) {
			var r = t.GetComponent<RectTransform>();
			r.anchoredPosition = Pic.rectTransform.anchoredPosition;
			r.sizeDelta = Pic.rectTransform.sizeDelta;
			r.rotation = Pic.rectTransform.rotation;
		}

		// Over playtime seconds the alpha rises 0 to 1, the size eases from sizeScale × InitSize
		// to InitSize, and the position moves from StartOffset to InitPos.
		for(float t=0; t<playtime; t+=Time.unscaledDeltaTime)
		{
			float port = t / playtime;
			c.a = port;
			Pic.color = c;
			Pic.rectTransform.sizeDelta = Vector2.Lerp(InitSize * sizeScale , InitSize , port);
			Vector2 pos = Vector2.Lerp( StartOffset , InitPos , port);
			Pic.rectTransform.anchoredPosition = pos;
			if(Swing == false)
				z = -3f;
			yield return 0;
		}
		// Starts the background shake that Update flips and damps.
		_shake = 12f;

		Pic.rectTransform.anchoredPosition = InitPos;
		Effect_Shine.Shine(ShineColor , ShineTime , true);
		if(Swing == false)
			z = 3f;
		
		foreach (var t in Diffusions) {
			t.Play();
		}
		
		Pic.color = Color.white;
		Pic.rectTransform.sizeDelta = InitSize;
		Symbol.enabled = true;
	}

	IEnumerator TextDown(float wait , float score)
	{
		Score.enabled = true;
		Score.text = "Power + "+Mathf.Round(score)+"%";
		Color c = Score.color;
		c.a = 1f;
		Score.color = c;
		Vector2 initPos = Score.rectTransform.anchoredPosition;
		Vector2 offest =  initPos + Vector2.up * 800f;
		Score.rectTransform.anchoredPosition = offest;
		StageCamera.Shake(1f, 0.05f);

		for(float t=0; t<wait; t+=Time.unscaledDeltaTime)
		{
			float port = t / wait;
			Score.rectTransform.anchoredPosition = Vector2.Lerp( offest , initPos , port);
			yield return 0;
		}
		Score.rectTransform.anchoredPosition = initPos;
	}

	void Update()
	{
		Vector2 shake = initBgPos + Vector2.left * _shake;
		// Flips sign and keeps 90% each frame: 12, -10.8, 9.72, and so on, so the background
		// jitters left and right while settling.
		_shake *= -0.9f;
		BG.rectTransform.anchoredPosition = shake;

		// Swinging tilts ±3 degrees with a one-second period. Otherwise z eases back to zero from
		// the -3 or 3 that DoPlay sets.
		if(Swing)
			z = Mathf.Sin(Time.unscaledTime * Mathf.PI * 2f) * 3f;
		else
			z = Mathf.Lerp( z , 0f , Time.unscaledDeltaTime * 3f );
		

		Vector3 eulerAngles = Vector3.forward * z;
		Pic.rectTransform.eulerAngles = eulerAngles;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
