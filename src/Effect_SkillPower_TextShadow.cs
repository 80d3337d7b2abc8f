/*
 * Shadow text that wobbles around the Link text. UpdateValue sets the text and its colour, keeping
 * the current alpha, and picks random sine phases, speeds and an amplitude scaled by sc. Update
 * applies the two sine offsets each frame in unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_SkillPower_TextShadow : MonoBehaviour {
	public Text Link;
	public Text MyText;
	float xSeed;
	float ySeed;
	float xSpeed;
	float ySpeed;
	float rng=5;
	public void UpdateValue(string txt,float sc,Color c){
		xSeed = Random.Range (0f,999f);
		ySeed = Random.Range (0f,999f);
		xSpeed = Random.Range (10f,15f)*(1+3*sc);
		ySpeed = Random.Range (10f,15f)*(1+3*sc);
		c.a = MyText.color.a;
		MyText.color = c;
		MyText.text = txt;
		// sc 0 gives an amplitude of 5 and speeds of 10 to 15. sc 1 gives 25 and speeds of 40 to
		// 60.
		rng = 5+20*sc;
	}
	void Update () {
		float x = Mathf.Sin ((Time.unscaledTime+xSeed)*xSpeed)*rng;
		float y = Mathf.Sin ((Time.unscaledTime+ySeed)*ySpeed)*rng;
		MyText.rectTransform.anchoredPosition = Link.rectTransform.anchoredPosition+new Vector2(x,y);
	}
}
